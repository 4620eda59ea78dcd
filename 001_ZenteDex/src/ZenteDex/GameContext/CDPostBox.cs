using UnityEngine;
using System.Collections.Generic;

using EZData;
using ZenteDex.GameData;


namespace ZenteDex.GameContext
{
	/// <summary>
	/// POST BOX
	/// </summary>


	public class CDPostBox : Context
	{	

		public CDPostBox() { }

		#region PostCurCount
		
		EZData.Property<int> _privatePostCurCountProperty = new EZData.Property<int>();
		public EZData.Property<int> PostCurCountProperty
		{
			get { return this._privatePostCurCountProperty; }
		}
		public int PostCurCount
		{
			get
			{
				return PostCurCountProperty.GetValue();
			}
			set
			{
				PostCurCountProperty.SetValue(value);
			}
		}
		#endregion

		#region PostMaxCount
		
		EZData.Property<int> _privatePostMaxCountProperty = new EZData.Property<int>();
		public EZData.Property<int> PostMaxCountProperty
		{
			get { return this._privatePostMaxCountProperty; }
		}
		public int PostMaxCount
		{
			get
			{
				return PostMaxCountProperty.GetValue();
			}
			set
			{
				PostMaxCountProperty.SetValue(value);
			}
		}
		#endregion


		#region IsNewPost
		EZData.Property<bool> _privateIsNewPostProperty = new EZData.Property<bool>();
		public EZData.Property<bool> IsNewPostProperty
		{
			get { return this._privateIsNewPostProperty; }
		}

		public bool IsNewPost
		{
			get
			{
				return IsNewPostProperty.GetValue();
			}
			set
			{
				IsNewPostProperty.SetValue(value);
			}
		}
		#endregion

		#region IsEmpyt
		EZData.Property<bool> _privateIsEmpytProperty = new EZData.Property<bool>();
		public EZData.Property<bool> IsEmpytProperty
		{
			get { return this._privateIsEmpytProperty; }
		}

		public bool IsEmpyt
		{
			get
			{
				return IsEmpytProperty.GetValue();
			}
			set
			{
				IsEmpytProperty.SetValue(value);
			}
		}
		#endregion

		#region PostList
		Dictionary<long, CDPost> m_PostDict = new Dictionary<long, CDPost>();

		public Dictionary<long, CDPost> PostDict
		{
			get { return m_PostDict;  }
		}

		#endregion

		/// <summary>
		/// Copies the network fields onto this box and clears the old mails before rebuilding, so a
		/// second call replaces the list instead of adding to it.
		/// </summary>
		public void SetByDB(ZenteDex.Network.RsDBPostBox dbPostBox)
		{
			ZenteDex.Network.RsNetFunction.CopyTo(this, dbPostBox);

			m_PostDict.Clear();

			SetByDB(dbPostBox.PostDict);
		}

		/// <summary>
		/// Sets the by db.
		/// 우편함 정보 세팅
		/// </summary>
		/// <param name="dbPostDict">Db post list.</param>
		public void SetByDB(Dictionary<long, ZenteDex.Network.RsDBPost> dbPostDict)
		{
			// PostCurCount comes from the incoming dictionary, and the limit is fixed at 100 here
			// whatever the server sent.
			PostCurCount = dbPostDict.Count;
			PostMaxCount = 100;

			foreach (var entry in dbPostDict)
			{
				ZenteDex.Network.RsDBPost dbPost = entry.Value as ZenteDex.Network.RsDBPost;
				long postKey = (long)entry.Key;

				CDPost cdpost = new CDPost();
				cdpost.SetByDB(dbPost);
				// Dictionary.Add throws if the key is already in m_PostDict, so the overload that
				// takes only a dictionary expects the caller to have cleared it first.
				m_PostDict.Add(postKey, cdpost);
			}

			// IsEmpyt follows the built dictionary, so a box with zero mails shows as empty.
			if (m_PostDict.Count != 0) IsEmpyt = false;
			else
				IsEmpyt = true;

			RefreshPostBoxObject();
		}

		/// <summary>
		/// Removing a key that is not present does nothing. The counts, IsEmpyt and the furniture
		/// are left as they were until a refresh.
		/// </summary>
		public void RemovePost(long nPostKey)
		{
            PostDict.Remove(nPostKey);
		}	
		/// <summary>
		/// The new-mail balloon is refreshed first. On Valrinor the furniture state is only reapplied
		/// when there is no new mail, because NewPostState already set it open. On other networks
		/// it follows the live PostDict count.
		/// </summary>
		public void RefreshPostBoxObject()
		{		 
			NewPostState(IsNewPost);

			if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
			{
				if(!IsNewPost) 
					PostBoxObjectState(IsEmpyt);
			}
			else
			{
				if(PostDict.Count > 0)
					SetPostBoxStateClose(false);
				else
					SetPostBoxStateClose(true);
			}
		}
		/// <summary>
		/// Sets the state of the post box.
		/// 우편함 씬에 들어갔다 나오거나 할때 새로운 우편이 들어왔다 여부 세팅
		/// </summary>
		/// <param name="bNew">If set to <c>true</c> b new.</param>
		public void SetNewPostState(bool bNew)
		{
			IsNewPost = bNew;
			NewPostState(IsNewPost);
		}
		/// <summary>
		/// Sets the state of the post box close.
		/// 우편함 비어있는지 여부 세팅
		/// </summary>
		/// <param name="bEmpty">If set to <c>true</c> b empty.</param>
		public void SetPostBoxStateClose(bool bEmpty)
		{
			IsEmpyt = bEmpty;
			PostBoxObjectState(bEmpty);
		}	  
		/// <summary>
		/// The old balloon is always removed first, so calling this with false only clears it.
		/// Nothing is shown while the tutorial runs or when the mailbox furniture cannot be found.
		/// </summary>
		public void NewPostState(bool bNew)
		{
			if(ObjectManager.instance == null) return;
			
			RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.MAILBOXNEW);
			CDFieldObject cdObject = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByUILinkeType(Ref_UiLinkType.MAILBOX);
			if(cdObject == null) return;
			
			RsPlacementObject obj = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(cdObject.FieldObject_UniqueKey);
			if(obj == null) 
				return;
			
			//튜토리얼중일땐 안뜸
			if(Constants.IsStartTutorial) return;
			
			if(bNew)
			{
				PostBoxObjectState(false, obj);
				RsUIPanelFieldBalloon.Get.AddDefaultBalloon(Ref_BalloonIconType.MAILBOXNEW, obj);
			}
		}	 
		
		/// <summary>
		/// Takes the furniture directly when the caller already has it, otherwise looks up the
		/// current field's mailbox. It returns quietly when either lookup fails.
		/// </summary>
		public void PostBoxObjectState(bool bEmpty, RsPlacementObject placementObject = null)
		{
			if(ObjectManager.instance == null) return;

            #region NotInit
            if(placementObject == null)
            {
                CDFieldObject cdObject = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByUILinkeType(Ref_UiLinkType.MAILBOX);
                if(cdObject == null) return;
                
                placementObject = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(cdObject.FieldObject_UniqueKey);
                if(placementObject == null) return;
            }
            #endregion NotInit
			
			// State 01 is shown for an empty box and state 02 for one holding mail.
			if(bEmpty)
			{
				placementObject.SetAniState(Ref_AnimationLists.so_state01_stand01, RsSkelAnimControl.ePlayType.AutoSetting);
			}
			else
			{
				placementObject.SetAniState(Ref_AnimationLists.so_state02_stand01, RsSkelAnimControl.ePlayType.AutoSetting);
			}
		}	
	}

}
