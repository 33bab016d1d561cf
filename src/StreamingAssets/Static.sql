-- Static.db: the game's config tables (one per class in SQLite3TableDataTmp, columns in [Sync] order).
CREATE TABLE AchievementConfig (Id INTEGER PRIMARY KEY NOT NULL, Condition INTEGER, Time INTEGER, CarryoutTime INTEGER, PropId INTEGER, PropNum INTEGER, Front INTEGER, type INTEGER);
CREATE TABLE ChapterConfig (Id INTEGER PRIMARY KEY NOT NULL, ChapterId INTEGER, RewardId INTEGER, RewardNum INTEGER, GroupId INTEGER, LevelCount INTEGER, StartLevelId INTEGER, ThemeId INTEGER, MapIcon TEXT, BgName TEXT);
CREATE TABLE DailyGiftConfig (id INTEGER PRIMARY KEY NOT NULL, prop INTEGER, number INTEGER, Probability INTEGER, days INTEGER);
CREATE TABLE DescribeConfigEN (Id INTEGER PRIMARY KEY NOT NULL, Describe TEXT, Theme1 TEXT, Theme2 TEXT, Theme3 TEXT, Theme4 TEXT, Theme5 TEXT, Theme6 TEXT, Theme7 TEXT, Theme8 TEXT, Theme9 TEXT, Theme10 TEXT, Theme11 TEXT, Theme12 TEXT, Theme13 TEXT, Theme14 TEXT, Theme15 TEXT, Theme16 TEXT, Theme17 TEXT, Theme18 TEXT, Theme19 TEXT);
CREATE TABLE DiscountConfig (Id INTEGER PRIMARY KEY NOT NULL, Rebate INTEGER, Time INTEGER);
CREATE TABLE ExtraWordConfig (Id INTEGER PRIMARY KEY NOT NULL, MinWordNum INTEGER, WordNum REAL, Gold INTEGER);
CREATE TABLE IapConfig (id INTEGER PRIMARY KEY NOT NULL, price REAL, porpid TEXT, number TEXT, originalPrice REAL, sell INTEGER, DescribeID INTEGER, textBG INTEGER);
CREATE TABLE InterstitialConfig (id INTEGER PRIMARY KEY NOT NULL, purchased INTEGER, startLevel INTEGER, levelInterval INTEGER);
CREATE TABLE LevelConfig (Id INTEGER PRIMARY KEY NOT NULL, LevelId INTEGER, WordId INTEGER, ChapterId INTEGER, Theme TEXT);
CREATE TABLE PropConfig (Id INTEGER PRIMARY KEY NOT NULL, NameId INTEGER, DescribeId INTEGER, Price INTEGER, Value INTEGER, Extras INTEGER, ExpiryDate INTEGER);
CREATE TABLE ShopConfig (ID INTEGER PRIMARY KEY NOT NULL, Price REAL, PorpID TEXT, Count TEXT, OriginalPrice REAL, SellRepeat INTEGER, DescribeID INTEGER, TextBG INTEGER, Type INTEGER, OnlyOne INTEGER, Clasify INTEGER, LimitTime INTEGER, GiftName INTEGER, GiftIcon TEXT, Level INTEGER, NeedGold INTEGER);
CREATE TABLE SpinShowConfig (id INTEGER PRIMARY KEY NOT NULL, MinLevel INTEGER, MaxLevel INTEGER, wrongTimes INTEGER, timeInterval INTEGER, maxTimes INTEGER);
CREATE TABLE ThemeConfig (Id INTEGER PRIMARY KEY NOT NULL, BgTop TEXT, BgBottom TEXT, CloseBtn TEXT, CharColor TEXT, SelectCellBg TEXT);
CREATE TABLE UiLayerConfig (Id INTEGER PRIMARY KEY NOT NULL, Name TEXT, Path TEXT, Layer INTEGER, IsCloseMainUI INTEGER, IsShowShadow INTEGER, IsPlayAnim INTEGER, openSound INTEGER);
CREATE TABLE UserTypeConfig (Id INTEGER PRIMARY KEY NOT NULL, Value REAL);

INSERT INTO LevelConfig VALUES
(40000, 1, 1001, 1, 'Animals'),
(40001, 2, 1002, 1, 'Animals'),
(40002, 3, 1003, 1, 'Animals'),
(40003, 4, 1004, 1, 'Animals'),
(40004, 5, 1005, 1, 'Animals'),
(40005, 6, 1006, 2, 'Food'),
(40006, 7, 1007, 2, 'Food'),
(40007, 8, 1008, 2, 'Food'),
(40008, 9, 1009, 2, 'Food'),
(40009, 10, 1010, 2, 'Food');

INSERT INTO ChapterConfig VALUES
(1, 1, 10010, 50, 1, 5, 40000, 1, 'Chapter1', 'Bg1'),
(2, 2, 10010, 50, 1, 5, 40005, 2, 'Chapter2', 'Bg2');

-- Colours are HTML strings for ColorUtility.TryParseHtmlString.
INSERT INTO ThemeConfig VALUES
(1, '#8FD3F4', '#D4F1C5', '#FF8C42', '#5B3A1A', '#FFFFFF'),
(2, '#FFD29D', '#FFF3D6', '#E85D75', '#4A2C6B', '#FFF6B0');

-- The player starts at ExtraRewardId 1; a tier pays when ExtraWordCount - MinWordNum >= WordNum.
INSERT INTO ExtraWordConfig VALUES
(1, 0, 2.0, 20),
(2, 2, 3.0, 25),
(3, 5, 4.0, 30);

