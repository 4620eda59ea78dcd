CREATE TABLE FurnitureMakingLevelTable (FurnitureMakingLevel INTEGER DEFAULT 0, FurnitureMakingExp INTEGER DEFAULT 0);
