-- The program's SQLite database: tables and the seed data that the routes need.
-- The start script and the tests make the database file from this file.

-- 会员: passwords are md5 (upper-case hex); money_dongjie is the frozen sum of unsettled bets.
CREATE TABLE users (
    user_id TEXT PRIMARY KEY,
    password TEXT NOT NULL,
    bank_password TEXT NOT NULL DEFAULT '',
    user_type INTEGER NOT NULL DEFAULT 3,
    user_number TEXT NOT NULL UNIQUE,
    user_name TEXT NOT NULL DEFAULT '',
    user_money REAL NOT NULL DEFAULT 0,
    money_dongjie REAL NOT NULL DEFAULT 0,
    bank_name TEXT NOT NULL DEFAULT '',
    bank_user TEXT NOT NULL DEFAULT '',
    bank_number TEXT NOT NULL DEFAULT '',
    lottery_pan TEXT NOT NULL DEFAULT 'A',
    server_zone TEXT NOT NULL DEFAULT '1',
    level TEXT NOT NULL DEFAULT '0',
    level_value REAL NOT NULL DEFAULT 0,
    vip TEXT NOT NULL DEFAULT 'VIP1',
    is_xuxian TEXT NOT NULL DEFAULT '否',
    mobile TEXT NOT NULL DEFAULT '',
    email TEXT NOT NULL DEFAULT '',
    wechat TEXT NOT NULL DEFAULT '',
    qq TEXT NOT NULL DEFAULT '',
    invite_code TEXT NOT NULL DEFAULT '',
    is_bet_alert TEXT NOT NULL DEFAULT '1',
    is_show_betconfirm TEXT NOT NULL DEFAULT '1',
    chedan TEXT NOT NULL DEFAULT '',
    token TEXT NOT NULL DEFAULT '',
    login_type TEXT NOT NULL DEFAULT '',
    login_time TEXT,
    online_time TEXT,
    register_time TEXT NOT NULL,
    update_time TEXT NOT NULL
);

-- 系统设定
CREATE TABLE system_config (
    name TEXT PRIMARY KEY,
    value TEXT NOT NULL DEFAULT ''
);

INSERT INTO system_config (name, value) VALUES
    ('ANDROID_MOBILE_DOWNLOAD_URL', 'http://127.0.0.1:8080/download/ssc.apk'),
    ('ANDROID_MOBILE_H5_DOWNLOAD_URL', 'http://127.0.0.1:8080/m/'),
    ('IOS_MOBILE_DOWNLOAD_URL', 'http://127.0.0.1:8080/download/ssc.ipa'),
    ('IOS_MOBILE_H5_DOWNLOAD_URL', 'http://127.0.0.1:8080/m/'),
    -- 撤单: free cancels a member has | fee rate of a paid cancel | cancels allowed (是/否)
    ('chedan', '3|0.01|是'),
    ('SYSTEM_DEPOSIT_URL', 'http://127.0.0.1:8080/deposit'),
    ('IS_SENDSMS', '否'),
    ('REGSMS', '尊敬的{0}，欢迎您注册成为本站会员！'),
    ('REGSMS_TEMPLATE_ID', '1001'),
    ('COMPANY_CODE', 'SSC'),
    ('COMPANY_NAME', 'SSC');

-- 会员VIP等级
CREATE TABLE vip_level (
    vip_code TEXT PRIMARY KEY,
    vip_name TEXT NOT NULL,
    vip_kefu TEXT NOT NULL DEFAULT ''
);

INSERT INTO vip_level (vip_code, vip_name, vip_kefu) VALUES
    ('VIP1', '普通会员', 'http://127.0.0.1:8080/kefu/1'),
    ('VIP2', '白银会员', 'http://127.0.0.1:8080/kefu/2'),
    ('VVIP', '钻石会员', 'http://127.0.0.1:8080/kefu/vvip');