INSERT INTO PropConfig VALUES
(10002, 21002, 22002, 100, 1, 0, 0),
(10003, 21003, 22003, 50, 1, 0, 0),
(10004, 21004, 22004, 80, 1, 0, 0),
(10005, 21005, 22005, 120, 1, 0, 0),
(10006, 21006, 22006, 40, 50, 0, 0),
(10007, 21007, 22007, 60, 50, 0, 0),
(10008, 21008, 22008, 50, 50, 0, 0),
(10009, 21009, 22009, 25, 50, 0, 0),
(10010, 21010, 22010, 0, 1, 0, 0),
(10011, 21011, 22011, 60, 50, 0, 0),
(10024, 21024, 22024, 0, 1, 0, 0);

-- originalPrice is a markup percent over price (0: no strike-through price).
INSERT INTO IapConfig VALUES
(1, 0.99, '10010', '200', 0, 0, 0, 0),
(2, 4.99, '10010', '1200', 20, 20, 23001, 0),
(3, 1.99, '10010,10002', '300,2', 0, 0, 0, 0),
(4, 3.99, '10010,10002,10003', '700,3,3', 50, 50, 23002, 1),
(5, 9.99, '10010,10002,10003,10004', '2000,6,6,3', 100, 100, 23003, 2),
(6, 2.99, '10024', '1', 0, 0, 23004, 0);

INSERT INTO InterstitialConfig VALUES
(1, 0, 40001, 2),
(2, 0, 40006, 3),
(3, 1, 40004, 4);

INSERT INTO AchievementConfig VALUES
(1, 0, 5, 0, 10010, 20, 0, 1),
(2, 1, 3, 0, 10010, 30, 0, 1),
(3, 2, 2, 0, 10002, 1, 0, 1),
(101, 0, 20, 0, 10010, 50, 0, 0),
(102, 3, 5, 0, 10002, 2, 0, 0),
(103, 0, 100, 0, 10010, 100, 101, 0),
(104, 5, 10, 0, 10003, 2, 0, 0);

INSERT INTO DailyGiftConfig VALUES
(1, 10010, 20, 100, 1),
(2, 10002, 1, 100, 2),
(3, 10010, 40, 100, 3),
(4, 10003, 2, 100, 4),
(5, 10010, 60, 100, 5),
(6, 10002, 2, 100, 6),
(7, 10010, 100, 100, 7);

INSERT INTO DescribeConfigEN (Id, Describe) VALUES
(20008, 'Words need at least 3 letters'),
(20009, '{0} has already been found'),
(20033, 'Extra word found! Collect extra words to fill the bar and earn gold.'),
(20035, 'Not enough gold! Get more gold in the shop.'),
(20037, 'Tap two letters to swap them.'),
(21002, 'Hint'),
(21003, 'Shuffle'),
(21004, 'Swap'),
(21005, 'Roller'),
(21006, 'Swap Discount'),
(21007, 'Roller Discount'),
(21008, 'Hint Discount'),
(21009, 'Shuffle Discount'),
(21010, 'Gold'),
(21011, 'Topic Discount'),
(21024, 'Remove Ads'),
(22002, 'Shows the next letter of a word.'),
(22003, 'Mixes the letters on the board.'),
(22004, 'Swaps two letters on the board.'),
(22005, 'Spins the roller for a new word.'),
(22006, 'Half price for Swap.'),
(22007, 'Half price for Roller.'),
(22008, 'Half price for Hint.'),
(22009, 'Half price for Shuffle.'),
(22010, 'Buys props.'),
(22011, 'Half price for Roller topics.'),
(22024, 'No more ads.'),
(23001, 'Popular'),
(23002, 'Best Value'),
(23003, 'Mega Pack'),
(23004, 'No more ads');

-- Layer 0 full screens, 1 popups, 2 guides; openSound 15 = AudioName.open_ui1.
INSERT INTO UiLayerConfig VALUES
(1, 'Shop', 'UI/Prefabs/Shop', 0, 0, 0, 0, 15),
(2, 'Set', 'UI/Prefabs/Set', 0, 0, 0, 0, 15),
(3, 'ExtraWord', 'UI/Prefabs/ExtraWord', 0, 0, 0, 0, 15),
(4, 'DailyReward', 'UI/Prefabs/DailyReward', 0, 0, 0, 0, 15),
(5, 'UIWordCrushShop', 'UI/Prefabs/UIWordCrushShop', 0, 0, 0, 0, 15),
(6, 'GameReward', 'UI/Prefabs/GameReward', 1, 0, 1, 1, 15),
(7, 'WatchAds', 'UI/Prefabs/WatchAds', 1, 0, 1, 1, 15),
(8, 'Rate', 'UI/Prefabs/Rate', 1, 0, 1, 1, 15),
(9, 'HowToPlay', 'UI/Prefabs/HowToPlay', 1, 0, 1, 1, 15),
(10, 'OutOfWord', 'UI/Prefabs/OutOfWord', 1, 0, 1, 1, 15),
(11, 'UIGiftNotify', 'UI/Prefabs/UIGiftNotify', 1, 0, 1, 1, 15),
(12, 'GuideCommon', 'UI/Prefabs/GuideCommon', 2, 0, 1, 0, 15),
(13, 'SwapGuide', 'UI/Prefabs/SwapGuide', 2, 0, 1, 0, 15);
