CREATE TABLE TutorialReward (TutorialRewardId INTEGER DEFAULT 0, Reward_Cash INTEGER DEFAULT 0, Reward_Exp INTEGER DEFAULT 0, Reward_Gold INTEGER DEFAULT 0, Reward_Heart INTEGER DEFAULT 0, Reward_Items TEXT, Reward_Item_Amount TEXT, IsPopup INTEGER DEFAULT 0);
INSERT INTO TutorialReward (TutorialRewardId, Reward_Gold, Reward_Items, Reward_Item_Amount) VALUES
(1, 100, '1001', '2');
