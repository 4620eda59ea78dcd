CREATE TABLE CharPartData (CharPartId INTEGER DEFAULT 0, CharPartType INTEGER DEFAULT 0, Name_Kor TEXT DEFAULT '', Name_Eng TEXT DEFAULT '', Name_Jpn TEXT DEFAULT '', IconId TEXT DEFAULT '', IconId_ColorA TEXT DEFAULT '', IconId_ColorB TEXT DEFAULT '', ReqBodyType INTEGER DEFAULT 0, DefaultCharId INTEGER DEFAULT 0, DefaultEyeColorId INTEGER DEFAULT 0, DefaultHairSkin TEXT DEFAULT '', DefaultHairColorId INTEGER DEFAULT 0, DefaultClothSkin TEXT DEFAULT '', DefaultClothSkinColorAMeterialType INTEGER DEFAULT 0, DefaultClothSkinColorAId INTEGER DEFAULT 0, DefaultClothSkinColorBMeterialType INTEGER DEFAULT 0, DefaultClothSkinColorBId INTEGER DEFAULT 0, DefaultBodyColorId INTEGER DEFAULT 0, DefaultFaceSkin TEXT DEFAULT '', IconTagType INTEGER DEFAULT 0, IsCreate INTEGER DEFAULT 0, IsDressroom INTEGER DEFAULT 0, SortIndex INTEGER DEFAULT 0);
INSERT INTO CharPartData (CharPartId, CharPartType, Name_Eng, IconId, ReqBodyType, DefaultCharId, IsCreate, IsDressroom, SortIndex) VALUES
(100, 6, 'Part 100', 'part_100', 100, 100, 1, 1, 1);
INSERT INTO CharPartData (CharPartId, CharPartType, Name_Eng, IconId, ReqBodyType, DefaultCharId, DefaultEyeColorId, DefaultHairSkin, DefaultHairColorId, DefaultClothSkin, DefaultBodyColorId, DefaultFaceSkin, IsCreate, IsDressroom, SortIndex) VALUES
(10001, 0, 'Part 10001', 'part_10001', 100, 100, 2, 'hair_100', 2, 'cloth_100', 3, 'face_100', 1, 1, 1),
(10011, 1, 'Part 10011', 'part_10011', 100, 100, 2, 'hair_100', 2, 'cloth_100', 3, 'face_100', 1, 1, 1),
(10021, 2, 'Part 10021', 'part_10021', 100, 100, 2, 'hair_100', 2, 'cloth_100', 3, 'face_100', 1, 1, 1),
(10031, 3, 'Part 10031', 'part_10031', 100, 100, 2, 'hair_100', 2, 'cloth_100', 3, 'face_100', 1, 1, 1),
(10041, 4, 'Part 10041', 'part_10041', 100, 100, 2, 'hair_100', 2, 'cloth_100', 3, 'face_100', 1, 1, 1),
(10051, 5, 'Part 10051', 'part_10051', 100, 100, 2, 'hair_100', 2, 'cloth_100', 3, 'face_100', 1, 1, 1),
(10042, 4, 'Part 10042', 'part_10042', 100, 100, 2, 'hair_100', 2, 'cloth_100', 3, 'face_100', 1, 1, 2);
INSERT INTO CharPartData (CharPartId, CharPartType, Name_Eng, IconId, ReqBodyType, DefaultCharId, IsCreate, IsDressroom, SortIndex) VALUES
(200, 6, 'Part 200', 'part_200', 200, 200, 1, 1, 2);
INSERT INTO CharPartData (CharPartId, CharPartType, Name_Eng, IconId, ReqBodyType, DefaultCharId, DefaultEyeColorId, DefaultHairSkin, DefaultHairColorId, DefaultClothSkin, DefaultBodyColorId, DefaultFaceSkin, IsCreate, IsDressroom, SortIndex) VALUES
(20001, 0, 'Part 20001', 'part_20001', 200, 200, 2, 'hair_200', 2, 'cloth_200', 3, 'face_200', 1, 1, 1),
(20011, 1, 'Part 20011', 'part_20011', 200, 200, 2, 'hair_200', 2, 'cloth_200', 3, 'face_200', 1, 1, 1),
(20021, 2, 'Part 20021', 'part_20021', 200, 200, 2, 'hair_200', 2, 'cloth_200', 3, 'face_200', 1, 1, 1),
(20031, 3, 'Part 20031', 'part_20031', 200, 200, 2, 'hair_200', 2, 'cloth_200', 3, 'face_200', 1, 1, 1),
(20041, 4, 'Part 20041', 'part_20041', 200, 200, 2, 'hair_200', 2, 'cloth_200', 3, 'face_200', 1, 1, 1),
(20051, 5, 'Part 20051', 'part_20051', 200, 200, 2, 'hair_200', 2, 'cloth_200', 3, 'face_200', 1, 1, 1);
UPDATE CharPartData SET Name_Kor = Name_Eng, Name_Jpn = Name_Eng;
