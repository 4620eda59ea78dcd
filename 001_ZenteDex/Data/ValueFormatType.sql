CREATE TABLE ValueFormatType (Value INTEGER DEFAULT 0, ValueFormat_Kor TEXT DEFAULT '', ValueFormat_Eng TEXT DEFAULT '', ValueFormat_Jpn TEXT DEFAULT '');
INSERT INTO ValueFormatType (Value, ValueFormat_Eng) VALUES
(0, '{0}'),
(1, '{0}'),
(2, '{0}'),
(3, '{0}');
UPDATE ValueFormatType SET ValueFormat_Kor = ValueFormat_Eng, ValueFormat_Jpn = ValueFormat_Eng;