-- 彩种: template is a LotteryTemplateCode; is_hot marks the popular lotteries.
CREATE TABLE lottery_type (
    lottery_id INTEGER PRIMARY KEY,
    lottery_name TEXT NOT NULL,
    lottery_code TEXT NOT NULL UNIQUE,
    template TEXT NOT NULL,
    is_open TEXT NOT NULL DEFAULT '是',
    is_hot TEXT NOT NULL DEFAULT '否',
    sort INTEGER NOT NULL DEFAULT 0
);

INSERT INTO lottery_type (lottery_id, lottery_name, lottery_code, template, is_hot, sort) VALUES
    (1, '重庆时时彩', 'CQSSC', 'SSC', '是', 1),
    (5, '广东11选5', 'GD11X5', '11X5', '是', 2),
    (10, '福彩3D', 'F3D', '3D', '否', 3),
    (12, '香港六合彩', 'HK6', 'HK6', '是', 4),
    (14, '江苏快三', 'JSK3', 'K3', '否', 5),
    (18, '秒秒彩', 'MMC', 'SSC', '否', 6),
    (19, 'PC蛋蛋', 'PCEGG', 'PCEGG', '否', 7),
    (20, '北京PK10', 'BJPK10', 'PK10', '是', 8);

-- 开奖计划 (LotteryPlan): issue_count draws a day, the first interval_seconds after begin_time and
-- then every interval_seconds; betting on an issue closes stop_seconds before its draw.
CREATE TABLE lottery_plan (
    lottery_type INTEGER PRIMARY KEY,
    begin_time TEXT NOT NULL,
    interval_seconds INTEGER NOT NULL,
    issue_count INTEGER NOT NULL,
    stop_seconds INTEGER NOT NULL,
    order_digits INTEGER NOT NULL
);

INSERT INTO lottery_plan (lottery_type, begin_time, interval_seconds, issue_count, stop_seconds, order_digits) VALUES
    (1, '00:00:00', 300, 288, 30, 3),
    (5, '00:00:00', 600, 144, 60, 3),
    (10, '00:00:00', 86400, 1, 1800, 3),
    (14, '00:00:00', 600, 144, 60, 3),
    (19, '00:00:00', 300, 288, 30, 3),
    (20, '00:00:00', 300, 288, 30, 3);

-- 香港六合彩 (lottery 12): its listed draws.
CREATE TABLE lhc_schedule (
    issue_order INTEGER PRIMARY KEY,
    start_time TEXT NOT NULL,
    end_time TEXT NOT NULL,
    announce_time TEXT NOT NULL
);

INSERT INTO lhc_schedule (issue_order, start_time, end_time, announce_time) VALUES
    (2026140, datetime('now','localtime','-9 days'), datetime('now','localtime','-5 days'), datetime('now','localtime','-5 days','+1 hour')),
    (2026141, datetime('now','localtime','-5 days'), datetime('now','localtime','+30 days'), datetime('now','localtime','+30 days','+1 hour')),
    (2026142, datetime('now','localtime','+30 days'), datetime('now','localtime','+34 days'), datetime('now','localtime','+34 days','+1 hour'));

-- 开奖记录
CREATE TABLE lottery_info (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    lottery_type INTEGER NOT NULL,
    expect_number TEXT NOT NULL,
    open_number TEXT NOT NULL,
    open_time TEXT NOT NULL,
    UNIQUE (lottery_type, expect_number)
);

