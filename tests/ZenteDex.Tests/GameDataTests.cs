/*
 * Loads every game table by adding an `RsGameDataMgr` and calling `Init`, collecting Unity error
 * and exception logs as it runs. The loaded tables sit in static table classes, so each test loads
 * them again before reading.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;
using ZenteDex.GameData;

namespace ZenteDex.Tests
{
	public class GameDataTests
	{
		/// <summary>
		/// Only Error and Exception logs are collected; warnings pass through.
		/// </summary>
		static List<string> InitGameData()
		{
			var errors = new List<string>();
			Application.LogCallback onLog = (condition, stackTrace, type) =>
			{
				if (type == LogType.Error || type == LogType.Exception)
					errors.Add(condition);
			};
			Application.logMessageReceived += onLog;
			try
			{
				new GameObject("RsGameDataMgr").AddComponent<RsGameDataMgr>().Init();
			}
			finally
			{
				// Unsubscribed in finally, so a throwing `Init` does not leave the handler
				// collecting logs for later tests.
				Application.logMessageReceived -= onLog;
			}
			return errors;
		}

		[Fact]
		public void Init_ReadsEveryTableWithoutAnErrorLog()
		{
			Assert.Empty(InitGameData());

			// the start values of a new user and what they point at
			DBC_UserPreset preset = DBC_UserPreset.GetData(1);
			Assert.NotNull(DBC_CharData.GetData(preset.CharId, false));
			Assert.NotEmpty(DBC_ItemData.GetAll());
			Assert.NotEmpty(DBC_ShopGoods.GetAll());
			Assert.Equal(Type_ShopType.NPCSHOP, DBC_ShopGoods.GetData(11).ShopType);
			// Recipe 1's material ids, in order.
			Assert.Equal(new[] { 1001, 1002 }, DBC_CraftingData.GetData(1).ReqItemIdArray);
		}

		[Fact]
		public void Lookups_AfterLoad_AnswerFromTheCache()
		{
			InitGameData();

			// the table's database is disposed after loading: a known key still answers, an unknown one gives null
			Assert.Equal("Item 1001", DBC_ItemData.GetData(1001).Name_Eng);
			Assert.Null(DBC_ItemData.GetData(999999, false));
			// An unknown key gives an empty list rather than null.
			Assert.Empty(DBC_FieldPreset.GetAll(999999));
		}

		[Fact]
		public void Load_AnEmptyListCell_GivesNoValues()
		{
			InitGameData();
			string shipped = Path.Combine(DBC_SQL_Table_List.DataFolder, DBC_TutorialReward._QuotedTableName + ".sql");
			try
			{
				// a reward with no items: its item and amount lists are empty text
				DBC_TutorialReward.LoadByEditor(Encoding.UTF8.GetBytes(File.ReadAllText(shipped)
					+ "\nINSERT INTO TutorialReward (TutorialRewardId, Reward_Gold, Reward_Items, Reward_Item_Amount) VALUES (2, 50, '', '');"));
				// Row 1 is still read from the shipped text.
				Assert.Equal(new[] { 1001 }, DBC_TutorialReward.GetData(1).Reward_ItemsArray);
				Assert.Empty(DBC_TutorialReward.GetData(2).Reward_ItemsArray);
				Assert.Empty(DBC_TutorialReward.GetData(2).Reward_Item_AmountArray);
			}
			finally
			{
				// Restores the shipped table even on failure, so row 2 does not stay for later
				// tests.
				DBC_TutorialReward.LoadByEditor(File.ReadAllBytes(shipped));
			}
		}
	}
}
