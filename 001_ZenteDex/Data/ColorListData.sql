CREATE TABLE ColorListData (ColorId INTEGER DEFAULT 0, Name_Kor TEXT DEFAULT '', Name_Eng TEXT DEFAULT '', Name_Jpn TEXT DEFAULT '', ColorR INTEGER DEFAULT 0, ColorG INTEGER DEFAULT 0, ColorB INTEGER DEFAULT 0, ColorA INTEGER DEFAULT 0);
INSERT INTO ColorListData (ColorId, Name_Eng, ColorR, ColorG, ColorB, ColorA) VALUES
(1, 'Color 1', 255, 255, 255, 255),
(2, 'Color 2', 90, 60, 40, 255),
(3, 'Color 3', 250, 220, 200, 255),
(4, 'Color 4', 200, 40, 40, 255);
UPDATE ColorListData SET Name_Kor = Name_Eng, Name_Jpn = Name_Eng;
