CREATE TABLE CraftingLevelTable (CraftlistId INTEGER DEFAULT 0, CraftingLevel INTEGER DEFAULT 0, CraftingExp INTEGER DEFAULT 0);
INSERT INTO CraftingLevelTable (CraftlistId, CraftingLevel, CraftingExp) VALUES
(1, 1, 0),
(1, 2, 100);
