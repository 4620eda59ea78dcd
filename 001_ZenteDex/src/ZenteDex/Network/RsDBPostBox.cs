/*
 * Holds a user's posts in a dictionary keyed by a generated unique key. The two item overloads of
 * AddPost draw that key from RsKeyGenerator, seeded with the item id, and build the post. The last
 * overload stores a post the caller has already built, under the caller's key.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBPostBox : RsDBVersion, ICloneable
	{
		public Dictionary<long, RsDBPost> PostDict = new Dictionary<long, RsDBPost>();

		public RsDBPostBox()
		{
		}

		public object Clone()
		{
			RsDBPostBox obj = (RsDBPostBox)MemberwiseClone();

			obj.PostDict = RsNetFunction.DeepCopyDictionary<long, RsDBPost>(PostDict);
			
			return obj;
		}

		public void AddPost()
		{
		}

		public void ReceicePost()
		{
			
		}

		public void RemovePost()
		{
			
		}
		public void AddPost(Ref_MailBox RefMailBox, RsDBUniqItem Uniqitem)
		{
			long Post_UniqueKey = RsKeyGenerator.Instance.NewKey(Uniqitem.Item_ID.ToString(), "postAdd");

			// Dictionary.Add throws ArgumentException when the key is already present, so a
			// repeated key is never silently replaced.
			PostDict.Add(Post_UniqueKey, new RsDBPost(RefMailBox, Uniqitem));
		}

		public void AddPost(Ref_MailBox RefMailBox, RsDBItem Stackitem, int nCount)
		{
			long Post_UniqueKey = RsKeyGenerator.Instance.NewKey(Stackitem.Item_ID.ToString(), "postAdd");
			
			PostDict.Add(Post_UniqueKey, new RsDBPost(RefMailBox, Stackitem, nCount));
		}

		public void AddPost(long Post_UniqueKey, RsDBPost post)
		{
			PostDict.Add(Post_UniqueKey, post);
		}
	}
}