INSERT INTO lottery_info (lottery_type, expect_number, open_number, open_time) VALUES
    (1, strftime('%Y%m%d','now','localtime','-1 day') || '286', '3,5,0,8,1', datetime('now','localtime','start of day','-10 minutes')),
    (1, strftime('%Y%m%d','now','localtime','-1 day') || '287', '9,2,2,6,4', datetime('now','localtime','start of day','-5 minutes')),
    (1, strftime('%Y%m%d','now','localtime','-1 day') || '288', '1,7,4,4,9', datetime('now','localtime','start of day')),
    (5, strftime('%Y%m%d','now','localtime','-1 day') || '143', '01,05,09,11,03', datetime('now','localtime','start of day','-10 minutes')),
    (5, strftime('%Y%m%d','now','localtime','-1 day') || '144', '07,02,10,04,08', datetime('now','localtime','start of day')),
    (10, strftime('%Y%m%d','now','localtime','-2 days') || '001', '4,4,7', datetime('now','localtime','start of day','-1 day')),
    (10, strftime('%Y%m%d','now','localtime','-1 day') || '001', '2,6,9', datetime('now','localtime','start of day')),
    (12, '2026140', '05,12,23,31,38,44,49', datetime('now','localtime','-5 days','+1 hour')),
    (14, strftime('%Y%m%d','now','localtime','-1 day') || '143', '2,2,5', datetime('now','localtime','start of day','-10 minutes')),
    (14, strftime('%Y%m%d','now','localtime','-1 day') || '144', '1,3,6', datetime('now','localtime','start of day')),
    (19, strftime('%Y%m%d','now','localtime','-1 day') || '287', '3,8,6', datetime('now','localtime','start of day','-5 minutes')),
    (19, strftime('%Y%m%d','now','localtime','-1 day') || '288', '9,1,0', datetime('now','localtime','start of day')),
    (20, strftime('%Y%m%d','now','localtime','-1 day') || '287', '03,10,07,01,05,02,09,04,08,06', datetime('now','localtime','start of day','-5 minutes')),
    (20, strftime('%Y%m%d','now','localtime','-1 day') || '288', '08,01,06,10,02,05,03,07,04,09', datetime('now','localtime','start of day'));

