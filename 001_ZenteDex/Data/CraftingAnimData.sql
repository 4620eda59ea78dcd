CREATE TABLE CraftingAnimData (ItemId INTEGER DEFAULT 0, AnimName TEXT DEFAULT '', AnimAttachedSkin TEXT DEFAULT '', TouchAnimNames TEXT);
INSERT INTO CraftingAnimData (ItemId, AnimName, TouchAnimNames) VALUES
(2101, 'craft_alchemy', 'happy01');
