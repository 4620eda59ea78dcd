CREATE TABLE ItemType (Value INTEGER DEFAULT 0, Name_Kor TEXT DEFAULT '', Name_Eng TEXT DEFAULT '', Name_Jpn TEXT DEFAULT '', MediumIcon TEXT DEFAULT '', SortIndex INTEGER DEFAULT 0);
INSERT INTO ItemType (Value, Name_Eng, MediumIcon, SortIndex) VALUES
(0, 'MATERIALITEM', 'itemtype_MATERIALITEM', 0),
(1, 'USEITEM', 'itemtype_USEITEM', 1),
(2, 'PLACEITEM', 'itemtype_PLACEITEM', 2),
(3, 'CLOTHITEM', 'itemtype_CLOTHITEM', 3),
(5, 'MONEYITEM', 'itemtype_MONEYITEM', 5),
(100, 'GETGOLDITEM', 'itemtype_GETGOLDITEM', 100),
(101, 'GETCASHITEM', 'itemtype_GETCASHITEM', 101),
(102, 'GETHEARTITEM', 'itemtype_GETHEARTITEM', 102),
(103, 'GETEXPITEM', 'itemtype_GETEXPITEM', 103),
(104, 'GETGFITEM', 'itemtype_GETGFITEM', 104);
UPDATE ItemType SET Name_Kor = Name_Eng, Name_Jpn = Name_Eng;
