CREATE TABLE DressroomExpandData (DressroomId INTEGER DEFAULT 0, MaxCnt INTEGER DEFAULT 0, AddCnt INTEGER DEFAULT 0, BuyPriceType INTEGER DEFAULT 0, BuyPriceValue INTEGER DEFAULT 0, BuyLabel_Kor TEXT DEFAULT '', BuyLabel_Eng TEXT DEFAULT '');
INSERT INTO DressroomExpandData (DressroomId, MaxCnt, AddCnt, BuyPriceType, BuyLabel_Eng) VALUES
(0, 20, 0, 99, 'Slots 20');
INSERT INTO DressroomExpandData (DressroomId, MaxCnt, AddCnt, BuyPriceType, BuyPriceValue, BuyLabel_Eng) VALUES
(1, 30, 10, 1, 10, 'Slots 30');
UPDATE DressroomExpandData SET BuyLabel_Kor = BuyLabel_Eng;
