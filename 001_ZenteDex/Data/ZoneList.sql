CREATE TABLE ZoneList (ZoneId INTEGER DEFAULT 0, FieldId INTEGER DEFAULT 0, Name_Kor TEXT DEFAULT '', Name_Eng TEXT DEFAULT '', Name_Jpn TEXT DEFAULT '', Desc_Kor TEXT DEFAULT '', Desc_Eng TEXT DEFAULT '', Desc_Jpn TEXT DEFAULT '', IsPass INTEGER DEFAULT 0, BuyPriceType TEXT, BuyPriceValue TEXT, ZoneType INTEGER DEFAULT 0, IconId TEXT DEFAULT '', AtlasType INTEGER DEFAULT 0, OpenDataId TEXT, OpenValue TEXT, ReqItemId TEXT, ReqItemValue TEXT, AnimName TEXT DEFAULT '', AnimAttachedSkin TEXT DEFAULT '', AnimTime INTEGER DEFAULT 0, SortIndex INTEGER DEFAULT 0);
INSERT INTO ZoneList (ZoneId, FieldId, Name_Eng, Desc_Eng, BuyPriceType, BuyPriceValue, IconId, SortIndex) VALUES
(101, 1, 'Zone 101', 'Zone 101', '99', '0', 'zone_101', 1),
(201, 2, 'Zone 201', 'Zone 201', '99', '0', 'zone_201', 1);
INSERT INTO ZoneList (ZoneId, FieldId, Name_Eng, Desc_Eng, BuyPriceType, BuyPriceValue, IconId, OpenDataId, OpenValue, ReqItemId, ReqItemValue, SortIndex) VALUES
(102, 1, 'Zone 102', 'Zone 102', '0', '300', 'zone_102', '1', '2', '1001', '5', 2);
UPDATE ZoneList SET Name_Kor = Name_Eng, Name_Jpn = Name_Eng, Desc_Kor = Desc_Eng, Desc_Jpn = Desc_Eng;
