CREATE TABLE WorldData (WorldId INTEGER DEFAULT 0, WorldType INTEGER DEFAULT 0, IconId TEXT DEFAULT '', AtlasType INTEGER DEFAULT 0, Name_Kor TEXT DEFAULT '', Name_Eng TEXT DEFAULT '', Name_Jpn TEXT DEFAULT '', Desc_Kor TEXT DEFAULT '', Desc_Eng TEXT DEFAULT '', Desc_Jpn TEXT DEFAULT '', OpenDataId TEXT, OpenValue TEXT, AnimName TEXT, IsSaveLevel INTEGER DEFAULT 0, IsShow INTEGER DEFAULT 0, SortIndex INTEGER DEFAULT 0);
INSERT INTO WorldData (WorldId, WorldType, IconId, Name_Eng, Desc_Eng, OpenDataId, OpenValue, AnimName, IsShow, SortIndex) VALUES
(1, 1, 'world_1', 'World 1', 'World 1', '1', '1', 'stand01', 1, 1);
UPDATE WorldData SET Name_Kor = Name_Eng, Name_Jpn = Name_Eng, Desc_Kor = Desc_Eng, Desc_Jpn = Desc_Eng;
