CREATE TABLE RewardType (Value INTEGER DEFAULT 0, Name_Kor TEXT DEFAULT '', Name_Eng TEXT DEFAULT '', Name_Jpn TEXT DEFAULT '', AtlasType INTEGER DEFAULT 0, SmallIcon TEXT DEFAULT '', LargeIcon TEXT DEFAULT '');
INSERT INTO RewardType (Value, Name_Eng, SmallIcon, LargeIcon) VALUES
(0, 'NONE', 'reward_NONE', 'reward_NONE'),
(1, 'EXP', 'reward_EXP', 'reward_EXP'),
(2, 'GOLD', 'reward_GOLD', 'reward_GOLD'),
(3, 'HEART', 'reward_HEART', 'reward_HEART'),
(4, 'CASH', 'reward_CASH', 'reward_CASH'),
(5, 'ITEM', 'reward_ITEM', 'reward_ITEM'),
(6, 'GOODFEELING', 'reward_GOODFEELING', 'reward_GOODFEELING'),
(7, 'ZONE', 'reward_ZONE', 'reward_ZONE');
UPDATE RewardType SET Name_Kor = Name_Eng, Name_Jpn = Name_Eng;
