CREATE TABLE LevelTable (UserLevel INTEGER DEFAULT 0, UserExp INTEGER DEFAULT 0, RewCashValue INTEGER DEFAULT 0, ActionPointMax INTEGER DEFAULT 0, RoomMax INTEGER DEFAULT 0);
INSERT INTO LevelTable (UserLevel, UserExp, RewCashValue, ActionPointMax, RoomMax) VALUES
(1, 0, 1, 10, 1),
(2, 100, 1, 10, 1),
(3, 250, 1, 10, 1),
(4, 450, 1, 10, 1),
(5, 700, 1, 10, 1),
(6, 1000, 1, 10, 1),
(7, 1400, 1, 10, 1),
(8, 1900, 1, 10, 1),
(9, 2500, 1, 10, 1),
(10, 3200, 1, 10, 1);
