/*
 * Plays the crafting, upgrade, zone, dye and dress room windows as typed lines through the shared
 * host and checks both the screen text and the local server's stored user. Every test in the class
 * uses the same signed-up user, so items and gold from one test's cheats carry into the next. Each
 * line's result is the screen text that `Do` returns, and `Line` picks one window's line out of
 * it. `Held` reads the stored counts.
 */
using System.Linq;
using Xunit;
using ZenteDex.GameData;
using ZenteDex.Network;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>
	/// The crafting, upgrade, zone, dye and dress room windows, played from the room by typed lines: what
	/// each window shows of what its script fills, and the controls that reach its handlers.
	/// </summary>
	public class CraftWindowsTests : IClassFixture<GameHost>
	{
		/// <summary>
		/// One user is shared by the whole class, so expectations read the current stored state
		/// rather than fixed numbers.
		/// </summary>
		readonly GameHost m_Host;

		public CraftWindowsTests(GameHost host)
		{
			m_Host = host;
			// Closes any open message box and returns to room mode, so each test starts from the
			// room whatever the previous one left open.
			Back();
		}

		string Do(string line) { return m_Host.Do(line); }

		/// <summary>
		/// Reads the server's stored copy on every call, so the count is what the server committed
		/// and not the client's view.
		/// </summary>
		static int Held(int itemId) { RsDBUser user = Server(); return user.Inventory.GetItemCount(itemId, user); }

		// how many list slots of the screen show a cloth (items 31xx)
		static int Cloths(string screen) { return screen.Split('\n').Count(l => l.Contains("Slot#") && l.Contains("\"Item 31")); }

		[Fact]
		public void CraftingDetail_ShowsTheObjectsNameAndLevel_UpgradeOnlyForTheUpgradeable_AndItsFilterListsTheMakeable()
		{
			string screen = Do("touch Item_2101");
			Assert.Contains("RsUIWindowCraftingDetail: \"Item 2101\" \"1\"", screen);
			// `Line` gives "" when no line starts with "Upgrade:", so this checks that object
			// 2101's detail shows no upgrade control.
			Assert.Equal("", Line(screen, "Upgrade:"));
			Assert.Contains("ItemUpgrade_Max", Line(Do("click RsUIWindowCraftingDetail UpgradeMax"), "RsUIMessageBox:"));
			// Computed rather than fixed because earlier tests may have changed the held
			// materials. For example, 3 of 1001 and 0 of 1002 gives false, so no list slot is
			// expected.
			bool makeable = Held(1001) >= 2 && Held(1002) >= 1;
			Assert.Equal(makeable, Do("click RsUIWindowCraftingDetail m_CraftingListToggle").Contains("RsUILayoutCraftingDetailSlot#1:"));

			// Closes the first detail window before the second object is touched.
			Back();
			Assert.Contains("RsUIWindowCraftingDetail: \"Item 2111\" \"1\"", Do("touch Item_2111"));
			DBC_ItemData now = DBC_ItemData.GetData(2111), next = DBC_ItemData.GetData(2112);
			// Expects, in this order: the next grade's name and description, then the current and
			// next grade, then the current and next DecoPoint.
			Assert.Contains("\"" + next.Name + "\" \"" + next.Desc + "\" \"" + now.Grade + "\" \"" + next.Grade + "\" \"" + now.DecoPoint + "\" \"" + next.DecoPoint + "\"",
				Line(Do("click RsUIWindowCraftingDetail Upgrade"), "RsUIWindowItemUpgrade:"));
		}

		[Fact]
		public void CraftingMake_PlusAndMinusChangeTheCount_TwoComeFromOneMake()
		{
			// Ids and counts pair by position: 4 of 1001 and 2 of 1002, enough for two makes.
			// `SetGold` then sends the difference needed to reach 100.
			Cheat("item.1001,1002.4,2");
			SetGold(100);
			DBC_CraftingData craft = DBC_CraftingData.GetData(1);
			int held = Held(1101);

			Do("touch Item_2101");
			Assert.Contains("\"1\" \"" + craft.CraftPriceValue + "\" \"" + craft.UserExp + "\"", Line(Do("click RsUIWindowCraftingDetail RsUILayoutCraftingDetailSlot#1"), "RsUIWindowCraftingMake:"));
			// The price for a count of 2 comes from `GetCraftingPrice`, while the experience is
			// simply doubled.
			Assert.Contains("\"2\" \"" + RsNetFunction.GetCraftingPrice(craft, 2) + "\" \"" + 2 * craft.UserExp + "\"", Line(Do("click RsUIWindowCraftingMake Plus"), "RsUIWindowCraftingMake:"));
			Assert.Contains("\"1\" \"" + craft.CraftPriceValue + "\"", Line(Do("click RsUIWindowCraftingMake Minus"), "RsUIWindowCraftingMake:"));
			Do("click RsUIWindowCraftingMake Plus");
			Assert.Contains("\"2\" \"" + craft.Name + "\" \"+" + 2 * craft.UserExp + "\"", Line(Do("click RsUIWindowCraftingMake Make"), "RsUIWindowCraftingResult:"));
			// One make at count 2 stores two of the product.
			Assert.Equal(held + 2, Held(1101));
		}

		[Fact]
		public void ZoneOpenReady_ShowsTheZonesDescriptionAndOpenCondition()
		{
			// The ready window shows zone 102's description followed by the description of its
			// first open condition.
			DBC_ZoneList zone = DBC_ZoneList.GetData(102);
			Assert.Contains("\"" + zone.Desc + "\" \"" + DBC_OpenData.GetData(zone.OpenDataIdArray[0]).Desc + "\"", Line(Do("touch Button_OpenZone(Clone)"), "RsUIWindowZoneOpenReady:"));
		}

		[Fact]
		public void DressRoom_RollBack_UndoesATryOn()
		{
			// taking the worn cloth off (the only cloth of the new user's body type) is the change the roll-back undoes
			string screen = Do("click RsUIWindowMainMenu Dressroom");
			// Roll-back stays disabled while nothing has changed.
			Assert.Contains("(disabled)", Line(screen, "RollBack:"));
			Do("click RsUIWindowDressRoom Clothes");
			// Use on the worn cloth's info takes it off, so the cloth then appears as list slot
			// #1.
			Assert.Contains("\"Item 3101\"", Line(Do("click RsUIWindowItemInfo Use"), "RsUILayoutDressRoomSlot#1:"));

			Assert.Contains("Dressroom_Revert", Line(Do("click RsUIWindowDressRoom RollBack"), "RsUIMessageBox:"));
			// Confirming the revert disables roll-back again and puts the cloth back on. It leaves
			// the list, and Clothes offers take-off.
			screen = Do("click RsUIMessageBox m_Type2_Button_Ok");
			Assert.Contains("(disabled)", Line(screen, "RollBack:"));
			Assert.DoesNotContain("Item 3101", Line(screen, "RsUILayoutDressRoomSlot#1:"));
			Assert.Contains("\"Btn_Item_Takeoff\"", Line(Do("click RsUIWindowDressRoom Clothes"), "RsUIWindowItemInfo:"));
		}

		[Fact]
		public void SkinTypeTabs_ListOnlyTheirType_InTheDressRoomAndTheDyeWindow()
		{
			Cheat("item.3102,4001.1,1");
			Do("click RsUIWindowMainMenu Dressroom");
			// The hair tab lists no 31xx cloth.
			Assert.Equal(0, Cloths(Do("click RsUIWindowDressRoom TabHair")));
			Assert.Contains("\"Item 3102\"", Line(Do("click RsUIWindowDressRoom TabClothes"), "RsUILayoutDressRoomSlot#1:"));

			// the dress room's Dye opens the dye window, which lists the worn cloth too
			Do("click RsUIWindowDressRoom Dye");
			Assert.Equal(0, Cloths(Do("click RsUIWindowDyeMain TabHair")));
			string screen = Do("click RsUIWindowDyeMain TabClothes");
			// The worn 3101 is listed next to the held 3102.
			Assert.Contains("\"Item 3101\"", screen);
			Assert.Contains("\"Item 3102\"", screen);
		}

		[Fact]
		public void DyeWindow_ItsListsBar_IsEmptyForATabWithNoDyeableItems()
		{
			Cheat("item.4001.1");
			Do("click RsUIWindowMainMenu Dressroom");
			Do("click RsUIWindowDressRoom Dye");
			// the bar the window's scene holds by its item list
			UIProgressBar bar = RsUIMode.WindowDyeMain.m_ItemSlotProgressBar = new UnityEngine.GameObject("ItemSlotProgressBar").AddComponent<UIProgressBar>();
			Assert.Equal(0, Cloths(Do("click RsUIWindowDyeMain TabHair")));
			// The empty list leaves the bar at 0.
			Assert.Equal(0f, bar.value);
			// Cleared so the shared static window no longer holds this test's bar.
			RsUIMode.WindowDyeMain.m_ItemSlotProgressBar = null;
		}
	}
}
