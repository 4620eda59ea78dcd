CREATE TABLE ShopGoods (ShopID INTEGER DEFAULT 0, ShopType INTEGER DEFAULT 0, TabID INTEGER DEFAULT 0, ItemId INTEGER DEFAULT 0, ItemValue INTEGER DEFAULT 0, BuyMethodType INTEGER DEFAULT 0, StockTime INTEGER DEFAULT 0, DailyRate TEXT, IsAppointed TEXT, IsPass INTEGER DEFAULT 0, PassPriceType INTEGER DEFAULT 0, PassPriceValue INTEGER DEFAULT 0);
INSERT INTO ShopGoods (ShopID, ShopType, TabID, ItemId, ItemValue, BuyMethodType) VALUES
(1, 1, 101, 2001, 1, 1),
(2, 1, 103, 2101, 1, 1),
(3, 1, 103, 2201, 1, 1),
(4, 1, 103, 2101, 1, 0),
(5, 1, 101, 2301, 1, 0);
INSERT INTO ShopGoods (ShopID, ShopType, TabID, ItemId, ItemValue, BuyMethodType, StockTime, DailyRate, IsAppointed, IsPass, PassPriceType, PassPriceValue) VALUES
(11, 3, 301, 1002, 5, 1, 600, '10|10|10|10|10|10|10', '1|1|1|1|1|1|1', 1, 1, 1),
(12, 3, 301, 4001, 1, 1, 600, '10|10|10|10|10|10|10', '0|0|0|0|0|0|0', 1, 1, 1);
INSERT INTO ShopGoods (ShopID, ShopType, TabID, ItemId, ItemValue) VALUES
(21, 2, 203, 5001, 1);
