CREATE TABLE FieldCollectData (FieldId INTEGER DEFAULT 0, GatherFarmType INTEGER DEFAULT 0, LimitCntLevel TEXT, LimitCnt TEXT);
INSERT INTO FieldCollectData (FieldId, GatherFarmType, LimitCntLevel, LimitCnt) VALUES
(1, 2, '1', '0');
