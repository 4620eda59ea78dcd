CREATE TABLE CashPromotion (CashPromotionId INTEGER DEFAULT 0, CashPromotionResName TEXT DEFAULT '', ShowType INTEGER DEFAULT 0, CashPromotionType INTEGER DEFAULT 0, ItemId INTEGER DEFAULT 0, PriceDescAos TEXT DEFAULT '', PriceDescIos TEXT DEFAULT '', ExpireTime INTEGER DEFAULT 0, ShowRate INTEGER DEFAULT 0, UserLevel INTEGER DEFAULT 0, SortIndex INTEGER DEFAULT 0, IsShow INTEGER DEFAULT 0);
INSERT INTO CashPromotion (CashPromotionId, CashPromotionResName, ShowType, CashPromotionType, ExpireTime, ShowRate, UserLevel, SortIndex, IsShow) VALUES
(1, 'promotion_1', 1, 2, 86400, 100, 0, 1, 1),
(2, 'promotion_2', 2, 3, 0, 100, 10, 2, 1);
