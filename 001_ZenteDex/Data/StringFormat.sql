CREATE TABLE StringFormat (Enum TEXT DEFAULT '', String_ID INTEGER DEFAULT 0, IsJongCheck INTEGER DEFAULT 0, Param0_Kor TEXT DEFAULT '', Param1_Kor TEXT DEFAULT '', Param0_Eng TEXT DEFAULT '', Param1_Eng TEXT DEFAULT '');
INSERT INTO StringFormat (Enum, String_ID) VALUES
('_UR', 1000),
('_EG', 1001),
('_PM', 1002),
('_PMP', 1003),
('_ICDC', 1004),
('_ICDCP', 1005),
('_NICK', 1006),
('_UN', 1007),
('_URR', 1008),
('_EAYO', 1009);
UPDATE StringFormat SET Param0_Kor = Param0_Eng, Param1_Kor = Param1_Eng;
