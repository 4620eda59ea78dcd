CREATE TABLE GatherUIType (Value INTEGER DEFAULT 0, IconSpriteName TEXT DEFAULT '');
INSERT INTO GatherUIType (Value, IconSpriteName) VALUES
(0, 'gather_NONE'),
(1, 'gather_SCYTHE'),
(2, 'gather_HOE'),
(3, 'gather_BASKET'),
(4, 'gather_AXE'),
(5, 'gather_BUCKET');
