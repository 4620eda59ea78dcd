CREATE TABLE PriceType (Value INTEGER DEFAULT 0, Name_Kor TEXT DEFAULT '', Name_Eng TEXT DEFAULT '', Name_Jpn TEXT DEFAULT '', AtlasType INTEGER DEFAULT 0, SmallIcon TEXT DEFAULT '', MediumIcon TEXT DEFAULT '', LargeIcon TEXT DEFAULT '', XLargeIcon TEXT DEFAULT '');
INSERT INTO PriceType (Value, Name_Eng, SmallIcon, MediumIcon, LargeIcon, XLargeIcon) VALUES
(0, 'GOLD', 'price_GOLD', 'price_GOLD', 'price_GOLD', 'price_GOLD'),
(1, 'CASH', 'price_CASH', 'price_CASH', 'price_CASH', 'price_CASH'),
(2, 'HEART', 'price_HEART', 'price_HEART', 'price_HEART', 'price_HEART'),
(3, 'ACTIONPOINT', 'price_ACTIONPOINT', 'price_ACTIONPOINT', 'price_ACTIONPOINT', 'price_ACTIONPOINT'),
(98, 'REALCASH', 'price_REALCASH', 'price_REALCASH', 'price_REALCASH', 'price_REALCASH'),
(99, 'DEFAULT', 'price_DEFAULT', 'price_DEFAULT', 'price_DEFAULT', 'price_DEFAULT');
UPDATE PriceType SET Name_Kor = Name_Eng, Name_Jpn = Name_Eng;
