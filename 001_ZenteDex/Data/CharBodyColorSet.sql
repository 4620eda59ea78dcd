CREATE TABLE CharBodyColorSet (BodyColorID INTEGER DEFAULT 0, ColorName_Kor TEXT DEFAULT '', ColorName_Eng TEXT DEFAULT '', ColorName_Jpn TEXT DEFAULT '', ColorId INTEGER DEFAULT 0, IconTagType INTEGER DEFAULT 0, SortIndex INTEGER DEFAULT 0, ColorR INTEGER DEFAULT 0, ColorG INTEGER DEFAULT 0, ColorB INTEGER DEFAULT 0, ColorA INTEGER DEFAULT 0);
INSERT INTO CharBodyColorSet (BodyColorID, ColorName_Eng, ColorId, SortIndex, ColorR, ColorG, ColorB, ColorA) VALUES
(1, 'Body color 1', 3, 1, 250, 220, 200, 255);
UPDATE CharBodyColorSet SET ColorName_Kor = ColorName_Eng, ColorName_Jpn = ColorName_Eng;
