CREATE TABLE OpenType (Value INTEGER DEFAULT 0, AtlasType INTEGER DEFAULT 0, MediumIcon TEXT DEFAULT '');
INSERT INTO OpenType (Value, MediumIcon) VALUES
(1, 'open_USERLEVEL'),
(2, 'open_HAVEROOM'),
(3, 'open_WORLDLEVELALL'),
(4, 'open_CRAFTINGLEVELALL'),
(5, 'open_WORLDLEVEL'),
(6, 'open_CRAFTINGLEVEL'),
(7, 'open_HAVEITEM'),
(8, 'open_HAVEITEMGRADE'),
(9, 'open_ZONEOPEN'),
(10, 'open_QUESTCLEAR'),
(11, 'open_TOTALDECO');
