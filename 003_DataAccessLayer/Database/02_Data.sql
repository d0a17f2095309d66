-- Lookup lists and starting data: nothing in the services writes these.

INSERT INTO Module_Master (Module_Id, Module_name) VALUES
  (1, 'Peltabex'), (2, 'PeltabexHRM'), (3, 'PeltabexCustomerPortal');

INSERT INTO Customer_Master (Customer_Id, Customer_Name, Address, GUID, Installation_ID, Accounts_Contact_Person,
  Accounts_Contact_No, Accounts_Email_Id, IT_Contact_Person, IT_Email_Id, Mobile, Version_Plan, No_Of_Lic) VALUES
  (1, 'Harbor Works', '1 Quay Road', 1001, 1, 'Asha Rao', '020-5550100', 'accounts@harbor.example',
   'Vik Nair', 'it@harbor.example', '9000000001', 'Gold', 25),
  (2, 'Mill Lane Traders', '7 Mill Lane', 1002, 2, 'Ravi Iyer', '020-5550200', 'accounts@mill.example',
   'Neha Shah', 'it@mill.example', '9000000002', 'Silver', 10);

INSERT INTO Customer_Module (Customer_Id, Module_Id) VALUES (1, 1), (1, 2), (2, 3);

INSERT INTO PID_Master (PID, Customer_Id, PID_Name, PIDType_Id, Valid_From, Valid_Till, PidStatus) VALUES
  (501, 1, 'HW-ERP', 1, '2026-01-01', '2027-12-31', 'Active'),
  (502, 2, 'ML-Portal', 2, '2026-01-01', '2027-12-31', 'Active');

INSERT INTO Contact_Master (Contact_Id, Customer_Id, Name, Department, Designation, Email, Mobile, Office, Fax,
  Personal, Location, Remark, Contact_No, Status) VALUES
  (11, 1, 'Vik Nair', 'IT', 'Manager', 'vik@harbor.example', '9000000011', '020-5550111', '', '', 'Pune', '', 1, 1),
  (21, 2, 'Neha Shah', 'IT', 'Lead', 'neha@mill.example', '9000000021', '020-5550211', '', '', 'Mumbai', '', 1, 1);

-- Passwords are starting data for the sign-in that SP_EP_Login checks.
INSERT INTO Employee_Master (Emp_Id, Emp_Name, Email_Id, Mobile, Login_Name, Password, Token_Close_Right, Status) VALUES
  (101, 'Anil Kumar', 'anil@dordezo.example', '9100000101', 'anil', 'anil@123', 1, 1),
  (102, 'Meera Joshi', 'meera@dordezo.example', '9100000102', 'meera', 'meera@123', 0, 1);

INSERT INTO Status_Master (Status_Id, Status) VALUES
  (10, 'New'), (20, 'Assigned'), (30, 'In Progress'), (80, 'Resolved'), (90, 'Closed');
INSERT INTO Priority_Master (Priority_id, Description) VALUES (1, 'High'), (2, 'Medium'), (3, 'Low');
INSERT INTO Reporting_Mode (Mode_Id, Mode) VALUES (1, 'Portal'), (2, 'Email'), (3, 'Phone');
INSERT INTO Escalation_Level (Level_id, Name) VALUES (1, 'Team Lead'), (2, 'Manager'), (3, 'Director');
INSERT INTO Reason_Master (Reason_Id, Reason_Description) VALUES (1, 'New assignment'), (2, 'Reassigned');
INSERT INTO Remark_Master (Id, Description) VALUES (1, 'Working on it'), (2, 'Waiting for customer');
INSERT INTO SCType_Master (SCType_Id, SC_Type, Parent_ID) VALUES
  (1, 'TG', 0), (2, 'Bug', 0), (3, 'CR', 0), (4, 'Upgrade', 0), (5, 'Others', 0),
  (11, 'Guidance', 1), (21, 'Error', 2), (31, 'Change', 3), (41, 'Version upgrade', 4), (51, 'General', 5);

INSERT INTO Patch_Status (Status_Id, Status_Name) VALUES
  (1, 'Created'), (2, 'Submitted'), (3, 'Rejected'), (4, 'Approved'), (5, 'Released to Deployment'),
  (6, 'Released'), (7, 'Cancelled');
INSERT INTO Patch_Type (PatchType_Id, Patch_Type) VALUES (1, 'Hotfix'), (2, 'Release');
INSERT INTO Installation (Installation_Id, Customer_Id, Installation_Name, Is_Live) VALUES
  (1, 1, 'Harbor Works Test', 0), (2, 1, 'Harbor Works Live', 1), (3, 2, 'Mill Lane Live', 1);
