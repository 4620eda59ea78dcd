CREATE TABLE CharChangeData (ChangeSetType INTEGER DEFAULT 0, BuyPriceType INTEGER DEFAULT 0, BuyPriceValue INTEGER DEFAULT 0, IsSale INTEGER DEFAULT 0, SaleValue INTEGER DEFAULT 0);
INSERT INTO CharChangeData (ChangeSetType, BuyPriceType) VALUES
(0, 99);
INSERT INTO CharChangeData (ChangeSetType, BuyPriceType, BuyPriceValue) VALUES
(1, 1, 10);
