CREATE TABLE FishingData (MinigameId INTEGER DEFAULT 0, GameTime INTEGER DEFAULT 0, RegenOrder TEXT, AttachedSkinName TEXT DEFAULT '');
