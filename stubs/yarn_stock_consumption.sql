-- The table that the report-service stand-in queries: the yarn stock consumption, one row a booking.
-- GSHANDLNR, GSGARNBEZ and GSCBEZ hold GB2312 bytes as ISO-8859-1 characters, as the Oracle provider
-- returns them: the rows are written in plain text and turned into that form below.
DROP TABLE IF EXISTS yarn_stock_consumption;
CREATE TABLE yarn_stock_consumption (
    GPEINDAT text, GSART text, GSHANDLNR text, GSGARNBEZ text, GSCFARBE text, GSCBEZ text,
    GABBUCHDAT text, WEIGHT numeric, ORDERNO text, ARTICLE text, D text, BUCHDAT text);
INSERT INTO yarn_stock_consumption VALUES
    ('20240105', 'C40', '棉纱', '精梳棉纱40支', '001', '本白', '20240108', 120.5, 'SO2401', 'A100', '1', '20240108'),
    ('20240105', 'C40', '棉纱', '精梳棉纱40支', '001', '本白', '20240108', 30, 'SO2401', 'A100', '1', '20240108'),
    ('20240110', 'T75', '涤纶丝', '涤纶低弹丝75D', '105', '藏青', '20240115', 80, 'SO2402', 'A200', '2', '20240115'),
    ('20240201', 'C32', '棉纱', '普梳棉纱32支', '210', '大红', '20240203', 45.25, 'SO2403', 'A300', '1', '20240203'),
    ('20240225', 'L20', '亚麻纱', '亚麻纱20支', '001', '本白', '20240301', 60, 'SO2404', 'A400', '3', '20240301');
UPDATE yarn_stock_consumption SET
    GSHANDLNR = convert_from(convert_to(GSHANDLNR, 'EUC_CN'), 'LATIN1'),
    GSGARNBEZ = convert_from(convert_to(GSGARNBEZ, 'EUC_CN'), 'LATIN1'),
    GSCBEZ = convert_from(convert_to(GSCBEZ, 'EUC_CN'), 'LATIN1');
