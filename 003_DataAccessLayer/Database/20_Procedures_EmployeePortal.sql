-- Employee portal procedures (EPSevicesDL).
DELIMITER //

-- The employee's row when login name and password match, none otherwise; a match records the login.
CREATE PROCEDURE SP_EP_Login(IN Login_Name VARCHAR(50), IN Password VARCHAR(100), IN IPAddress VARCHAR(50),
  IN MachineName VARCHAR(100), IN Browser VARCHAR(100), IN OperatingSystem VARCHAR(100), IN Employee_Id INT)
BEGIN
  INSERT INTO Login_Log (Emp_Id, Login_Name, IPAddress, MachineName, Browser, OperatingSystem, Login_Time)
  SELECT e.Emp_Id, e.Login_Name, IPAddress, MachineName, Browser, OperatingSystem, NOW() FROM Employee_Master e
  WHERE e.Login_Name = Login_Name AND e.Password = Password AND e.Status = 1;
  SELECT e.Emp_Id AS Employee_Id, e.Token_Close_Right FROM Employee_Master e
  WHERE e.Login_Name = Login_Name AND e.Password = Password AND e.Status = 1;
END //

-- Ends the employee's open logins; none open means no row changed.
CREATE PROCEDURE SP_EP_LogOut(IN Login_Name VARCHAR(50), IN IPAddress VARCHAR(50), IN MachineName VARCHAR(100),
  IN Browser VARCHAR(100), IN OperatingSystem VARCHAR(100))
BEGIN
  UPDATE Login_Log l SET l.Logout_Time = NOW() WHERE l.Login_Name = Login_Name AND l.Logout_Time IS NULL;
END //

CREATE PROCEDURE SP_EP_Contact_Browse(IN Employee_Id INT)
BEGIN
  SELECT c.Customer_Id, cu.Customer_Name, c.Contact_Id, c.Name, c.Department, c.Designation, c.Email, c.Mobile,
    c.Office, c.Fax, c.Personal, c.Location, c.Remark, c.Contact_No, c.Status
  FROM Contact_Master c JOIN Customer_Master cu ON cu.Customer_Id = c.Customer_Id
  ORDER BY cu.Customer_Name, c.Name;
END //

CREATE PROCEDURE SP_EP_GetRemarks()
BEGIN
  SELECT r.Id, r.Description FROM Remark_Master r ORDER BY r.Id;
END //

-- The tickets the filters select (0, '' or null leave a filter out; Flag_DordezoPID picks the PID type),
-- one page of them, then their count.
CREATE PROCEDURE SP_EP_GetTokenDetails_List(IN Customer_Id INT, IN Module_Id INT, IN From_Date VARCHAR(50),
  IN To_Date VARCHAR(50), IN TicketNo VARCHAR(50), IN Status INT, IN Description VARCHAR(4000), IN Assigned_To INT,
  IN Flag_DordezoPID INT, IN PageIndex INT, IN PageSize INT)
