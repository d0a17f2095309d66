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
