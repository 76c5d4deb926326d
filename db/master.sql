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

-- Master tables of Zalvozo.Data (Constant.Initialize, DBData, AutoCalc, PriceBase.GetComment).
-- Units that the price rows below need besides the ones above.
INSERT INTO MST_単位 VALUES ('008', '人');
INSERT INTO MST_単位 VALUES ('009', '日');

-- Price lists (単価番号, the T_NO1 of MST_単価_明細) and labour classes (労務区分, the T_NO2).
CREATE TABLE MST_単価_名称 (単価名称コード INTEGER PRIMARY KEY, 単価名称 TEXT NOT NULL);
INSERT INTO MST_単価_名称 VALUES (1, '東京都');
INSERT INTO MST_単価_名称 VALUES (2, '大阪府');

CREATE TABLE MST_労務名称 (労務コード INTEGER PRIMARY KEY, 労務名称 TEXT NOT NULL);
INSERT INTO MST_労務名称 VALUES (1, '昼間');
INSERT INTO MST_労務名称 VALUES (2, '夜間');
INSERT INTO MST_労務名称 VALUES (3, '深夜');
INSERT INTO MST_労務名称 VALUES (4, '昼夜連続');
INSERT INTO MST_労務名称 VALUES (5, '冬期');
INSERT INTO MST_労務名称 VALUES (6, 'その他');

-- Rounding (ZalvozoData.CreatePlaceRoundData, Calc): 桁 is the unit rounded to (1 yen, 1,000 yen, ...),
-- 丸め種別 is e丸め (1 四捨五入, 2 切上げ, 3 切捨て, 4 上位有効), 対象項目 the item's name in the estimate.
CREATE TABLE DBK_丸め (費目区分 TEXT NOT NULL, 経費種別 TEXT NOT NULL, 桁 INTEGER NOT NULL, 丸め種別 INTEGER NOT NULL,
	丸め名称 TEXT, 対象項目 TEXT NOT NULL, 率積フラグ INTEGER NOT NULL, 桁名称 TEXT, 基準番号 TEXT NOT NULL);
INSERT INTO DBK_丸め VALUES ('10000', '01', 1, 3, '切捨て', '積上明細', 0, '1円', '20000');
INSERT INTO DBK_丸め VALUES ('10000', '02', 1, 3, '切捨て', '施工明細', 0, '1円', '20000');
INSERT INTO DBK_丸め VALUES ('10000', '03', 1, 3, '切捨て', '施工単価', 0, '1円', '20000');
INSERT INTO DBK_丸め VALUES ('10000', '04', 1, 3, '切捨て', '直接工事費計', 0, '1円', '20000');
INSERT INTO DBK_丸め VALUES ('20000', '01', 1000, 3, '切捨て', '共通仮設費率分', 1, '千円', '20000');
INSERT INTO DBK_丸め VALUES ('20000', '02', 1, 3, '切捨て', '共通仮設費計', 0, '1円', '20000');
INSERT INTO DBK_丸め VALUES ('40000', '01', 1, 3, '切捨て', '純工事費', 0, '1円', '20000');
INSERT INTO DBK_丸め VALUES ('40000', '02', 1000, 3, '切捨て', '現場管理費率分', 1, '千円', '20000');
INSERT INTO DBK_丸め VALUES ('60000', '01', 1, 3, '切捨て', '工事原価', 0, '1円', '20000');
INSERT INTO DBK_丸め VALUES ('60000', '02', 1000, 3, '切捨て', '一般管理費率分', 1, '千円', '20000');
INSERT INTO DBK_丸め VALUES ('60000', '03', 1000, 3, '切捨て', '契約保証', 1, '千円', '20000');
INSERT INTO DBK_丸め VALUES ('60000', '04', 10000, 3, '切捨て', '工事価格', 0, '万円', '20000');
-- The other standards of Constant.Sisin round the same way.
INSERT INTO DBK_丸め SELECT 費目区分, 経費種別, 桁, 丸め種別, 丸め名称, 対象項目, 率積フラグ, 桁名称, '40000' FROM DBK_丸め WHERE 基準番号 = '20000';
INSERT INTO DBK_丸め SELECT 費目区分, 経費種別, 桁, 丸め種別, 丸め名称, 対象項目, 率積フラグ, 桁名称, '60000' FROM DBK_丸め WHERE 基準番号 = '20000';
INSERT INTO DBK_丸め SELECT 費目区分, 経費種別, 桁, 丸め種別, 丸め名称, 対象項目, 率積フラグ, 桁名称, '70000' FROM DBK_丸め WHERE 基準番号 = '20000';

