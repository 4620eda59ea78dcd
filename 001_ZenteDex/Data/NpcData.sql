CREATE TABLE NpcData (NpcId INTEGER DEFAULT 0, NpcIcon TEXT DEFAULT '', AtlasType INTEGER DEFAULT 0, NpcName_Kor TEXT DEFAULT '', NpcName_Eng TEXT DEFAULT '', NpcName_Jpn TEXT DEFAULT '', NpcDesc_Kor TEXT DEFAULT '', NpcDesc_Eng TEXT DEFAULT '', NpcDesc_Jpn TEXT DEFAULT '', NpcObjName TEXT DEFAULT '', WorldId INTEGER DEFAULT 0, IsGFTable INTEGER DEFAULT 0);
INSERT INTO NpcData (NpcId, NpcIcon, NpcName_Eng, NpcDesc_Eng, NpcObjName, WorldId, IsGFTable) VALUES
(1, 'npc_1', 'Npc 1', 'Npc 1', 'Npc_1', 1, 1),
(2, 'npc_2', 'Npc 2', 'Npc 2', 'Npc_2', 1, 1);
UPDATE NpcData SET NpcName_Kor = NpcName_Eng, NpcName_Jpn = NpcName_Eng, NpcDesc_Kor = NpcDesc_Eng, NpcDesc_Jpn = NpcDesc_Eng;
