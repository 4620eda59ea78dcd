using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>Profile, friends and timeline jobs of a local user (Client kind); a second local user signed up first is the friend.</summary>
	public class SocialJobsTests : IClassFixture<SocialJobsTests.Users>
	{
		public sealed class Users
		{
			public readonly GameHost Friend, Me;
			public Users()
			{
				Friend = new GameHost();
				// the friend plants a crop on the plot of their field: a growing crop holds a heart for visitors
				RsPlacementObject plot = ObjectManager.instance.GetFurnituresByItemId(2001)[0];
				Assert.True(RsRequest.Start_Farming_Select());
				Assert.True(RsRequest.Do_Farming_Select_One(plot, 1, 2001));
				Assert.True(RsRequest.End_Farming_Select(0));
				Friend.Do("show");
				Me = new GameHost();
			}
		}

		readonly Users u;
		public SocialJobsTests(Users users)
		{
			u = users;
		}

		static CDProfile My { get { return RsGlobalUserMgr.Get.MyData.Profile; } }

		string Show(eRsWindowType window)
		{
			RsUIGlobalWindowMgr.Get.ShowWindow(window);
			return u.Me.Do("show");
		}

		// the user ids of a window's list slots (its private draw data, what the layout draws)
		static List<string> SlotUserIds(RsUIWindow window, string field)
		{
			List<string> ids = new List<string>();
			foreach (object slot in (IEnumerable)window.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window))
				ids.Add(((RsFriendInfo)slot.GetType().GetField("friendInfo").GetValue(slot)).UserId);
			return ids;
		}

		// the friend's profile popup, as a friend slot's click opens it
		void OpenFriendProfile()
		{
			RsUIWindow.CloseWindow(RsUIMode.WindowFriendProfile);
			u.Me.Do("show");
			Run(RsRequest._GetUserProfile(u.Friend.UserID, u.Friend.NickName));
			Assert.True(RsUIMode.WindowFriendProfile.IsShowWindow);
		}

		// a popup button whose message box (a question or the result) is answered Ok
		void ClickAndOk(string handler)
		{
			Assert.Contains("RsUIMessageBox", u.Me.Do("click RsUIWindowPopupFriendProfile " + handler));
			u.Me.Do("click RsUIMessageBox OnButtonOk");
		}

		void VisitFriend()
		{
			OpenFriendProfile();
			u.Me.Do("click RsUIWindowPopupFriendProfile OnButton_VisitFriend");
			Assert.True(ObjectManager.instance.isFriendHome);
		}

		static Dictionary<string, RsDBGameFeedArticle> ServerArticles(string userId)
		{
			Dictionary<string, RsDBGameFeedArticle> articles;
			return RsGlobalLocalDBMgr.Get.LoadTimeline().ArticleDict.TryGetValue(userId, out articles) ? articles : new Dictionary<string, RsDBGameFeedArticle>();
		}

		// the achievement popup's share button, then the write window's button
		void ShareAchievement()
		{
			RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Achieve(Ref_GameFeed.ACHIEVEMENT, 1);
			Assert.True(RsUIMode.WindowTimelineWrite.IsShowWindow);
			u.Me.Do("click RsUIWindowTimelineWrite OnClickWriteGameFeedArticle");
		}

		// my article as the timeline shows it (one is shared first if there is none)
		GameFeedArticle ReadMyArticle()
		{
			if (ServerArticles(u.Me.UserID).Count == 0)
				ShareAchievement();
			if (RsUIMode.WindowTimelineMain.IsShowWindow)
				RsUIMode.WindowTimelineMain.RefrestList();
			Show(eRsWindowType.TimeLine_main);
			return RsTimelineMgr.Get.ArticleList.Find(a => a.authorId == u.Me.UserID);
		}

		void Follow(bool follow)
		{
			if (CDFriend.Get.IsFriend(u.Friend.UserID) != follow)
				Run(RsRequest._Edit_Friend(u.Friend.UserID, follow ? REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend : REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend, u.Friend.NickName));
			u.Me.Do("click RsUIMessageBox OnButtonOk");
			Assert.Equal(follow, Server(u.Me.UserID).Friend.IsFollowFriend(u.Friend.UserID));
		}

		[Fact]
		public void ViewOwnProfile_RefreshesTheProfileFromTheServer()
		{
			// following changes my count on the server only; the popup brings it to the client
			Follow(false);
			int following = Server(u.Me.UserID).Profile.Following;
			Follow(true);
			RsUIWindow.CloseWindow(RsUIMode.WindowProfile);
			u.Me.Do("show");
			string screen = Show(eRsWindowType.Profile_Main);
			Assert.Contains("RsUIWindowPopupProfile", screen);
			Assert.Equal(following + 1, My.Following);
			Assert.Equal(RsString.Get(Ref_GameString.Profile_No_Title), CDPopupProfile.Get.ProfileTitle);
			Follow(false);
		}

		[Fact]
		public void EditProfileInfo_SavesGender_AndKeepsAHiddenBirthday()
		{
			System.DateTime birthday = Server(u.Me.UserID).Profile.Birthday;
			RsUIMode.WindowProfileEdit.ShowProfileEditWindow();
			RsUIMode.WindowProfileEdit.UpdateGenderTabByType(RsFriendInfo.eGender.FeMale);
			u.Me.Do("click RsUIWindowPopupEdit OnButton_Edit");
			Assert.Equal((int)RsFriendInfo.eGender.FeMale, My.Gender);
			Assert.Equal((int)RsFriendInfo.eGender.FeMale, Server(u.Me.UserID).Profile.Gender);
			Assert.False(RsUIMode.WindowProfileEdit.IsShowWindow);

			// the birthday is hidden: the default date the window sends is not stored
			Assert.False(Server(u.Me.UserID).Profile.ShowBirthday);
			Assert.Equal(birthday, Server(u.Me.UserID).Profile.Birthday);
		}

		[Fact]
		public void EditTodaysMessage_StoresTheTypedMessage()
		{
			Show(eRsWindowType.Profile_Message);
			u.Me.Do("type RsUIWindowPopupEditMessage m_Input Hello there");
			u.Me.Do("click RsUIWindowPopupEditMessage OnButton_EditMessage");
			Assert.Equal("Hello there", My.TodayMessage);
			Assert.Equal("Hello there", Server(u.Me.UserID).Profile.TodayMessage);
			Assert.False(RsUIMode.WindowProfileEditMessage.IsShowWindow);
		}

		[Fact]
		public void ProfilePhoto_SetMakeMainAndDelete()
		{
			Show(eRsWindowType.Profile_Main);
			u.Me.Do("click RsUIWindowPopupProfile OnButton_SelectSecondSlot");
			Show(eRsWindowType.Profile_Photo_Preview);
			u.Me.Do("click RsUIWindowPopupPhotoPreview OnButton_ChangePicture");
			Assert.False(string.IsNullOrEmpty(My.Profile2Url));
			Assert.Equal(My.Profile2Url, Server(u.Me.UserID).Profile.Profile2Url);

			u.Me.Do("click RsUIWindowPopupPhotoPreview OnButton_SetMainProfile");
			u.Me.Do("click RsUIMessageBox OnButtonOk");
			Assert.Equal(2, My.MainProfileUrlIdx);
			Assert.Equal(2, Server(u.Me.UserID).Profile.MainProfileUrlIdx);

			// deleting the main photo clears the slot and leaves no main photo
			u.Me.Do("click RsUIWindowPopupPhotoPreview OnButton_DeletePicture");
			u.Me.Do("click RsUIMessageBox OnButtonOk");
			Assert.True(string.IsNullOrEmpty(My.Profile2Url));
			Assert.Equal(0, Server(u.Me.UserID).Profile.MainProfileUrlIdx);
			Assert.True(string.IsNullOrEmpty(Server(u.Me.UserID).Profile.Profile2Url));
			Assert.False(RsUIMode.WindowPhotoPreview.IsShowWindow);
		}

		[Fact]
		public void UseAchievementTitle_SetsAndClearsTheTitle()
		{
			RsUIMode.WindowAchievementMain.SetUseAchieveTitle(1);
			u.Me.Do("show");
			Assert.Equal(DBC_AchieveInfoTable.GetData(1, true).TitleName, My.Title);
			Assert.Equal(My.Title, CDPopupProfile.Get.ProfileTitle);
			Assert.Equal(1, Server(u.Me.UserID).Achievement.CurrentAchiveTitieID);

			RsUIMode.WindowAchievementMain.SetUseAchieveTitle(0);
			u.Me.Do("show");
			Assert.Equal(string.Empty, Server(u.Me.UserID).Profile.Title);
			Assert.Equal(0, My.TitleID);
		}
		[Fact]
		public void FriendProfilePopup_FollowFavouriteAndUnfollow()
		{
			Follow(false);
			int followers = Server(u.Friend.UserID).Profile.Followers;
			OpenFriendProfile();
			Assert.Equal(u.Friend.NickName, CDPopupFriendProfile.Get.NickName);
			Assert.False(CDPopupFriendProfile.Get.IsFriend);

			ClickAndOk("OnButton_Friend");
			Assert.True(CDPopupFriendProfile.Get.IsFriend);
			Assert.True(CDFriend.Get.IsFriend(u.Friend.UserID));
			Assert.True(Server(u.Me.UserID).Friend.IsFollowFriend(u.Friend.UserID));
			Assert.Equal(followers + 1, Server(u.Friend.UserID).Profile.Followers);
			Assert.Equal(followers + 1, CDPopupFriendProfile.Get.Followers);

			ClickAndOk("OnButton_FavoriteFriend");
			Assert.True(CDPopupFriendProfile.Get.IsFavorite);
			Assert.True(Server(u.Me.UserID).Friend.IsFavoriteFriend(u.Friend.UserID));

			// unfollowing asks first
			ClickAndOk("OnButton_Friend");
			u.Me.Do("click RsUIMessageBox OnButtonOk");
			Assert.False(CDPopupFriendProfile.Get.IsFriend);
			Assert.False(Server(u.Me.UserID).Friend.IsFollowFriend(u.Friend.UserID));
			Assert.Equal(followers, Server(u.Friend.UserID).Profile.Followers);
		}

		[Fact]
		public void Block_ShowsInTheBlockList_HidesFromSearchAndVisits_AndFollowingUnblocks()
		{
			Follow(true);
			OpenFriendProfile();
			ClickAndOk("OnButton_Block");
			u.Me.Do("click RsUIMessageBox OnButtonOk");
			Assert.True(CDPopupFriendProfile.Get.IsBlock);
			Assert.True(Server(u.Me.UserID).Friend.IsBlockFriend(u.Friend.UserID));
			Assert.False(Server(u.Me.UserID).Friend.IsFollowFriend(u.Friend.UserID));
			Assert.True(Server(u.Friend.UserID).Friend.IsBlockMeFriend(u.Me.UserID));

			Show(eRsWindowType.Setting_block_list);
			Assert.Equal(new[] { u.Friend.UserID }, SlotUserIds(RsUIMode.WindowBlockFriend, "BlockFriendItemDatas"));

			// a blocked user is neither found nor visited
			Run(RsRequest._Friend_Search(u.Friend.NickName));
			Assert.Empty(SlotUserIds(RsUIMode.WindowFriendAdd, "FriendSearchItemDatas"));
			Assert.Contains("RsUIMessageBox", Run(RsRequest._User_Visit(u.Friend.UserID)));
			u.Me.Do("click RsUIMessageBox OnButtonOk");
			Assert.False(ObjectManager.instance.isFriendHome);

			// following the blocked user from the popup asks to unblock, then does both
			ClickAndOk("OnButton_Friend");
			u.Me.Do("click RsUIMessageBox OnButtonOk");
			Assert.False(Server(u.Me.UserID).Friend.IsBlockFriend(u.Friend.UserID));
			Assert.False(Server(u.Friend.UserID).Friend.IsBlockMeFriend(u.Me.UserID));
			Assert.True(Server(u.Me.UserID).Friend.IsFollowFriend(u.Friend.UserID));
			Assert.False(CDFriend.Get.IsBlockFriend(u.Friend.UserID));
			Assert.True(CDFriend.Get.IsFriend(u.Friend.UserID));
			Assert.Empty(SlotUserIds(RsUIMode.WindowBlockFriend, "BlockFriendItemDatas"));
			Follow(false);
		}

		[Fact]
		public void SearchFriend_FindsByNickname_AndRefusesAShortQuery()
		{
			Show(eRsWindowType.Friends_Add);
			u.Me.Do("type RsUIWindowFriendAdd m_SearchInput N");
			Assert.Contains("RsUIMessageBox", u.Me.Do("click RsUIWindowFriendAdd OnButton_SearchFriend"));
			u.Me.Do("click RsUIMessageBox OnButtonOk");

			u.Me.Do("type RsUIWindowFriendAdd m_SearchInput " + u.Friend.NickName);
			u.Me.Do("click RsUIWindowFriendAdd OnButton_SearchFriend");
			Assert.Equal(new[] { u.Friend.UserID }, SlotUserIds(RsUIMode.WindowFriendAdd, "FriendSearchItemDatas"));
		}

		[Fact]
		public void FriendList_ShowsTheFollowedFriend()
		{
			Follow(true);
			Show(eRsWindowType.Friends_main);
			Assert.True(RsUIMode.WindowFriend.IsShowWindow);
			Assert.Contains(u.Friend.UserID, SlotUserIds(RsUIMode.WindowFriend, "FriendItemDatas"));
			Follow(false);
		}

		[Fact]
		public void VisitFriendsHome_LoadsTheirHome_CountsTheVisit_AndGoesBack()
		{
			int visited = Server(u.Friend.UserID).Profile.TodayVisited;
			OpenFriendProfile();
			u.Me.Do("click RsUIWindowPopupFriendProfile OnButton_VisitFriend");
			Assert.True(ObjectManager.instance.isFriendHome);
			Assert.Equal(u.Friend.UserID, RsGlobalUserMgr.Get.FriendData.Profile.UserID);
			Assert.True(RsUIMode.WindowFriendRoomTop.IsShowWindow);
			Assert.Contains(u.Me.UserID, Server(u.Friend.UserID).Friend.VisitFriendIDList);
			Assert.Equal(visited + 1, Server(u.Friend.UserID).Profile.TodayVisited);

			u.Me.Do("click RsUIWindowFriendRoomTop OnMyRoom");
			Assert.False(ObjectManager.instance.isFriendHome);
			Assert.Equal(eRsUIMode.Room, RsUIMode.Current);
		}
		[Fact]
		public void CollectHeartInFriendsHome_RewardsOncePerObject()
		{
			Follow(true);
			VisitFriend();
			RsPlacementObject plot = ObjectManager.instance.GetFurnituresByItemId(2001)[0];
			long key = plot.contextData.FieldObject_UniqueKey;
			Assert.NotNull(RsUIPanelFieldBalloon.Get.GetBalloonInfo(Ref_BalloonIconType.FRIENDHEART, plot.contextData.FieldObject_ClientKey));
			int items = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(1001);

			// the heart balloon's click; a friend's farm 1 crop rewards one of its item
			Assert.True(RsRequest.Do_Visiting_Heart(plot));
			Assert.True(GameHost.PumpUntil(() => CDVisitInfo.Get.GetAcquireObjectCount() == 1));
			u.Me.Do("show");
			Assert.Equal(items + 1, RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(1001));
			Assert.Contains(key, Server(u.Me.UserID).Friend.GetAcquireHeartInfo(u.Friend.UserID));

			// the same object gives no second heart
			Assert.False(RsRequest.Do_Visiting_Heart(plot));
			u.Me.Do("click RsUIWindowFriendRoomTop OnMyRoom");
			Follow(false);
		}

		[Fact]
		public void NpcFriendshipExp_IsAddedOnBothSides()
		{
			int exp = Server(u.Me.UserID).GFInfo.GetGFExp(1);
			RsNPCManager.Get.AddGFExp(1, 50);
			u.Me.Do("show");
			Assert.Equal(exp + 50, RsGlobalUserMgr.Get.MyData.GFInfo.GetGFExp(1));
			Assert.Equal(exp + 50, Server(u.Me.UserID).GFInfo.GetGFExp(1));
		}

		[Fact]
		public void WriteGameFeed_StoresTheArticle_AndTheTimelineShowsIt()
		{
			int count = ServerArticles(u.Me.UserID).Count;
			ShareAchievement();
			Assert.False(RsUIMode.WindowTimelineWrite.IsShowWindow);
			Assert.Equal(count + 1, ServerArticles(u.Me.UserID).Count);

			GameFeedArticle article = ReadMyArticle();
			Assert.Equal((int)Ref_GameFeed.ACHIEVEMENT, article.type);
			Assert.Equal(u.Me.NickName, article.nickname);
			Assert.Equal("1", article.value1);
		}

		[Fact]
		public void LikeArticle_CountsEachReaderOnce_AndUnlikes()
		{
			string id = ReadMyArticle().articleId;
			Run(RsRequest._Timeline_PreferArticle(id, true));
			Run(RsRequest._Timeline_PreferArticle(id, true));
			Assert.Equal(new[] { u.Me.UserID }, RsGlobalLocalDBMgr.Get.LoadTimeline().ArticleLoveDict[id]);
			Assert.Equal(1, ReadMyArticle().loveCount);

			Run(RsRequest._Timeline_PreferArticle(id, false));
			Assert.Equal(0, ReadMyArticle().loveCount);
		}

		[Fact]
		public void CommentOnArticle_IsStoredCounted_AndRead()
		{
			GameFeedArticle article = ReadMyArticle();
			int comments = article.commentCount;
			Show(eRsWindowType.TimeLine_post);
			RsUIMode.WindowTimelinePost.Open(article);
			u.Me.Do("type RsUIWindowTimelinePost CommentInput Nice one");
			u.Me.Do("click RsUIWindowTimelinePost OnClickCommentWrite");
			Assert.Equal("Nice one", RsGlobalLocalDBMgr.Get.LoadTimeline().GetComments(article.articleId)[comments].content);
			Assert.Equal(comments + 1, ReadMyArticle().commentCount);

			Run(RsRequest._Timeline_GetTimeLineComments(article.articleId, 0));
			Assert.Equal("Nice one", RsTimelineMgr.Get.CommentList[comments].content);
			Assert.Equal(u.Me.UserID, RsTimelineMgr.Get.CommentList[comments].commenterId);
		}
	}
}
