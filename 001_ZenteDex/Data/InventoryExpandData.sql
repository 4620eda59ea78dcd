CREATE TABLE InventoryExpandData (InvenId INTEGER DEFAULT 0, MaxCnt INTEGER DEFAULT 0, AddCnt INTEGER DEFAULT 0, BuyPriceType INTEGER DEFAULT 0, BuyPriceValue INTEGER DEFAULT 0, BuyLabel_Kor TEXT DEFAULT '', BuyLabel_Eng TEXT DEFAULT '');
INSERT INTO InventoryExpandData (InvenId, MaxCnt, AddCnt, BuyPriceType, BuyLabel_Eng) VALUES
(0, 30, 0, 99, 'Slots 30');
INSERT INTO InventoryExpandData (InvenId, MaxCnt, AddCnt, BuyPriceType, BuyPriceValue, BuyLabel_Eng) VALUES
(1, 40, 10, 0, 500, 'Slots 40'),
(2, 50, 10, 1, 10, 'Slots 50');
UPDATE InventoryExpandData SET BuyLabel_Kor = BuyLabel_Eng;
