/*
 * Drives the game through a shared GameHost fixture by typed command lines ("click", "touch",
 * "drag") and checks the returned screen text against the game's data tables. Helpers pick a
 * control's name out of a screen so tests can click it without knowing slot order. Because the
 * fixture is shared, items granted with Cheat stay with the user across tests.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZenteDex.GameData;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>
	/// The item and farm windows by the player's typed lines: what the seed's info and the growing plot's progress show, the
	/// item info's buying price and empty-plate bonus, the preview, the open-condition tooltip, the closes, the inventory's tabs.
	/// </summary>
	public class ItemWindowsTests : IClassFixture<GameHost>
	{
		readonly GameHost m_Host;

		public ItemWindowsTests(GameHost host)
		{
			m_Host = host;
			// xUnit builds a new instance for each test while the fixture is shared, so this
			// returns every test to the same starting screen.
			Back();
		}

		string Do(string line) { return m_Host.Do(line); }

		// the first line of the screen starting with the type that holds the text ("RsUILayoutShopSlot#3")
		static string Control(string screen, string type, string text)
		{
			// The name is whatever precedes the first ':'. For example, a line
			// `RsUILayoutShopSlot#3: "Item 2201" "50"` yields "RsUILayoutShopSlot#3". First throws
			// if no line matches, which fails the test.
			return screen.Split('\n').Select(l => l.Trim()).First(l => l.StartsWith(type) && l.Contains('"' + text + '"')).Split(':')[0];
		}

		// the item's info from its inventory slot
		string ShowInfo(int itemId)
		{
			// Opening the inventory returns its screen, which is searched for the item's slot
			// before that slot is clicked.
			return Do("click RsUIWindowInventory " + Control(Do("click RsUIWindowMainMenu Inventory"), "RsUILayoutInventorySlot#", "Item " + itemId));
		}

		[Fact]
		public void Farm_TheSeedsInfoAndTheGrowingPlot_ShowTheCropAndTheFinishNowPrice()
		{
			DBC_FarmData farm = DBC_FarmData.GetData(1);
			Do("touch Item_2001");
			Assert.Equal("RsUIWindowFarmingInfo: \"Farm 1\" \"" + farm.Desc + "\" \"10\" \"" + RsUtil.GetLabelTime(farm.GrowthTime) + "\"",
				Line(Do("click RsUIWindowFarmingBottomList RsUILayoutFarmingSlot#1"), "RsUIWindowFarmingInfo:"));

			// Dragging the seed onto the slot plants it, so touching farm_1 then opens the
			// progress window rather than the info.
			Do("drag RsUIWindowFarmingBottomList RsUILayoutFarmingSlot#1 Item_2001");
			// its name, the time left, its exp and the price of finishing now (1 cash for any time left)
			Assert.Matches("^RsUIWindowFarmingProgress: \"Farm 1\" \"\\d+Time_\\w+\" \"10\" \"1\"$", Line(Do("touch farm_1"), "RsUIWindowFarmingProgress:"));
		}

		[Fact]
		public void ItemInfo_ShowsTheShopsBuyingPrice_AndAFoodsEmptyPlateBonus()
		{
			Do("click RsUIWindowMainMenu Shop");
			string screen = Do("click RsUIWindowShop TabCraft");
			Assert.Contains("\"" + DBC_ItemData.GetData(2201).BuyPriceValue + "\"", Line(Do("click RsUIWindowShop " + Control(screen, "RsUILayoutShopSlot#", "Item 2201")), "RsUIWindowItemInfo:"));
			// Leaves the shop so the inventory opened by ShowInfo starts from the room.
			Back();

			Cheat("item.2301.1");
			// The expected bonus is the first entry of the item's empty-plate bonus list.
			Assert.Contains("\"" + DBC_ItemData.GetData(2301).EFBonusRewPriceValueListArray[0] + "\"", Line(ShowInfo(2301), "RsUIWindowItemInfo:"));
		}

		[Fact]
		public void ThePreviewTheColourInfoAndTheItemInfo_CloseByTheirControls()
		{
			Cheat("item.2301,4001.1,1");
			ShowInfo(2301);
			Assert.Contains("RsUIWindowItemPreview: \"Item 2301\"", Do("click RsUIWindowItemInfo PreviewButton"));
			Assert.DoesNotContain("RsUIWindowItemPreview:", Do("click RsUIWindowItemPreview Close"));
			Do("click RsUIWindowItemInfo Close");

			ShowInfo(4001);
			Assert.Contains("RsUIWindowPopupColorInfo:", Do("click RsUIWindowItemInfo ColorSlot1"));
			Assert.DoesNotContain("RsUIWindowPopupColorInfo:", Do("click RsUIWindowPopupColorInfo Close"));
			Assert.DoesNotContain("RsUIWindowItemInfo:", Do("click RsUIWindowItemInfo Close"));
		}

		[Fact]
		public void OpenConditionTooltip_OfTheOwnedCraftingTable_ShowsItsCondition_AndCloses()
		{
			Do("click RsUIWindowMainMenu Shop");
			string screen = Do("click RsUIWindowShop TabCraft");
			string tooltip = Line(Do("click RsUIWindowShop " + Control(screen, "RsUILayoutShopSlot#", "Item 2101")), "RsUIWindowOpenCondition:");
			// The table is already owned, so the tooltip shows the shop's count-limit text.
			Assert.Contains("\"" + RsString.Get(Ref_GameString.Shop_Limit_Count) + "\"", tooltip);
			Assert.DoesNotContain("RsUIWindowOpenCondition:", Do("click RsUIWindowOpenCondition Close"));
		}

		[Fact]
		public void InventoryTabs_ListOnlyTheirKind_AndTabAllEveryKind()
		{
			Cheat("item.1001,2301,4101.1,1,1");
			Do("click RsUIWindowMainMenu Inventory");
			// Max pairs with TabAll as a marker meaning every kind.
			foreach (var tab in new[] { ("TabMaterial", Type_InvenTapType.MATERIALTAP), ("TabPlace", Type_InvenTapType.PLACETAP), ("TabUse", Type_InvenTapType.USETAP), ("TabAll", Type_InvenTapType.Max) })
			{
				string[] slots = Do("click RsUIWindowInventory " + tab.Item1).Split('\n').Where(l => Regex.IsMatch(l, @"^\s*RsUILayoutInventorySlot#\d+:")).ToArray();
				// An item must be listed exactly when the tab is TabAll or its own tab type
				// matches. For example, on TabMaterial, 1001 is expected only if its InvenTapType
				// is MATERIALTAP.
				foreach (int itemId in new[] { 1001, 2301, 4101 })
					Assert.Equal(tab.Item2 == Type_InvenTapType.Max || DBC_ItemData.GetData(itemId).InvenTapType == tab.Item2, slots.Any(l => l.Contains("\"Item " + itemId + "\"")));
			}
		}
	}
}
