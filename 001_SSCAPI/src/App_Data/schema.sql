-- The program's SQLite database: tables and the seed data that the jobs need.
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
