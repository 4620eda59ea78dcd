CREATE TABLE DecoMakingLevelTable (DecoMakingLevel INTEGER DEFAULT 0, DecoMakingExp INTEGER DEFAULT 0);
