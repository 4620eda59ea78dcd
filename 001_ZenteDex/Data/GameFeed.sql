CREATE TABLE GameFeed (Value INTEGER DEFAULT 0, TemplateType INTEGER DEFAULT 0, Desc_Kor TEXT DEFAULT '', Desc_Eng TEXT DEFAULT '', Desc_Jpn TEXT DEFAULT '', SharePriceType INTEGER DEFAULT 0, SharePriceValue INTEGER DEFAULT 0, Tag TEXT, ShortcutType INTEGER DEFAULT 0, UILink TEXT DEFAULT '');
INSERT INTO GameFeed (Value, Desc_Eng) VALUES
(1, 'LEVELUP'),
(2, 'ZONEOPEN'),
(3, 'UPGRADE'),
(4, 'CRAFT'),
(5, 'DYE'),
(6, 'REQUEST'),
(7, 'MARKET'),
(8, 'ACHIEVEMENT'),
(9, 'AVATAR'),
(10, 'FIELD'),
(11, 'FOOD'),
(12, 'SHARE'),
(13, 'FORTUNE');
UPDATE GameFeed SET Desc_Kor = Desc_Eng, Desc_Jpn = Desc_Eng;
UPDATE GameFeed SET Tag = '#{0}|#{0}|#{0}';