-- Work types (工事工種) of a standard; the rate tables below are given for work type 20000.
CREATE TABLE MST_工事工種 (基準番号 TEXT NOT NULL, 工事工種番号 TEXT NOT NULL, 工事工種名 TEXT NOT NULL);
INSERT INTO MST_工事工種 VALUES ('20000', '20000', '河川工事');
INSERT INTO MST_工事工種 SELECT '40000', 工事工種番号, 工事工種名 FROM MST_工事工種 WHERE 基準番号 = '20000';
INSERT INTO MST_工事工種 SELECT '60000', 工事工種番号, 工事工種名 FROM MST_工事工種 WHERE 基準番号 = '20000';
INSERT INTO MST_工事工種 SELECT '70000', 工事工種番号, 工事工種名 FROM MST_工事工種 WHERE 基準番号 = '20000';

-- Expense items of standard 20000 (ZalvozoData.CreateRatioNode): 費目区分 20000 共通仮設, 40000 現場管理,
-- 60000 一般管理; 率積フラグ 1 makes a rate item (Ratio), 0 a heading.
CREATE TABLE DBK_経費費目 (基準番号 TEXT NOT NULL, 費目区分 TEXT NOT NULL, 経費種別 TEXT NOT NULL, 経費種別名 TEXT NOT NULL,
	率積フラグ INTEGER NOT NULL, 累計フラグ INTEGER NOT NULL, 削除不可 INTEGER NOT NULL, 計算順序 TEXT);
INSERT INTO DBK_経費費目 VALUES ('20000', '20000', '01', '運搬費', 0, 1, 0, '1');
INSERT INTO DBK_経費費目 VALUES ('20000', '20000', '02', '準備費', 0, 1, 0, '2');
INSERT INTO DBK_経費費目 VALUES ('20000', '20000', '03', '安全費', 0, 1, 0, '3');
INSERT INTO DBK_経費費目 VALUES ('20000', '20000', '04', '支給品費', 0, 0, 1, '4');
INSERT INTO DBK_経費費目 VALUES ('20000', '20000', '05', '無償貸付機械等評価額', 0, 0, 1, '5');
INSERT INTO DBK_経費費目 VALUES ('20000', '20000', '90', '共通仮設費率分', 1, 1, 1, '9');
INSERT INTO DBK_経費費目 VALUES ('20000', '40000', '90', '現場管理費率分', 1, 1, 1, '9');
INSERT INTO DBK_経費費目 VALUES ('20000', '60000', '90', '一般管理費率分', 1, 1, 1, '9');
-- The other standards take the same items; standard 40000 names the loaned machines 官貸額.
INSERT INTO DBK_経費費目 SELECT '40000', 費目区分, 経費種別, CASE 経費種別名 WHEN '無償貸付機械等評価額' THEN '官貸額' ELSE 経費種別名 END,
	率積フラグ, 累計フラグ, 削除不可, 計算順序 FROM DBK_経費費目 WHERE 基準番号 = '20000';
INSERT INTO DBK_経費費目 SELECT '60000', 費目区分, 経費種別, 経費種別名, 率積フラグ, 累計フラグ, 削除不可, 計算順序 FROM DBK_経費費目 WHERE 基準番号 = '20000';
INSERT INTO DBK_経費費目 SELECT '70000', 費目区分, 経費種別, 経費種別名, 率積フラグ, 累計フラグ, 削除不可, 計算順序 FROM DBK_経費費目 WHERE 基準番号 = '20000';

-- What each rate item is taken of (the names of items beside it, Calc.CalcRatioP).
CREATE TABLE DBK_率計算1 (基準番号 TEXT NOT NULL, 費目区分 TEXT NOT NULL, 経費種別番号 TEXT NOT NULL, 対象名称 TEXT NOT NULL, 式 TEXT);
INSERT INTO DBK_率計算1 VALUES ('20000', '20000', '90', '直接工事費', '+');
INSERT INTO DBK_率計算1 VALUES ('20000', '20000', '90', '支給品費', '+');
INSERT INTO DBK_率計算1 VALUES ('20000', '20000', '90', '無償貸付機械等評価額', '+');
INSERT INTO DBK_率計算1 VALUES ('20000', '40000', '90', '純工事費', '+');
INSERT INTO DBK_率計算1 VALUES ('20000', '60000', '90', '工事原価', '+');
INSERT INTO DBK_率計算1 SELECT '40000', 費目区分, 経費種別番号, CASE 対象名称 WHEN '無償貸付機械等評価額' THEN '官貸額' ELSE 対象名称 END, 式
	FROM DBK_率計算1 WHERE 基準番号 = '20000';
