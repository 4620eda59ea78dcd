CREATE TABLE TutorialString (TutorialStringId INTEGER DEFAULT 0, Name_Kor TEXT DEFAULT '', Name_Eng TEXT DEFAULT '', Name_Jpn TEXT DEFAULT '');
INSERT INTO TutorialString (TutorialStringId, Name_Eng) VALUES
(1, 'Tutorial 1');
UPDATE TutorialString SET Name_Kor = Name_Eng, Name_Jpn = Name_Eng;
