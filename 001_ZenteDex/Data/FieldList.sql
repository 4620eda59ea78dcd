CREATE TABLE FieldList (FieldId INTEGER DEFAULT 0, Name_Kor TEXT DEFAULT '', Name_Eng TEXT DEFAULT '', Name_Jpn TEXT DEFAULT '', FieldPrefabName TEXT DEFAULT '', BuyPriceType INTEGER DEFAULT 0, BuyPriceValue INTEGER DEFAULT 0, StartX INTEGER DEFAULT 0, StartY INTEGER DEFAULT 0, EndX INTEGER DEFAULT 0, EndY INTEGER DEFAULT 0, XminusY_Min INTEGER DEFAULT 0, XminusY_Max INTEGER DEFAULT 0, SaveToServer INTEGER DEFAULT 0);
INSERT INTO FieldList (FieldId, Name_Eng, FieldPrefabName, BuyPriceType, StartX, StartY, EndX, EndY, XminusY_Min, XminusY_Max, SaveToServer) VALUES
(1, 'Field 1', 'Field_1', 99, 0, 0, 19, 19, -19, 19, 1),
(2, 'Field 2', 'Field_2', 99, 0, 0, 19, 19, -19, 19, 1);
UPDATE FieldList SET Name_Kor = Name_Eng, Name_Jpn = Name_Eng;