INSERT INTO DBK_率計算1 SELECT '60000', 費目区分, 経費種別番号, 対象名称, 式 FROM DBK_率計算1 WHERE 基準番号 = '20000';
INSERT INTO DBK_率計算1 SELECT '70000', 費目区分, 経費種別番号, 対象名称, 式 FROM DBK_率計算1 WHERE 基準番号 = '20000';

-- Rate tables (Calc.CalcRatio): the first row whose 範囲金額 is not below the amount P applies; an empty 式
-- gives the fixed 率 (%), otherwise 式 gives the rate from P with 定数A and 定数B (CalcUserRate.Calc).
-- The forms of the published public-works rate formulas, with the coefficients of river works (河川工事):
--   共通仮設費率 Kr = A * P^b          P up to 6 million: 12.53%, up to 1 billion: A = 238.6, b = -0.1888, above: 4.77%
--   現場管理費率 Jo = A * Np^b         Np up to 7 million: 44.85%, up to 1 billion: A = 1228.2, b = -0.2100, above: 15.82%
--   一般管理費等率 Gp = A * log10(Cp) + B  Cp up to 5 million: 20.29%, up to 3 billion: A = -4.63586, B = 51.34242, above: 7.41%
-- The fixed rates are the formula's values at the band ends.
CREATE TABLE DBK_率計算2 (基準番号 TEXT NOT NULL, 費目区分 TEXT NOT NULL, 経費種別番号 TEXT NOT NULL, 工事工種番号 TEXT NOT NULL,
	範囲金額 DOUBLE NOT NULL, 率 DOUBLE, 定数A DOUBLE, 定数B DOUBLE, 式 TEXT);
INSERT INTO DBK_率計算2 VALUES ('20000', '20000', '90', '20000', 6000000, 12.53, 0, 0, '');
INSERT INTO DBK_率計算2 VALUES ('20000', '20000', '90', '20000', 1000000000, 0, 238.6, -0.1888, 'P^B*A');
INSERT INTO DBK_率計算2 VALUES ('20000', '20000', '90', '20000', 999999999999, 4.77, 0, 0, '');
INSERT INTO DBK_率計算2 VALUES ('20000', '40000', '90', '20000', 7000000, 44.85, 0, 0, '');
INSERT INTO DBK_率計算2 VALUES ('20000', '40000', '90', '20000', 1000000000, 0, 1228.2, -0.21, 'P^B*A');
INSERT INTO DBK_率計算2 VALUES ('20000', '40000', '90', '20000', 999999999999, 15.82, 0, 0, '');
INSERT INTO DBK_率計算2 VALUES ('20000', '60000', '90', '20000', 5000000, 20.29, 0, 0, '');
INSERT INTO DBK_率計算2 VALUES ('20000', '60000', '90', '20000', 3000000000, 0, -4.63586, 51.34242, '_P*A+B');
INSERT INTO DBK_率計算2 VALUES ('20000', '60000', '90', '20000', 999999999999, 7.41, 0, 0, '');
INSERT INTO DBK_率計算2 SELECT '40000', 費目区分, 経費種別番号, 工事工種番号, 範囲金額, 率, 定数A, 定数B, 式 FROM DBK_率計算2 WHERE 基準番号 = '20000';
INSERT INTO DBK_率計算2 SELECT '60000', 費目区分, 経費種別番号, 工事工種番号, 範囲金額, 率, 定数A, 定数B, 式 FROM DBK_率計算2 WHERE 基準番号 = '20000';
INSERT INTO DBK_率計算2 SELECT '70000', 費目区分, 経費種別番号, 工事工種番号, 範囲金額, 率, 定数A, 定数B, 式 FROM DBK_率計算2 WHERE 基準番号 = '20000';

-- Areas and the surcharge per load class (トン) and area for heavy machine transport (PriceHeavy).
CREATE TABLE MST_地区 (NO INTEGER PRIMARY KEY, 地区 INTEGER NOT NULL, 地区名 TEXT NOT NULL);
INSERT INTO MST_地区 VALUES (1, 1, '一般地区');
INSERT INTO MST_地区 VALUES (2, 2, '市街地');

CREATE TABLE MST_地区_割増金 (トン INTEGER NOT NULL, 地区コード INTEGER NOT NULL, 割増金額 DOUBLE NOT NULL, トン名 TEXT NOT NULL);
INSERT INTO MST_地区_割増金 VALUES (20, 1, 0, '20t級');
INSERT INTO MST_地区_割増金 VALUES (20, 2, 8000, '20t級');
INSERT INTO MST_地区_割増金 VALUES (25, 1, 0, '25t級');
INSERT INTO MST_地区_割増金 VALUES (25, 2, 10000, '25t級');

