CREATE TABLE DefaultTodayMessage (Id INTEGER DEFAULT 0, Desc_Kor TEXT DEFAULT '', Desc_Eng TEXT DEFAULT '', Desc_Jpn TEXT DEFAULT '');
INSERT INTO DefaultTodayMessage (Id, Desc_Eng) VALUES
(1, 'Hello');
UPDATE DefaultTodayMessage SET Desc_Kor = Desc_Eng, Desc_Jpn = Desc_Eng;