BEGIN
  DECLARE v_Limit INT DEFAULT IF(PageSize > 0, PageSize, 1000000);
  DECLARE v_Offset INT DEFAULT IF(PageSize > 0, (GREATEST(PageIndex, 1) - 1) * PageSize, 0);
  CREATE OR REPLACE TEMPORARY TABLE tmp_Token AS
    SELECT w.WorkItem_Id FROM WorkItem w LEFT JOIN PID_Master p ON p.PID = w.PID
    WHERE w.Is_Deleted = 0
      AND (Customer_Id = 0 OR w.Customer_Id = Customer_Id)
      AND (Module_Id = 0 OR w.Module_Id = Module_Id)
      AND (IFNULL(From_Date, '') = '' OR w.WI_Date >= From_Date)
      AND (IFNULL(To_Date, '') = '' OR w.WI_Date < DATE_ADD(To_Date, INTERVAL 1 DAY))
      AND (IFNULL(TicketNo, '') = '' OR w.Token_No = TicketNo)
      AND (Status = 0 OR w.Status = Status)
      AND (IFNULL(Description, '') = '' OR w.WorkItem_Desc LIKE CONCAT('%', Description, '%'))
      AND (Assigned_To = 0 OR w.Assign_To = Assigned_To)
      AND (Flag_DordezoPID = 0 OR p.PIDType_Id = Flag_DordezoPID);
  SELECT w.Customer_Id, c.Customer_Name, w.Module_Id, w.WorkItem_Id, w.Token_No, m.Module_name, w.Version,
    DATE_FORMAT(w.WI_Date, '%Y-%m-%d %H:%i') AS WI_date, w.WorkItem_Desc, w.Status, s.Status AS Status_Desc,
    p.PID_Name, e.Emp_Name AS Assign_To_Name, DATE_FORMAT(w.Resolve_Date, '%Y-%m-%d %H:%i') AS Resolve_Date,
    p.PIDType_Id, w.Priority_Id, w.Is_Escalate
  FROM tmp_Token k
  JOIN WorkItem w ON w.WorkItem_Id = k.WorkItem_Id
  JOIN Customer_Master c ON c.Customer_Id = w.Customer_Id
  LEFT JOIN Module_Master m ON m.Module_Id = w.Module_Id
  LEFT JOIN Status_Master s ON s.Status_Id = w.Status
  LEFT JOIN PID_Master p ON p.PID = w.PID
  LEFT JOIN Employee_Master e ON e.Emp_Id = w.Assign_To
  ORDER BY w.WorkItem_Id DESC
  LIMIT v_Limit OFFSET v_Offset;
  SELECT COUNT(*) AS TotalRecordCount FROM tmp_Token;
END //

-- Records progress and moves the ticket to WorkItem_Status_Id (80: resolved).
CREATE PROCEDURE SP_EP_WorkItem_Progress_InsertUpdate(IN WorkItem_Id INT, IN Progress_Date VARCHAR(50),
  IN SCType_ID INT, IN Version VARCHAR(50), IN WorkItem_Status_Id INT, IN Remark VARCHAR(4000),
  IN User_Name VARCHAR(100), INOUT Progress_ID INT, INOUT Message VARCHAR(2000))
BEGIN
  INSERT INTO WorkItem_Progress (WorkItem_Id, Progress_Date, SCType_Id, Version, Status_Id, Prev_Status_Id, Remark,
    User_Name)
  SELECT w.WorkItem_Id, COALESCE(NULLIF(Progress_Date, ''), NOW()), SCType_ID, Version, WorkItem_Status_Id, w.Status,
    Remark, User_Name
  FROM WorkItem w WHERE w.WorkItem_Id = WorkItem_Id AND w.Is_Deleted = 0;
  IF ROW_COUNT() > 0 THEN
    SET Progress_ID = LAST_INSERT_ID(), Message = 'Progress saved.';
    UPDATE WorkItem w SET w.Status = WorkItem_Status_Id, w.SCType_Id = IF(SCType_ID > 0, SCType_ID, w.SCType_Id),
      w.Version = IFNULL(NULLIF(Version, ''), w.Version),
      w.Resolve_Date = IF(WorkItem_Status_Id = 80, NOW(), w.Resolve_Date)
    WHERE w.WorkItem_Id = WorkItem_Id;
  ELSE
    SET Message = 'Ticket not found.';
  END IF;
END //

-- Assigns the ticket to Assign_to; a new ticket becomes Assigned (20).
CREATE PROCEDURE SP_EP_WorkItem_Assignment_InsertUpdate(INOUT WIAssignment_Id INT, IN WorkItem_Id INT,
  IN Assign_to INT, IN Assign_In_Date VARCHAR(50), IN Assigner_Remark VARCHAR(4000), IN User_Name VARCHAR(100),
  IN Reason_Id INT)
BEGIN
  INSERT INTO WorkItem_Assignment (WorkItem_Id, Emp_Id, Assign_In_Date, Assigner_Remark, Assigned_By, Reason_Id)
  SELECT w.WorkItem_Id, Assign_to, COALESCE(NULLIF(Assign_In_Date, ''), NOW()), Assigner_Remark, User_Name, Reason_Id
  FROM WorkItem w JOIN Employee_Master e ON e.Emp_Id = Assign_to
  WHERE w.WorkItem_Id = WorkItem_Id AND w.Is_Deleted = 0;
  IF ROW_COUNT() > 0 THEN
    SET WIAssignment_Id = LAST_INSERT_ID();
    UPDATE WorkItem w SET w.Assign_To = Assign_to, w.Status = IF(w.Status = 10, 20, w.Status)
    WHERE w.WorkItem_Id = WorkItem_Id;
  END IF;
