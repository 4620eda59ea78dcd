CREATE TABLE DailyReward (DailyRewDay INTEGER DEFAULT 0, RewType INTEGER DEFAULT 0, RewStatusValue INTEGER DEFAULT 0, RewItemId TEXT, RewItemCnt TEXT, RewGfNpcId TEXT, RewGfValue TEXT, NpcId INTEGER DEFAULT 0, IconId TEXT DEFAULT '', RewDesc_Kor TEXT DEFAULT '', RewDesc_Eng TEXT DEFAULT '', RewDesc_Jpn TEXT DEFAULT '');
INSERT INTO DailyReward (DailyRewDay, RewType, RewStatusValue, NpcId, IconId, RewDesc_Eng) VALUES
(1, 2, 100, 1, 'daily_1', 'Day 1');
INSERT INTO DailyReward (DailyRewDay, RewType, RewItemId, RewItemCnt, NpcId, IconId, RewDesc_Eng) VALUES
(2, 5, '1002', '2', 1, 'daily_2', 'Day 2');
INSERT INTO DailyReward (DailyRewDay, RewType, RewStatusValue, NpcId, IconId, RewDesc_Eng) VALUES
(3, 2, 300, 1, 'daily_3', 'Day 3');
INSERT INTO DailyReward (DailyRewDay, RewType, RewItemId, RewItemCnt, NpcId, IconId, RewDesc_Eng) VALUES
(4, 5, '1002', '4', 1, 'daily_4', 'Day 4');
INSERT INTO DailyReward (DailyRewDay, RewType, RewStatusValue, NpcId, IconId, RewDesc_Eng) VALUES
(5, 2, 500, 1, 'daily_5', 'Day 5');
INSERT INTO DailyReward (DailyRewDay, RewType, RewItemId, RewItemCnt, NpcId, IconId, RewDesc_Eng) VALUES
(6, 5, '1002', '6', 1, 'daily_6', 'Day 6');
INSERT INTO DailyReward (DailyRewDay, RewType, RewStatusValue, NpcId, IconId, RewDesc_Eng) VALUES
(7, 2, 700, 1, 'daily_7', 'Day 7');
UPDATE DailyReward SET RewDesc_Kor = RewDesc_Eng, RewDesc_Jpn = RewDesc_Eng;
