CREATE TABLE OpenData (OpenDataId INTEGER DEFAULT 0, OpenType INTEGER DEFAULT 0, Desc_Kor TEXT DEFAULT '', Desc_Eng TEXT DEFAULT '', Desc_Jpn TEXT DEFAULT '', WorldId INTEGER DEFAULT 0, CraftlistId INTEGER DEFAULT 0, ItemId INTEGER DEFAULT 0, ItemGroupId INTEGER DEFAULT 0, ZoneId INTEGER DEFAULT 0);
INSERT INTO OpenData (OpenDataId, OpenType, Desc_Eng) VALUES
(1, 1, 'User level');
UPDATE OpenData SET Desc_Kor = Desc_Eng, Desc_Jpn = Desc_Eng;
