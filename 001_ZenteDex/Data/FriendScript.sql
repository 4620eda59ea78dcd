CREATE TABLE FriendScript (FsId INTEGER DEFAULT 0, FsType INTEGER DEFAULT 0, FsDesc_Kor TEXT DEFAULT '', FsDesc_Eng TEXT DEFAULT '', FsDesc_Jpn TEXT DEFAULT '', FsRemoveTime INTEGER DEFAULT 0);
INSERT INTO FriendScript (FsId, FsType, FsDesc_Eng, FsRemoveTime) VALUES
(1, 1, 'Friend script 1', 5),
(2, 2, 'Friend script 2', 5),
(3, 3, 'Friend script 3', 5);
UPDATE FriendScript SET FsDesc_Kor = FsDesc_Eng, FsDesc_Jpn = FsDesc_Eng;
