-- Tables of the support database (MariaDB stands in for SQL Server). Loaded into a fresh database
-- in file-name order: tables, lookup lists and starting data, then the procedures.

CREATE TABLE Customer_Master (
  Customer_Id INT PRIMARY KEY,
  Customer_Name VARCHAR(200) NOT NULL,
  Address VARCHAR(500),
  GUID INT NOT NULL,
  Installation_ID INT,
  Accounts_Contact_Person VARCHAR(100),
  Accounts_Contact_No VARCHAR(50),
  Accounts_Email_Id VARCHAR(200),
  IT_Contact_Person VARCHAR(100),
  IT_Email_Id VARCHAR(200),
  Mobile VARCHAR(50),
  Version_Plan VARCHAR(100),
  No_Of_Lic INT,
  Status INT NOT NULL DEFAULT 1
);

CREATE TABLE Module_Master (
  Module_Id INT PRIMARY KEY,
  Module_name VARCHAR(100) NOT NULL
);

CREATE TABLE Customer_Module (
  Customer_Id INT NOT NULL,
  Module_Id INT NOT NULL,
  PRIMARY KEY (Customer_Id, Module_Id)
);
