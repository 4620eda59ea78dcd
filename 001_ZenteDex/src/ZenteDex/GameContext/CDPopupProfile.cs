/*
 * Holds the bindable state of the player's own profile popup: the title, three photo slots, which
 * slot is the main photo, which slot is being viewed, and whether the main-photo, left, right and
 * preview buttons are active. All of it is read from RsGlobalUserMgr.Get.MyData.Profile.
 * SetProfilePopup starts the flow, and SetMainProfileUrl resets the main slot and the viewed slot
 * together. MoveProfileUrlIdx steps between slots. Every slot change ends in SetCurrentSlotIdx,
 * which also hands the slot's URL to the photo preview window.
 */
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class CDPopupProfile : Context
	{
		private static CDPopupProfile m_instance = null;

		private readonly Property<string> _privateProfileTitleProperty = new Property<string>();

		private readonly Property<bool> _privateIsProfileUrlProperty = new Property<bool>();

		private readonly Property<bool> _privateIsProfile2UrlProperty = new Property<bool>();

		private readonly Property<bool> _privateIsProfile3UrlProperty = new Property<bool>();

		private readonly Property<bool> _privateIsMainProfileUrlProperty = new Property<bool>();

		private readonly Property<bool> _privateIsMainProfile2UrlProperty = new Property<bool>();

		private readonly Property<bool> _privateIsMainProfile3UrlProperty = new Property<bool>();

		/// <summary>
		/// Starts at 1, so before any call slot 1 counts as the main photo.
		/// </summary>
		private readonly PropertySafeInt _privateMainProfileUrlIdxProperty = new PropertySafeInt(1);

		private readonly PropertySafeInt _privateCurrentSlotIdxProperty = new PropertySafeInt();

		private readonly Property<bool> _privateIsEnableMainProfileButtonProperty = new Property<bool>();

		private readonly Property<bool> _privateIsEnableMoveLeftButtonProperty = new Property<bool>();

		private readonly Property<bool> _privateIsEnableMoveRightButtonProperty = new Property<bool>();

		private readonly Property<bool> _privateIsShowPreviewButtonProperty = new Property<bool>();

		public static CDPopupProfile Get
		{
			get
			{
				if (CDPopupProfile.m_instance == null)
				{
					CDPopupProfile.m_instance = new CDPopupProfile();
				}
				return CDPopupProfile.m_instance;
			}
		}

		public Property<string> ProfileTitleProperty
		{
			get
			{
				return this._privateProfileTitleProperty;
			}
		}

		public string ProfileTitle
		{
			get
			{
				return this.ProfileTitleProperty.GetValue();
			}
			set
			{
				this.ProfileTitleProperty.SetValue(value);
			}
		}

		public Property<bool> IsProfileUrlProperty
		{
			get
			{
				return this._privateIsProfileUrlProperty;
			}
		}

		public bool IsProfileUrl
		{
			get
			{
				return this.IsProfileUrlProperty.GetValue();
			}
			set
			{
				this.IsProfileUrlProperty.SetValue(value);
			}
		}

		public Property<bool> IsProfile2UrlProperty
		{
			get
			{
				return this._privateIsProfile2UrlProperty;
			}
		}

		public bool IsProfile2Url
		{
			get
			{
				return this.IsProfile2UrlProperty.GetValue();
			}
			set
			{
				this.IsProfile2UrlProperty.SetValue(value);
			}
		}

		public Property<bool> IsProfile3UrlProperty
		{
			get
			{
				return this._privateIsProfile3UrlProperty;
			}
		}

		public bool IsProfile3Url
		{
			get
			{
				return this.IsProfile3UrlProperty.GetValue();
			}
			set
			{
				this.IsProfile3UrlProperty.SetValue(value);
			}
		}

		public Property<bool> IsMainProfileUrlProperty
		{
			get
			{
				return this._privateIsMainProfileUrlProperty;
			}
		}

		public bool IsMainProfileUrl
		{
			get
			{
				return this.IsMainProfileUrlProperty.GetValue();
			}
			set
			{
				this.IsMainProfileUrlProperty.SetValue(value);
			}
		}

		public Property<bool> IsMainProfile2UrlProperty
		{
			get
			{
				return this._privateIsMainProfile2UrlProperty;
			}
		}

		public bool IsMainProfile2Url
		{
			get
			{
				return this.IsMainProfile2UrlProperty.GetValue();
			}
			set
			{
				this.IsMainProfile2UrlProperty.SetValue(value);
			}
		}

		public Property<bool> IsMainProfile3UrlProperty
		{
			get
			{
				return this._privateIsMainProfile3UrlProperty;
			}
		}

		public bool IsMainProfile3Url
		{
			get
			{
				return this.IsMainProfile3UrlProperty.GetValue();
			}
			set
			{
				this.IsMainProfile3UrlProperty.SetValue(value);
			}
		}

		public PropertySafeInt MainProfileUrlIdxProperty
		{
			get
			{
				return this._privateMainProfileUrlIdxProperty;
			}
		}

		public int MainProfileUrlIdx
		{
			get
			{
				return this.MainProfileUrlIdxProperty.GetValue();
			}
			set
			{
				this.MainProfileUrlIdxProperty.SetValue(value);
			}
		}

		public PropertySafeInt CurrentSlotIdxProperty
		{
			get
			{
				return this._privateCurrentSlotIdxProperty;
			}
		}

		public int CurrentSlotIdx
		{
			get
			{
				return this.CurrentSlotIdxProperty.GetValue();
			}
			set
			{
				this.CurrentSlotIdxProperty.SetValue(value);
			}
		}

		public Property<bool> IsEnableMainProfileButtonProperty
		{
			get
			{
				return this._privateIsEnableMainProfileButtonProperty;
			}
		}

		public bool IsEnableMainProfileButton
		{
			get
			{
				return this.IsEnableMainProfileButtonProperty.GetValue();
			}
			set
			{
				this.IsEnableMainProfileButtonProperty.SetValue(value);
			}
		}

		public Property<bool> IsEnableMoveLeftButtonProperty
		{
			get
			{
				return this._privateIsEnableMoveLeftButtonProperty;
			}
		}

		public bool IsEnableMoveLeftButton
		{
			get
			{
				return this.IsEnableMoveLeftButtonProperty.GetValue();
			}
			set
			{
				this.IsEnableMoveLeftButtonProperty.SetValue(value);
			}
		}

		public Property<bool> IsEnableMoveRightButtonProperty
		{
			get
			{
				return this._privateIsEnableMoveRightButtonProperty;
			}
		}

		public bool IsEnableMoveRightButton
		{
			get
			{
				return this.IsEnableMoveRightButtonProperty.GetValue();
			}
			set
			{
				this.IsEnableMoveRightButtonProperty.SetValue(value);
			}
		}

		public Property<bool> IsShowPreviewButtonProperty
		{
			get
			{
				return this._privateIsShowPreviewButtonProperty;
			}
		}

		public bool IsShowPreviewButton
		{
			get
			{
				return this.IsShowPreviewButtonProperty.GetValue();
			}
			set
			{
				this.IsShowPreviewButtonProperty.SetValue(value);
			}
		}

		public CDPopupProfile()
		{
		}

		/// <summary>
		/// Uses the localized no-title string when the player's title is null or empty, then
		/// applies the player's stored main slot.
		/// </summary>
		public void SetProfilePopup()
		{
			if (string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Title))
			{
				this.ProfileTitle = string.Format("{0}", RsString.Get(Ref_GameString.Profile_No_Title, new object[0]));
			}
			else
			{
				this.ProfileTitle = RsGlobalUserMgr.Get.MyData.Profile.Title;
			}
			this.SetMainProfileUrl(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx);
		}

		/// <summary>
		/// Derives the six slot flags from MainProfileUrlIdx and the player's three URLs. A slot is
		/// flagged as main, as an extra photo when its URL is non-empty and it is not main, or as
		/// neither. The main flags come first because the extra-photo flags read them.
		/// </summary>
		public void SetProfileEnable()
		{
			this.IsMainProfileUrl = (this.MainProfileUrlIdx == 1);
			this.IsMainProfile2Url = (this.MainProfileUrlIdx == 2);
			this.IsMainProfile3Url = (this.MainProfileUrlIdx == 3);
			this.IsProfileUrl = (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl) && !this.IsMainProfileUrl);
			this.IsProfile2Url = (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url) && !this.IsMainProfile2Url);
			this.IsProfile3Url = (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile3Url) && !this.IsMainProfile3Url);
		}

		/// <summary>
		/// Order matters: the index is stored before SetProfileEnable reads it, and
		/// SetCurrentSlotIdx then compares it with the viewed slot. Example: Idx 0 clears every
		/// main flag, views slot 1 and enables the main-photo button.
		/// </summary>
		public void SetMainProfileUrl(int Idx)
		{
			this.MainProfileUrlIdx = Idx;
			this.SetProfileEnable();
			this.SetCurrentSlotIdx(Idx);
		}

		/// <summary>
		/// True when the slot being viewed is the main slot.
		/// </summary>
		public bool IsMainProfileSlot()
		{
			return this.MainProfileUrlIdx == this.CurrentSlotIdx;
		}

		public void SetCurrentSlotIdx(int Idx)
		{
			// Clamps the slot into the range 1 to 3, so 0 becomes 1 and 4 becomes 3, and one of
			// the branches below always runs.
			if (Idx < 1)
			{
				Idx = 1;
			}
			if (Idx > 3)
			{
				Idx = 3;
			}
			this.CurrentSlotIdx = Idx;
			// The main-photo button is enabled when no main slot is set (0) or when the viewed
			// slot is not the main one. It is disabled only while the current main slot is being
			// viewed.
			if (this.MainProfileUrlIdx == 0 || this.MainProfileUrlIdx != this.CurrentSlotIdx)
			{
				this.IsEnableMainProfileButton = true;
			}
			else
			{
				this.IsEnableMainProfileButton = false;
			}
			string previewUrl = string.Empty;
			// Left and right are enabled only when a non-empty slot lies in that direction. From
			// slot 1, right is enabled if slot 2 or slot 3 has a URL, which matches
			// MoveProfileUrlIdx skipping an empty slot 2.
			if (Idx == 1)
			{
				this.IsEnableMoveLeftButton = false;
				this.IsEnableMoveRightButton = (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url) || !string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile3Url));
				previewUrl = RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl;
			}
			else if (Idx == 2)
			{
				this.IsEnableMoveLeftButton = !string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl);
				this.IsEnableMoveRightButton = !string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile3Url);
				previewUrl = RsGlobalUserMgr.Get.MyData.Profile.Profile2Url;
			}
			else if (Idx == 3)
			{
				this.IsEnableMoveLeftButton = (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl) || !string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url));
				this.IsEnableMoveRightButton = false;
				previewUrl = RsGlobalUserMgr.Get.MyData.Profile.Profile3Url;
			}
			// The preview button is shown on every call, even when previewUrl is empty.
			this.IsShowPreviewButton = true;
			RsUIMode.WindowPhotoPreview.SetPreviewUrl(previewUrl);
		}

		/// <summary>
		/// From slot 1 or 3, the next slot depends only on which URLs exist and MoveValue is not
		/// used: 1 goes to 2 if Profile2Url is set, else to 3, and 3 goes to 2 if it is set, else
		/// to 1. From slot 2, MoveValue is added, so -1 gives 1 and +1 gives 3.
		/// </summary>
		public void MoveProfileUrlIdx(int MoveValue)
		{
			if (this.CurrentSlotIdx == 1)
			{
				if (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url))
				{
					this.CurrentSlotIdx = 2;
				}
				else
				{
					this.CurrentSlotIdx = 3;
				}
			}
			else if (this.CurrentSlotIdx == 3)
			{
				if (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url))
				{
					this.CurrentSlotIdx = 2;
				}
				else
				{
					this.CurrentSlotIdx = 1;
				}
			}
			else
			{
				this.CurrentSlotIdx += MoveValue;
			}
			// Clamps the new slot and refreshes the button states and the preview for it.
			this.SetCurrentSlotIdx(this.CurrentSlotIdx);
		}
	}
}
