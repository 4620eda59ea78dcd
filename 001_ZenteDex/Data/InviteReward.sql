CREATE TABLE InviteReward (InviteRewId INTEGER DEFAULT 0, InviteEventId INTEGER DEFAULT 0, InviteCnt INTEGER DEFAULT 0, RewType INTEGER DEFAULT 0, RewItemId INTEGER DEFAULT 0, RewValue INTEGER DEFAULT 0, InviteRewResName TEXT DEFAULT '');
INSERT INTO InviteReward (InviteRewId, InviteEventId, InviteCnt, RewType, RewValue, InviteRewResName) VALUES
(1, 1, 1, 2, 100, 'invite_1');