-- 注单 (each server_zone's bet database): bet_money is frozen while status is 否; a settled bet
-- (是) with no open_number was cancelled. bet_record is "lottery_id|rule|bonus-0|unit|total|content"
-- (bets in content split by '-', numbers by ' '); account is the settled win or loss, reward the
-- prize.
CREATE TABLE lottery_bet (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    order_id TEXT NOT NULL UNIQUE,
    user_id TEXT NOT NULL,
    lottery_type INTEGER NOT NULL,
    expect_number TEXT NOT NULL,
    bet_id INTEGER NOT NULL DEFAULT 0,
    bet_content TEXT NOT NULL DEFAULT '',
    bet_money REAL NOT NULL,
    bet_record TEXT NOT NULL DEFAULT '',
    bet_record_bz TEXT NOT NULL DEFAULT '',
    bet_mode INTEGER NOT NULL DEFAULT 1,
    odds REAL NOT NULL DEFAULT 0,
    lottery_pan TEXT NOT NULL DEFAULT 'A',
    status TEXT NOT NULL DEFAULT '否',
    account REAL NOT NULL DEFAULT 0,
    reward REAL NOT NULL DEFAULT 0,
    open_number TEXT NOT NULL DEFAULT '',
    date_time TEXT NOT NULL
);

-- 玩法赔率: the odds of each play (bet_id) of a lottery class and pan; a member's odds are
-- begin_bonus + level_value / 0.005 × bonus_distance.
CREATE TABLE lottery_setting (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    lottery_class INTEGER NOT NULL,
    lottery_pan TEXT NOT NULL DEFAULT 'A',
    bet_id INTEGER NOT NULL,
    bet_name TEXT NOT NULL,
    begin_bonus REAL NOT NULL,
    bonus_distance REAL NOT NULL DEFAULT 0,
    bet_peilv_free TEXT NOT NULL DEFAULT ''
);

-- 子玩法赔率 (the items of plays such as 牛牛, bet_id 80, and 斗牛大小单双, 81)
CREATE TABLE lottery_setting_sub (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    lottery_class INTEGER NOT NULL,
    bet_id INTEGER NOT NULL,
    bet_name TEXT NOT NULL,
    begin_bonus REAL NOT NULL,
    bonus_distance REAL NOT NULL DEFAULT 0
);

-- 会员讯息
CREATE TABLE message (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    user_id TEXT NOT NULL,
    message_type TEXT NOT NULL DEFAULT '1',
    message_title TEXT NOT NULL,
    message_content TEXT NOT NULL,
    is_read TEXT NOT NULL DEFAULT '否',
    date_time TEXT NOT NULL
);

-- 示范代理 (password demo1234): its user_number 10214 is the default invite code, so members who
-- register without one are referred by it.
INSERT INTO users (user_id, password, user_type, user_number, user_money, vip, register_time, update_time) VALUES
    ('demo01', '6E9BECE1914809FB8493146417E722F6', 1, '10214', 1000, 'VIP2', datetime('now','localtime','-60 days'), datetime('now','localtime','-60 days'));

-- 会员资料
-- 开户省份, 开户城市, 开户支行 of the bound card (user-bind-bank leaves them empty).
ALTER TABLE users ADD COLUMN bank_province TEXT NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN bank_city TEXT NOT NULL DEFAULT '';
ALTER TABLE users ADD COLUMN bank_branch TEXT NOT NULL DEFAULT '';

-- 收件登记: one mailing record a member (user-address).
CREATE TABLE register_record (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    user_id TEXT NOT NULL UNIQUE,
    name TEXT NOT NULL,
    phone TEXT NOT NULL,
    address TEXT NOT NULL,
    postcode TEXT NOT NULL DEFAULT '',
    email TEXT NOT NULL DEFAULT '',
    remark TEXT NOT NULL DEFAULT '',
    date_time TEXT NOT NULL,
    update_time TEXT NOT NULL
);

-- 示范讯息 for demo01
INSERT INTO message (user_id, message_type, message_title, message_content, is_read, date_time) VALUES
    ('demo01', '1', '欢迎加入', '尊敬的代理，欢迎您加入本站！', '是', datetime('now','localtime','-60 days')),
    ('demo01', '1', '推广活动', '推荐好友注册并充值，即可获得推广奖励。', '否', datetime('now','localtime','-3 days')),
    ('demo01', '2', '系统维护通知', '本站将于本周日凌晨 02:00-04:00 进行系统维护。', '否', datetime('now','localtime','-1 days'));

-- 投注 (lottery page, betting and rates). panel groups a class's plays on the betting page.
ALTER TABLE lottery_setting ADD COLUMN panel TEXT NOT NULL DEFAULT '';

-- 秒秒彩 (18) draws at each bet (issue = the bet's time, open number drawn then); its plan only
-- keeps betting open all day.
INSERT INTO lottery_plan (lottery_type, begin_time, interval_seconds, issue_count, stop_seconds, order_digits) VALUES
    (18, '00:00:00', 86400, 1, 0, 3);

-- Odds of pan A: official plays per 2 yuan (时时彩, 11选5, 3D, 快三, PK10), the others per 1 yuan.
INSERT INTO lottery_setting (lottery_class, lottery_pan, bet_id, bet_name, begin_bonus, bonus_distance, panel, bet_peilv_free) VALUES
    (1, 'A', 1, '五星直选', 195000, 1000, '五星', ''),
    (1, 'A', 3, '前三直选', 1950, 10, '三星', ''),
    (1, 'A', 5, '后三直选', 1950, 10, '三星', ''),
    (1, 'A', 8, '前二直选', 195, 1, '二星', ''),
    (1, 'A', 10, '后二直选', 195, 1, '二星', ''),
    (1, 'A', 12, '后一直选', 19.5, 0.1, '一星', ''),
    (1, 'A', 14, '定位胆', 19.5, 0.1, '定位胆', ''),
    (1, 'A', 80, '牛牛', 10, 0.05, '牛牛', ''),
    (1, 'A', 81, '斗牛大小单双', 2.4, 0.01, '牛牛', ''),
    (2, 'A', 0, '前三直选', 1940, 10, '三码', ''),
    (2, 'A', 3, '前三组选', 323, 1.6, '三码', ''),
    (2, 'A', 33, '前三直选单式', 1940, 10, '三码', ''),
    (2, 'A', 6, '前二直选', 194, 1, '二码', ''),
    (2, 'A', 8, '前二组选', 97, 0.5, '二码', ''),
    (2, 'A', 13, '定位胆', 21.3, 0.1, '定位胆', ''),
    (2, 'A', 14, '选一中一', 4.3, 0.02, '任选', ''),
    (2, 'A', 15, '选二中二', 10.7, 0.05, '任选', ''),
    (3, 'A', 44, '三星直选', 1950, 10, '直选', ''),
    (3, 'A', 45, '组三', 650, 3, '组选', ''),
    (3, 'A', 46, '组六', 325, 1.6, '组选', ''),
    (4, 'A', 1, '特码', 47, 0.2, '特码', ''),
    (4, 'A', 2, '特码大小单双', 1.97, 0.01, '特码', ''),
    (4, 'A', 3, '正码', 7.8, 0.04, '正码', ''),
    (5, 'A', 1, '和值', 9, 0.05, '和值', '3:216,4:72,5:36,6:21.6,7:14.4,8:10.3,9:8.6,10:8,11:8,12:8.6,13:10.3,14:14.4,15:21.6,16:36,17:72,18:216'),
    (5, 'A', 2, '三同号通选', 40, 0.2, '三同号', ''),
    (5, 'A', 3, '二不同号', 7.2, 0.04, '二不同号', ''),
    (6, 'A', 1, '和值', 9.8, 0.05, '和值', ''),
    (6, 'A', 2, '大小单双', 1.95, 0.01, '大小单双', ''),
    (10, 'A', 1, '定位胆', 19.4, 0.1, '定位胆', ''),
    (10, 'A', 2, '冠亚组合', 40, 0.2, '冠亚', ''),
    (10, 'A', 3, '前二直选', 174, 1, '前二', '');

INSERT INTO lottery_setting_sub (lottery_class, bet_id, bet_name, begin_bonus, bonus_distance) VALUES
    (1, 80, '无牛', 2.3, 0.01), (1, 80, '牛1', 10, 0.05), (1, 80, '牛2', 10, 0.05), (1, 80, '牛3', 10, 0.05),
    (1, 80, '牛4', 10, 0.05), (1, 80, '牛5', 10, 0.05), (1, 80, '牛6', 10, 0.05), (1, 80, '牛7', 10, 0.05),
    (1, 80, '牛8', 10, 0.05), (1, 80, '牛9', 10, 0.05), (1, 80, '牛牛', 10, 0.05),
    (1, 81, '牛大', 2.4, 0.01), (1, 81, '牛小', 2.4, 0.01), (1, 81, '牛单', 2.4, 0.01), (1, 81, '牛双', 2.4, 0.01);

-- 应用: news, promotions and some settled winning bets.
-- 公告: news_type 1 = 一般公告, 2 = 弹窗公告; status 是 = shown.
CREATE TABLE news (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    company_id INTEGER NOT NULL DEFAULT 1,
    sort INTEGER NOT NULL DEFAULT 0,
    news_title TEXT NOT NULL,
    news_content TEXT NOT NULL,
    status TEXT NOT NULL DEFAULT '是',
    date_time TEXT NOT NULL,
    news_type INTEGER NOT NULL DEFAULT 1
);

INSERT INTO news (sort, news_title, news_content, news_type, date_time) VALUES
    (1, '系统维护通知', '本站将于每周二凌晨 02:00-04:00 进行例行维护，期间暂停投注。', 2, datetime('now','localtime','-1 days')),
    (2, '防诈骗提醒', '本站客服不会索取您的登录密码或资金密码，请勿泄露。', 2, datetime('now','localtime','-3 days')),
    (3, '春节假期安排', '福彩3D春节期间休市，恢复开奖时间另行通知。', 2, datetime('now','localtime','-10 days')),
    (4, '新彩种上线', 'PC蛋蛋现已开放投注，每 5 分钟一期。', 1, datetime('now','localtime','-2 days')),
    (5, '提款到账时间说明', '提款申请审核通过后一般 30 分钟内到账。', 1, datetime('now','localtime','-4 days')),
    (6, '六合彩开奖时间', '香港六合彩每期开奖时间以官方公布为准。', 1, datetime('now','localtime','-6 days')),
    (7, '绑定银行卡', '首次提款前请先绑定本人银行卡并设置资金密码。', 1, datetime('now','localtime','-8 days')),
    (8, '撤单规则', '每位会员享有免费撤单次数，超出后按比例收取手续费。', 1, datetime('now','localtime','-12 days'));

-- 优惠活动: status 是 = shown.
CREATE TABLE promotion (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    sort INTEGER NOT NULL DEFAULT 0,
    title TEXT NOT NULL,
    small_pic_url TEXT NOT NULL DEFAULT '',
    big_pic_url TEXT NOT NULL DEFAULT '',
    active_time TEXT NOT NULL DEFAULT '',
    active_object TEXT NOT NULL DEFAULT '',
    profile TEXT NOT NULL DEFAULT '',
    jump_url TEXT NOT NULL DEFAULT '',
    status TEXT NOT NULL DEFAULT '是',
    date_time TEXT NOT NULL
);

INSERT INTO promotion (sort, title, small_pic_url, big_pic_url, active_time, active_object, profile, jump_url, date_time) VALUES
    (1, '新会员首存送 20%', 'http://127.0.0.1:8080/img/promo1_s.jpg', 'http://127.0.0.1:8080/img/promo1_b.jpg', '长期有效', '新注册会员', '首次存款即送存款金额 20% 彩金，最高 888 元。', 'http://127.0.0.1:8080/promotion/1', datetime('now','localtime','-20 days')),
    (2, '每日签到领彩金', 'http://127.0.0.1:8080/img/promo2_s.jpg', 'http://127.0.0.1:8080/img/promo2_b.jpg', '每日 00:00-23:59', '全体会员', '当日投注满 100 元即可签到领取彩金。', 'http://127.0.0.1:8080/promotion/2', datetime('now','localtime','-15 days')),
    (3, 'VIP 晋级礼金', 'http://127.0.0.1:8080/img/promo3_s.jpg', 'http://127.0.0.1:8080/img/promo3_b.jpg', '长期有效', 'VIP2 及以上会员', '晋级即送晋级礼金，等级越高礼金越多。', 'http://127.0.0.1:8080/promotion/3', datetime('now','localtime','-5 days'));

-- 已派奖的中奖注单 (of seed-only user ids, for winner-informations)
INSERT INTO lottery_bet (order_id, user_id, lottery_type, expect_number, bet_id, bet_content, bet_money, status, account, reward, open_number, date_time) VALUES
    ('W0000000000001', 'lucky888', 1, strftime('%Y%m%d','now','localtime','-1 day') || '288', 1, '1,7,4,4,9', 2, '是', 19498, 19500, '1,7,4,4,9', datetime('now','localtime','start of day','-2 minutes')),
    ('W0000000000002', 'wanglei01', 5, strftime('%Y%m%d','now','localtime','-1 day') || '144', 2, '07 02 10', 20, '是', 1150, 1170, '07,02,10,04,08', datetime('now','localtime','start of day','-3 minutes')),
    ('W0000000000003', 'happy2026', 20, strftime('%Y%m%d','now','localtime','-1 day') || '288', 3, '08', 100, '是', 880, 980, '08,01,06,10,02,05,03,07,04,09', datetime('now','localtime','start of day','-1 minutes')),
    ('W0000000000004', 'lucky888', 10, strftime('%Y%m%d','now','localtime','-1 day') || '001', 1, '2,6,9', 1, '是', 999, 1000, '2,6,9', datetime('now','localtime','start of day','-40 minutes'));
