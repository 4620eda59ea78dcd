CREATE TABLE IdeaScript (IdeaId INTEGER DEFAULT 0, Desc_Kor TEXT DEFAULT '', Desc_Eng TEXT DEFAULT '', Desc_Jpn TEXT DEFAULT '', RemoveTime INTEGER DEFAULT 0);
INSERT INTO IdeaScript (IdeaId, Desc_Eng, RemoveTime) VALUES
(1, 'Idea 1', 5);
UPDATE IdeaScript SET Desc_Kor = Desc_Eng, Desc_Jpn = Desc_Eng;
