-- The master database, as SQL text: the build makes db/<name>.mdb (an SQLite file) from it with the sqlite3 CLI.

-- Units (Constant.SetApplicationComDataUnit, DbAdoAccess.MST_TANI) and the LCC lists (DbAdoAccess.LCC_分類, LCC_系統).
CREATE TABLE MST_単位 (単位コード TEXT PRIMARY KEY, 単位名 TEXT NOT NULL);
INSERT INTO MST_単位 VALUES ('001', 'm');
INSERT INTO MST_単位 VALUES ('002', 'm2');
INSERT INTO MST_単位 VALUES ('003', 'm3');
INSERT INTO MST_単位 VALUES ('004', 't');
INSERT INTO MST_単位 VALUES ('005', '本');
INSERT INTO MST_単位 VALUES ('006', '箇所');
INSERT INTO MST_単位 VALUES ('007', '式');

CREATE TABLE LCC_分類 (分類コード TEXT PRIMARY KEY, 分類名 TEXT NOT NULL);
INSERT INTO LCC_分類 VALUES ('01', '土木');
INSERT INTO LCC_分類 VALUES ('02', '建築');
INSERT INTO LCC_分類 VALUES ('03', '設備');

CREATE TABLE LCC_系統 (系統コード TEXT PRIMARY KEY, 系統名 TEXT NOT NULL);
INSERT INTO LCC_系統 VALUES ('01', '電気');
INSERT INTO LCC_系統 VALUES ('02', '機械');
INSERT INTO LCC_系統 VALUES ('03', '給排水');
