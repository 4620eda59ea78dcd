CREATE TABLE MailBox (Value INTEGER DEFAULT 0, Desc TEXT DEFAULT '', Name_Kor TEXT DEFAULT '', Name_Eng TEXT DEFAULT '', Name_Jpn TEXT DEFAULT '', IsExpire INTEGER DEFAULT 0, ExpireTime INTEGER DEFAULT 0, NpcId INTEGER DEFAULT 0);
INSERT INTO MailBox (Value, Desc, Name_Eng, IsExpire, ExpireTime, NpcId) VALUES
(3, 'Mailbox_Request', 'Mailbox_Request', 1, 604800, 1),
(4, 'Mailbox_Inven_Fail', 'Mailbox_Inven_Fail', 1, 604800, 1),
(5, 'Mailbox_Dressroom_Fail', 'Mailbox_Dressroom_Fail', 1, 604800, 1),
(6, 'Mailbox_Regular_Get', 'Mailbox_Regular_Get', 1, 604800, 1),
(7, 'Mailbox_DailyReward', 'Mailbox_DailyReward', 1, 604800, 1),
(8, 'Mailbox_FriendInvite', 'Mailbox_FriendInvite', 1, 604800, 1),
(9, 'Mailbox_dDay', 'Mailbox_dDay', 1, 604800, 1),
(10, 'Mailbox_FriendPresent_Get', 'Mailbox_FriendPresent_Get', 1, 604800, 1),
(11, 'Mailbox_FriendPresent_Bonus_Get', 'Mailbox_FriendPresent_Bonus_Get', 1, 604800, 1),
(12, 'Mailbox_IapItem', 'Mailbox_IapItem', 1, 604800, 1);
UPDATE MailBox SET Name_Kor = Name_Eng, Name_Jpn = Name_Eng;
