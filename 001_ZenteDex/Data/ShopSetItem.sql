CREATE TABLE ShopSetItem (ShopSetItemIndex INTEGER DEFAULT 0, ShopSetId INTEGER DEFAULT 0, ItemId INTEGER DEFAULT 0, ItemValue INTEGER DEFAULT 0);
INSERT INTO ShopSetItem (ShopSetItemIndex, ShopSetId, ItemId, ItemValue) VALUES
(1, 1, 2201, 1),
(2, 1, 1002, 5);
