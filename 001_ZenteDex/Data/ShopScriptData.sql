CREATE TABLE ShopScriptData (ShopScriptID INTEGER DEFAULT 0, TabID INTEGER DEFAULT 0, NpcId INTEGER DEFAULT 0, NpcGFMinLv INTEGER DEFAULT 0, NpcGFMaxLv INTEGER DEFAULT 0, ItemId INTEGER DEFAULT 0, NpcScript_Kor TEXT DEFAULT '', NpcScript_Eng TEXT DEFAULT '', NpcScript_Jpn TEXT DEFAULT '', NpcAnim TEXT, IsShow INTEGER DEFAULT 0);
INSERT INTO ShopScriptData (ShopScriptID, TabID, NpcId, NpcScript_Eng, NpcAnim, IsShow) VALUES
(1, 301, 1, 'Npc 1 shop', 'hi01', 1);
UPDATE ShopScriptData SET NpcScript_Kor = NpcScript_Eng, NpcScript_Jpn = NpcScript_Eng;