END //

-- The employee's open tickets, escalated ones among them, tickets resolved today and hours booked today.
CREATE PROCEDURE SP_EP_GetTokenSummary(IN Employee_Id INT)
BEGIN
  DECLARE Pending_Tokens, PendingEscalated, Todays_Closed_Tokens INT;
  SELECT IFNULL(SUM(w.Status < 80), 0), IFNULL(SUM(w.Status < 80 AND w.Is_Escalate = 1), 0),
    IFNULL(SUM(w.Status >= 80 AND DATE(w.Resolve_Date) = CURDATE()), 0)
  INTO Pending_Tokens, PendingEscalated, Todays_Closed_Tokens
  FROM WorkItem w WHERE w.Assign_To = Employee_Id AND w.Is_Deleted = 0;
  SELECT e.Emp_Id, Pending_Tokens, PendingEscalated, Todays_Closed_Tokens,
    CAST((SELECT IFNULL(SUM(t.Time_Spent), 0.00) FROM TimeSheet t
          WHERE t.Employee_Id = e.Emp_Id AND t.TS_Date = CURDATE()) AS CHAR) AS Todays_Efforts
  FROM Employee_Master e WHERE e.Emp_Id = Employee_Id;
END //

CREATE PROCEDURE SP_EP_GetEmployeeDetails(IN Employee_Id INT)
BEGIN
  SELECT e.Emp_Id, e.Emp_Name, e.Email_Id, e.Mobile FROM Employee_Master e WHERE e.Emp_Id = Employee_Id;
END //

-- Eleven lists: customers, the customer's PIDs, contacts and modules, statuses, employees, reporting modes,
-- priorities, service-call types, their categories, reasons.
CREATE PROCEDURE SP_EP_GetMasters_Token(IN Employee_Id INT, IN Customer_Id INT)
BEGIN
  SELECT c.Customer_Id, c.Customer_Name FROM Customer_Master c WHERE c.Status = 1 ORDER BY c.Customer_Name;
  SELECT p.Customer_Id, p.PID, p.PID_Name, DATE_FORMAT(p.Valid_From, '%Y-%m-%d') AS Valid_From,
    DATE_FORMAT(p.Valid_Till, '%Y-%m-%d') AS Valid_Till
  FROM PID_Master p WHERE p.Customer_Id = Customer_Id ORDER BY p.PID;
  CALL SP_Customer_Contacts(Customer_Id);
  CALL SP_Customer_Modules(Customer_Id);
  SELECT s.Status_Id, s.Status FROM Status_Master s ORDER BY s.Status_Id;
  SELECT e.Emp_Id, e.Emp_Name, e.Status FROM Employee_Master e ORDER BY e.Emp_Name;
  SELECT r.Mode_Id, r.Mode FROM Reporting_Mode r ORDER BY r.Mode_Id;
  SELECT p.Priority_id, p.Description FROM Priority_Master p ORDER BY p.Priority_id;
  SELECT t.SCType_Id, t.SC_Type, t.Parent_ID FROM SCType_Master t WHERE t.Parent_ID <> 0 ORDER BY t.SCType_Id;
  SELECT t.SCType_Id, t.SC_Type FROM SCType_Master t WHERE t.Parent_ID = 0 ORDER BY t.SCType_Id;
  SELECT r.Reason_Id, r.Reason_Description FROM Reason_Master r ORDER BY r.Reason_Id;
END //

CREATE PROCEDURE SP_EP_GetMasters_TokenBrowse(IN Employee_Id INT)
BEGIN
  SELECT m.Module_Id, m.Module_name FROM Module_Master m ORDER BY m.Module_Id;
  SELECT c.Customer_Id, c.Customer_Name FROM Customer_Master c WHERE c.Status = 1 ORDER BY c.Customer_Name;
  SELECT e.Emp_Id, e.Emp_Name, e.Status FROM Employee_Master e ORDER BY e.Emp_Name;
END //

DELIMITER ;
