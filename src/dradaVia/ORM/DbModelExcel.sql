-- Schema of DbModelExcel: the three tables of dradaVia.ORM, in the form the SQL Server stand-in
-- (MariaDB in MSSQL mode, database dbo) runs. Loading it twice keeps what is stored.
CREATE TABLE IF NOT EXISTS EXCELWorkBook (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(100) NOT NULL,
    remark VARCHAR(500) NULL,
    templatepath VARCHAR(500) NULL,
    needtemplate INT NOT NULL,
    serverpath VARCHAR(500) NULL,
    serverfilename VARCHAR(200) NULL,
    headstartline INT NOT NULL,
    datastartline INT NOT NULL
);

CREATE TABLE IF NOT EXISTS EXCELWorkSheet (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(100) NOT NULL,
    workbookid INT NOT NULL,
    workbookname VARCHAR(100) NULL,
    classname VARCHAR(200) NULL,
    headstartline INT NOT NULL,
    datastartline INT NOT NULL,
    sheetindex INT NOT NULL,
    CONSTRAINT FK_EXCELWorkSheet_EXCELWorkBook FOREIGN KEY (workbookid) REFERENCES EXCELWorkBook (id)
);

CREATE TABLE IF NOT EXISTS EXCELWorkCell (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    displayname VARCHAR(100) NULL,
    propname VARCHAR(100) NULL,
    worksheetid INT NOT NULL,
    worksheetname VARCHAR(100) NULL,
    workbookid INT NOT NULL,
    workbookname VARCHAR(100) NULL,
    datatype INT NOT NULL,
    isenum INT NOT NULL,
    enumclass VARCHAR(200) NULL,
    cellindex INT NOT NULL,
    CONSTRAINT FK_EXCELWorkCell_EXCELWorkSheet FOREIGN KEY (worksheetid) REFERENCES EXCELWorkSheet (id)
);