-- Licences: the columns only. No row is shipped; a licence comes from its owner.
CREATE TABLE P_ライセンス (ID INTEGER NOT NULL, 名称 TEXT NOT NULL, 年度 TEXT, Lock INTEGER NOT NULL, 起動チェック INTEGER NOT NULL, 印刷チェック INTEGER NOT NULL);

-- Base prices (DBData.GetPriceData, AutoCalc): the code is 大分類 (2) + 中分類 (2) + 小分類 (2) + 連番 (4);
-- 単価区分 is e単価区分, 数量 the quantity the price is for, 雑費集計 a flag string ("1" at position n sets bit n).
CREATE TABLE MST_単価 (大分類 TEXT NOT NULL, 中分類 TEXT NOT NULL, 小分類 TEXT NOT NULL, 連番 TEXT NOT NULL, 単価区分 INTEGER NOT NULL,
	単価名称 TEXT NOT NULL, 規格名称 TEXT, 摘要1 TEXT, 摘要2 TEXT, 単位コード TEXT, 数量 DOUBLE NOT NULL, 雑費集計 TEXT,
	丸め区分 INTEGER, 丸め位置 INTEGER, PRIMARY KEY (大分類, 中分類, 小分類, 連番));
INSERT INTO MST_単価 VALUES ('RM', '01', '01', '0001', 2, '普通作業員', '', '', '', '008', 1, '1', NULL, NULL);
INSERT INTO MST_単価 VALUES ('RM', '01', '01', '0002', 2, '特殊作業員', '', '', '', '008', 1, '1', NULL, NULL);
INSERT INTO MST_単価 VALUES ('ZA', '01', '01', '0001', 1, '生コンクリート', '18-8-40 BB', '', '', '003', 1, '01', NULL, NULL);
INSERT INTO MST_単価 VALUES ('ZA', '02', '01', '0001', 1, '異形棒鋼', 'SD345 D13', '', '', '004', 1, '01', 4, 3);
INSERT INTO MST_単価 VALUES ('KK', '01', '01', '0001', 4, 'バックホウ', '山積0.45m3', '損料', '', '009', 1, '001', NULL, NULL);

-- Prices of each row: T_NO1 the price list, T_NO2 the labour class (1 for anything that is not labour);
-- an empty 金額 takes 単価.
CREATE TABLE MST_単価_明細 (大分類 TEXT NOT NULL, 中分類 TEXT NOT NULL, 小分類 TEXT NOT NULL, 連番 TEXT NOT NULL,
	T_NO1 INTEGER NOT NULL, T_NO2 INTEGER NOT NULL, 単価 DOUBLE NOT NULL, 金額 DOUBLE);
INSERT INTO MST_単価_明細 VALUES ('RM', '01', '01', '0001', 1, 1, 25100, NULL);
INSERT INTO MST_単価_明細 VALUES ('RM', '01', '01', '0001', 1, 2, 37650, NULL);
INSERT INTO MST_単価_明細 VALUES ('RM', '01', '01', '0001', 2, 1, 23200, NULL);
INSERT INTO MST_単価_明細 VALUES ('RM', '01', '01', '0001', 2, 2, 34800, NULL);
INSERT INTO MST_単価_明細 VALUES ('RM', '01', '01', '0002', 1, 1, 29700, NULL);
INSERT INTO MST_単価_明細 VALUES ('RM', '01', '01', '0002', 2, 1, 28100, NULL);
INSERT INTO MST_単価_明細 VALUES ('ZA', '01', '01', '0001', 1, 1, 18400, NULL);
INSERT INTO MST_単価_明細 VALUES ('ZA', '01', '01', '0001', 2, 1, 17100, NULL);
INSERT INTO MST_単価_明細 VALUES ('ZA', '02', '01', '0001', 1, 1, 118000, NULL);
INSERT INTO MST_単価_明細 VALUES ('KK', '01', '01', '0001', 1, 1, 9870, NULL);

-- Notes shown with a price (PriceBase.GetComment).
CREATE TABLE MST_施工拡張 (大分類 TEXT NOT NULL, 中分類 TEXT NOT NULL, 小分類 TEXT NOT NULL, 連番 TEXT NOT NULL, コメント TEXT);
INSERT INTO MST_施工拡張 VALUES ('RM', '01', '01', '0001', '8時間当たり');
INSERT INTO MST_施工拡張 VALUES ('ZA', '01', '01', '0001', '運搬費を含む');
