CREATE TABLE UiLinkType (Value INTEGER DEFAULT 0, BalloonIconName TEXT DEFAULT '', FieldCheck INTEGER DEFAULT 0);
INSERT INTO UiLinkType (Value, BalloonIconName, FieldCheck) VALUES
(0, '', 0),
(1, 'uilink_MAILBOX', 1),
(2, 'uilink_REQUESTBOARD', 1),
(3, 'uilink_WARDROBE', 1),
(4, 'uilink_MARKET', 1),
(5, 'uilink_NPCSHOP', 1),
(6, 'uilink_INVENTORY', 0),
(7, 'uilink_FRIEND', 0),
(8, 'uilink_PROFILE', 0),
(9, 'uilink_TIMELINE', 0),
(10, 'uilink_ROOMEDIT', 0),
(11, 'uilink_ZONEOPEN', 0),
(12, 'uilink_SCREENSHOT', 0),
(13, 'uilink_CASHSHOP', 0),
(14, 'uilink_SHOP', 0);
