CREATE TABLE BalloonIconType (Value INTEGER DEFAULT 0, MediumIcon TEXT DEFAULT '');
INSERT INTO BalloonIconType (Value, MediumIcon) VALUES
(0, 'balloon_NONE'),
(1, 'balloon_FARMINGRESULT'),
(2, 'balloon_CRAFTING'),
(3, 'balloon_UPGRADEPROGRESS'),
(4, 'balloon_UPGRADEREADY'),
(5, 'balloon_UPGRADEFINISH'),
(6, 'balloon_ZONEOPEN'),
(7, 'balloon_SHORTCUT'),
(8, 'balloon_UI_LINK'),
(9, 'balloon_FRIENDHEART'),
(10, 'balloon_FRIENDFOOD'),
(11, 'balloon_CLEANFOOD'),
(12, 'balloon_MARKETSALE'),
(13, 'balloon_MARKETSOLD'),
(14, 'balloon_MAILBOXNEW'),
(15, 'balloon_DIALOG');
