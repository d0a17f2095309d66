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

CREATE TABLE PID_Master (
  PID INT PRIMARY KEY,
  Customer_Id INT NOT NULL,
  PID_Name VARCHAR(100) NOT NULL,
  PIDType_Id INT NOT NULL,
  Valid_From DATE,
  Valid_Till DATE,
  PidStatus VARCHAR(20)
);

CREATE TABLE Contact_Master (
  Contact_Id INT PRIMARY KEY,
  Customer_Id INT NOT NULL,
  Name VARCHAR(100) NOT NULL,
  Department VARCHAR(100),
  Designation VARCHAR(100),
  Email VARCHAR(200),
  Mobile VARCHAR(50),
  Office VARCHAR(50),
  Fax VARCHAR(50),
  Personal VARCHAR(50),
  Location VARCHAR(100),
  Remark VARCHAR(500),
  Contact_No INT,
  Status INT NOT NULL DEFAULT 1
);

CREATE TABLE Employee_Master (
  Emp_Id INT PRIMARY KEY,
  Emp_Name VARCHAR(100) NOT NULL,
  Email_Id VARCHAR(200),
  Mobile VARCHAR(50),
  Login_Name VARCHAR(50) NOT NULL UNIQUE,
  Password VARCHAR(100) NOT NULL,
  Token_Close_Right INT NOT NULL DEFAULT 0,
  Status INT NOT NULL DEFAULT 1
);

CREATE TABLE Login_Log (
  Log_Id INT AUTO_INCREMENT PRIMARY KEY,
  Emp_Id INT NOT NULL,
  Login_Name VARCHAR(50) NOT NULL,
  IPAddress VARCHAR(50),
  MachineName VARCHAR(100),
  Browser VARCHAR(100),
  OperatingSystem VARCHAR(100),
  Login_Time DATETIME NOT NULL,
  Logout_Time DATETIME
);

CREATE TABLE Status_Master (Status_Id INT PRIMARY KEY, Status VARCHAR(50) NOT NULL);
CREATE TABLE Priority_Master (Priority_id INT PRIMARY KEY, Description VARCHAR(50) NOT NULL);
CREATE TABLE Reporting_Mode (Mode_Id INT PRIMARY KEY, Mode VARCHAR(50) NOT NULL);
CREATE TABLE Escalation_Level (Level_id INT PRIMARY KEY, Name VARCHAR(50) NOT NULL);
CREATE TABLE Reason_Master (Reason_Id INT PRIMARY KEY, Reason_Description VARCHAR(100) NOT NULL);
CREATE TABLE Remark_Master (Id INT PRIMARY KEY, Description VARCHAR(100) NOT NULL);
-- Service-call types: a Parent_ID of 0 marks a category (TG, Bug, CR, Upgrade, Others).
CREATE TABLE SCType_Master (SCType_Id INT PRIMARY KEY, SC_Type VARCHAR(50) NOT NULL, Parent_ID INT NOT NULL);

CREATE TABLE WorkItem (
  WorkItem_Id INT AUTO_INCREMENT PRIMARY KEY,
  Token_No INT NOT NULL,
  Customer_Id INT NOT NULL,
  WI_Date DATETIME NOT NULL,
  Module_Id INT NOT NULL,
  Version VARCHAR(50),
  WorkItem_Desc VARCHAR(4000),
  Contact_Id INT,
  User_Name VARCHAR(100),
  Reported_By VARCHAR(100),
  PID INT,
  Employee_Id INT,
  How_Reported INT,
  Priority_Id INT,
  SCType_Id INT,
  Efforts_Assigned DECIMAL(10,2),
  Target_Date DATE,
  Status INT NOT NULL,
  Assign_To INT,
  Is_Escalate INT NOT NULL DEFAULT 0,
  Resolve_Date DATETIME,
  Closed_Date DATETIME,
  Is_Deleted INT NOT NULL DEFAULT 0
);

CREATE TABLE WorkItem_Comment (
  SrNo INT AUTO_INCREMENT PRIMARY KEY,
  WorkItem_Id INT NOT NULL,
  Comment_Date DATETIME NOT NULL,
  Comments VARCHAR(4000),
  Comment_By VARCHAR(100)
);

CREATE TABLE WorkItem_Escalation (
  SrNo INT AUTO_INCREMENT PRIMARY KEY,
  WorkItem_Id INT NOT NULL,
  Level_Id INT NOT NULL,
  Level_Date DATETIME NOT NULL,
  Comments VARCHAR(4000),
  Comment_By VARCHAR(100)
);

