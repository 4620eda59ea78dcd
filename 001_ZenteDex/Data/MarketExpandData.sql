CREATE TABLE MarketExpandData (MarketId INTEGER DEFAULT 0, MaxCnt INTEGER DEFAULT 0, AddCnt INTEGER DEFAULT 0, BuyPriceType INTEGER DEFAULT 0, BuyPriceValue INTEGER DEFAULT 0);
INSERT INTO MarketExpandData (MarketId, MaxCnt, AddCnt, BuyPriceType) VALUES
(0, 3, 0, 99);
INSERT INTO MarketExpandData (MarketId, MaxCnt, AddCnt, BuyPriceType, BuyPriceValue) VALUES
(1, 4, 1, 0, 300),
(2, 5, 1, 1, 10);
