CREATE TABLE CharEyeColorSet (EyeColorID INTEGER DEFAULT 0, ColorName_Kor TEXT DEFAULT '', ColorName_Eng TEXT DEFAULT '', ColorName_Jpn TEXT DEFAULT '', ColorId INTEGER DEFAULT 0, IconTagType INTEGER DEFAULT 0, SortIndex INTEGER DEFAULT 0, ColorR INTEGER DEFAULT 0, ColorG INTEGER DEFAULT 0, ColorB INTEGER DEFAULT 0, ColorA INTEGER DEFAULT 0);
INSERT INTO CharEyeColorSet (EyeColorID, ColorName_Eng, ColorId, SortIndex, ColorR, ColorG, ColorB, ColorA) VALUES
(1, 'Eye color 1', 2, 1, 90, 60, 40, 255);
UPDATE CharEyeColorSet SET ColorName_Kor = ColorName_Eng, ColorName_Jpn = ColorName_Eng;
