/*
 * Explains why money or items changed, as a Code value plus id, description, cost currency and
 * long cost.
 */
namespace ZenteDex.Network
{
    public class Reason
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so inserting or reordering one
        /// renumbers every later member and changes any number stored or sent for it.
        /// </summary>
        public enum Code {
			changeCharPart, changeColor, 
			questReward, finishQuest,
			endUserMarketSale, cancelUserMarketSale, buyUserMarketSale, completeUserMarketSale, 
			expandUserMarketSale, openZone, deployFieldObject, sellFieldObject, storeFieldObject, sellUserStackInventoryItem, changeZoneSkin, sellZoneSkin, storeZoneSkin,
			selectFarmingObject, harvestFarmingObject, completeFarmingObject, craftItem, upgradeFieldObject, eatFood, putAwayPlate, harvestHeart, 
			buyItem, sellItem, 
			forcedUpdateNpcShop,
			setStockTime,
			registerUserRequest, cancelUserRequest, registerSale, buySale, cancelSale, accomplishUserPlayerRequest, accomplishUserNpcRequest, cashResetUserPlayerRequest, cashResetUserNpcRequest,
			openMessage,
			writeGameFeed, competeTutorial, levelUp, completeQuestStepUsingMoney
		};

    	public Code code;
		public string reasonId;
        public string description;
        public string costCurrency;
        public long cost;
    }
}
