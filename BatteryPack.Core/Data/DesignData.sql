-- The cell library. DesignDataSql makes DesignData.db from this script when the database is missing.
CREATE TABLE Company   (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL);
CREATE TABLE Country   (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL);
CREATE TABLE Chemistry (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, NominalVoltage REAL NOT NULL);
CREATE TABLE Form      (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL);
CREATE TABLE Cell
(
    Id          INTEGER PRIMARY KEY,
    Model       TEXT NOT NULL,
    CompanyId   INTEGER NOT NULL REFERENCES Company (Id),
    CountryId   INTEGER NOT NULL REFERENCES Country (Id),
    ChemistryId INTEGER NOT NULL REFERENCES Chemistry (Id),
    FormId      INTEGER NOT NULL REFERENCES Form (Id),
    CapacityAh  REAL NOT NULL
);

INSERT INTO Company   VALUES (1, 'LG Energy Solution'), (2, 'Samsung SDI'), (3, 'Panasonic'), (4, 'Lithium Werks');
INSERT INTO Country   VALUES (1, 'South Korea'), (2, 'China'), (3, 'Japan');
INSERT INTO Chemistry VALUES (1, 'Li-ion NMC', 3.6), (2, 'Li-ion NCA', 3.6), (3, 'LiFePO4', 3.2);
INSERT INTO Form      VALUES (1, '18650'), (2, '21700'), (3, '26650');

INSERT INTO Cell (Model, CompanyId, CountryId, ChemistryId, FormId, CapacityAh) VALUES
    ('INR18650 MJ1',    1, 1, 1, 1, 3.5),
    ('INR18650 HG2',    1, 1, 1, 1, 3.0),
    ('INR21700 M50LT',  1, 1, 1, 2, 5.0),
    ('INR18650 HG2',    1, 2, 1, 1, 3.0),
    ('INR18650-35E',    2, 1, 1, 1, 3.5),
    ('INR18650-25R',    2, 1, 1, 1, 2.5),
    ('INR21700-50E',    2, 1, 1, 2, 5.0),
    ('INR21700-40T',    2, 1, 1, 2, 4.0),
    ('NCR18650B',       3, 3, 2, 1, 3.4),
    ('NCR18650GA',      3, 3, 2, 1, 3.45),
    ('APR18650M1B',     4, 2, 3, 1, 1.1),
    ('ANR26650M1B',     4, 2, 3, 3, 2.5);
