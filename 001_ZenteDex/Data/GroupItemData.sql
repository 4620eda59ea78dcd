CREATE TABLE GroupItemData (ItemGroupId INTEGER DEFAULT 0, ItemId INTEGER DEFAULT 0, Grade INTEGER DEFAULT 0);
INSERT INTO GroupItemData (ItemGroupId, ItemId, Grade) VALUES
(1, 2201, 1),
(2, 2111, 1),
(2, 2112, 2),
(2, 2113, 3),
(2, 2114, 4),
(3, 2101, 1);
