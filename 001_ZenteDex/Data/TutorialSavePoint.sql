CREATE TABLE TutorialSavePoint (SavePointId INTEGER DEFAULT 0, TutorialRewardId INTEGER DEFAULT 0, TutorialId INTEGER DEFAULT 0);
INSERT INTO TutorialSavePoint (SavePointId, TutorialRewardId, TutorialId) VALUES
(190100, 1, 1);
