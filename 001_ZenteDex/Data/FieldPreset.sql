CREATE TABLE FieldPreset (FieldId INTEGER DEFAULT 0, ZoneId INTEGER DEFAULT 0, CreateIndex INTEGER DEFAULT 0, ParentIndex INTEGER DEFAULT 0, ItemId INTEGER DEFAULT 0, IsFlip INTEGER DEFAULT 0, TileCoordX INTEGER DEFAULT 0, TileCoordY INTEGER DEFAULT 0);
INSERT INTO FieldPreset (FieldId, ZoneId, CreateIndex, ItemId, TileCoordX, TileCoordY) VALUES
(1, 101, 1, 3099, 2, 2),
(1, 101, 2, 2001, 5, 2),
(1, 101, 3, 2101, 2, 6),
(1, 101, 4, 2111, 8, 2),
(1, 101, 5, 2501, 1, 14),
(1, 101, 6, 2502, 4, 14),
(1, 101, 7, 2503, 7, 14);
