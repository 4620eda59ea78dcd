CREATE TABLE LoadingData (LoadingStringId INTEGER DEFAULT 0, Desc_Kor TEXT DEFAULT '', Desc_Eng TEXT DEFAULT '', Desc_Jpn TEXT DEFAULT '', LoadingType INTEGER DEFAULT 0, ProcessMax INTEGER DEFAULT 0, IsShow INTEGER DEFAULT 0);
INSERT INTO LoadingData (LoadingStringId, Desc_Eng, LoadingType, ProcessMax, IsShow) VALUES
(1, 'Loading 1', 0, 100, 1),
(2, 'Loading 2', 1, 100, 1),
(3, 'Loading 3', 2, 100, 1);
UPDATE LoadingData SET Desc_Kor = Desc_Eng, Desc_Jpn = Desc_Eng;
