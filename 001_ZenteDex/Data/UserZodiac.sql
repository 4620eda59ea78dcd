CREATE TABLE UserZodiac (Value INTEGER DEFAULT 0, Month INTEGER DEFAULT 0, Day INTEGER DEFAULT 0, Name_Kor TEXT DEFAULT '', Name_Eng TEXT DEFAULT '', Name_Jpn TEXT DEFAULT '', MediumIcon TEXT DEFAULT '');
INSERT INTO UserZodiac (Value, Month, Day, Name_Eng, MediumIcon) VALUES
(1, 1, 1, 'Zodiac 1', 'zodiac_1'),
(2, 2, 1, 'Zodiac 2', 'zodiac_2'),
(3, 3, 1, 'Zodiac 3', 'zodiac_3'),
(4, 4, 1, 'Zodiac 4', 'zodiac_4'),
(5, 5, 1, 'Zodiac 5', 'zodiac_5'),
(6, 6, 1, 'Zodiac 6', 'zodiac_6'),
(7, 7, 1, 'Zodiac 7', 'zodiac_7'),
(8, 8, 1, 'Zodiac 8', 'zodiac_8'),
(9, 9, 1, 'Zodiac 9', 'zodiac_9'),
(10, 10, 1, 'Zodiac 10', 'zodiac_10'),
(11, 11, 1, 'Zodiac 11', 'zodiac_11'),
(12, 12, 1, 'Zodiac 12', 'zodiac_12');
UPDATE UserZodiac SET Name_Kor = Name_Eng, Name_Jpn = Name_Eng;
