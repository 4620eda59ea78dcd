CREATE TABLE CashGoodsInfo (CashId INTEGER DEFAULT 0, ItemId INTEGER DEFAULT 0, MarketType INTEGER DEFAULT 0, ProductId TEXT DEFAULT '');
INSERT INTO CashGoodsInfo (CashId, ItemId, MarketType, ProductId) VALUES
(1, 5001, 1, 'cash_5001');
