CREATE TABLE IconTagType (Value INTEGER DEFAULT 0, ColorId INTEGER DEFAULT 0, Name_Kor TEXT DEFAULT '', Name_Eng TEXT DEFAULT '', Name_Jpn TEXT DEFAULT '');
INSERT INTO IconTagType (Value, ColorId, Name_Eng) VALUES
(0, 1, 'NONE'),
(1, 1, 'NEW'),
(2, 1, 'SALE'),
(3, 1, 'HOT'),
(4, 1, 'EVENT'),
(5, 1, 'PREMIUM');
UPDATE IconTagType SET Name_Kor = Name_Eng, Name_Jpn = Name_Eng;
