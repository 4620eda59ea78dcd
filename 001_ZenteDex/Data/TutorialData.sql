CREATE TABLE TutorialData (TutorialId INTEGER DEFAULT 0, TutorialStartType INTEGER DEFAULT 0, TutorialStartValue TEXT DEFAULT '');
INSERT INTO TutorialData (TutorialId, TutorialStartType, TutorialStartValue) VALUES
(1, 0, 'MainRoom');