-- Progress of a ticket; a customer's sign-off is a progress row with Is_SignOff 1.
CREATE TABLE WorkItem_Progress (
  Progress_Id INT AUTO_INCREMENT PRIMARY KEY,
  WorkItem_Id INT NOT NULL,
  Progress_Date DATETIME NOT NULL,
  SCType_Id INT,
  Version VARCHAR(50),
  Status_Id INT NOT NULL,
  Prev_Status_Id INT,
  Remark VARCHAR(4000),
  User_Name VARCHAR(100),
  Is_SignOff INT NOT NULL DEFAULT 0
);

CREATE TABLE WorkItem_Assignment (
  WIAssignment_Id INT AUTO_INCREMENT PRIMARY KEY,
  WorkItem_Id INT NOT NULL,
  Emp_Id INT NOT NULL,
  Assign_In_Date DATETIME NOT NULL,
  Assigner_Remark VARCHAR(4000),
  Assigned_By VARCHAR(100),
  Reason_Id INT
);

CREATE TABLE WorkItem_Feedback (
  Feedback_Id INT AUTO_INCREMENT PRIMARY KEY,
  WorkItem_Id INT NOT NULL,
  Feedback_Date DATETIME NOT NULL,
  Rating INT NOT NULL,
  Comment VARCHAR(4000),
  UserName VARCHAR(100)
);

CREATE TABLE TimeSheet (
  TS_ID INT AUTO_INCREMENT PRIMARY KEY,
  Employee_Id INT NOT NULL,
  WorkItem_Id INT NOT NULL,
  TS_Date DATE NOT NULL,
  Time_Spent DECIMAL(10,2) NOT NULL,
  Remark VARCHAR(4000)
);

CREATE TABLE Customer_OTP (
  Customer_Id INT PRIMARY KEY,
  Email_OTP VARCHAR(10) NOT NULL,
  Mobile_OTP VARCHAR(10) NOT NULL,
  Created_Date DATETIME NOT NULL
);

-- One row per alert: what SP_CP_TokenAlert_Init built and what sending it gave.
CREATE TABLE Token_Alert (
  Item_Id INT AUTO_INCREMENT PRIMARY KEY,
  WorkItem_Id INT NOT NULL,
  Process_Id INT NOT NULL,
  Ref_Id INT,
  Email_From VARCHAR(200),
  UserName VARCHAR(100),
  Email_To VARCHAR(1000),
  Email_CC VARCHAR(1000),
  Email_Subject VARCHAR(500),
  Email_Text VARCHAR(4000),
  Created_Date DATETIME NOT NULL,
  Send_Remark VARCHAR(4000),
  Send_By VARCHAR(100),
  Send_Date DATETIME
);

CREATE TABLE Document_Log (
  Sr_No INT AUTO_INCREMENT PRIMARY KEY,
  Entity_Type INT NOT NULL,
  Entity_Id INT NOT NULL,
  Remark VARCHAR(4000),
  Original_File_Name VARCHAR(500),
  Uploaded_File_Name VARCHAR(500),
  Upload_Date VARCHAR(50),
  Uploaded_By VARCHAR(100),
  Status INT,
  Document_Type VARCHAR(100),
  Comp_Name VARCHAR(100),
  Email_SMS_Msg VARCHAR(4000)
);

CREATE TABLE Patch_Status (Status_Id INT PRIMARY KEY, Status_Name VARCHAR(50) NOT NULL);
CREATE TABLE Patch_Type (PatchType_Id INT PRIMARY KEY, Patch_Type VARCHAR(50) NOT NULL);
-- An installation is a customer's server that patches are released to (test or live).
CREATE TABLE Installation (
  Installation_Id INT PRIMARY KEY,
  Customer_Id INT NOT NULL,
  Installation_Name VARCHAR(100) NOT NULL,
  Is_Live INT NOT NULL
);

CREATE TABLE Patch (
  Patch_Id INT AUTO_INCREMENT PRIMARY KEY,
  Patch_Name VARCHAR(200) NOT NULL,
  Patch_Date DATETIME NOT NULL,
  Patch_Remark VARCHAR(4000),
  Module_version VARCHAR(50),
  Created_By INT NOT NULL,
  Patch_Type INT,
  Assign_To INT,
  Installation_Id INT,
  Status_Id INT NOT NULL,
  ModuleIDs VARCHAR(500),
  Approval_Remark VARCHAR(4000),
  Approved_By INT,
  Test_Server INT NOT NULL DEFAULT 0,
  Test_Approved_By INT,
  Test_Approved_Date DATETIME,
  Live_Server INT NOT NULL DEFAULT 0,
  Live_Approved_By INT,
  Live_Approved_Date DATETIME,
  Is_Deleted INT NOT NULL DEFAULT 0
);

CREATE TABLE Patch_Token (
  Patch_Id INT NOT NULL,
  Token_Id INT NOT NULL,
  Created_By INT,
  Created_Date DATETIME NOT NULL,
  PRIMARY KEY (Patch_Id, Token_Id)
);
