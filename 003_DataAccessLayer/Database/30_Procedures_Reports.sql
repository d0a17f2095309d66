-- Reports, timesheets, OTP and feedback (TicketDL).
DELIMITER //

-- The work-item report over the tickets created up to ToDate that the filters select (0, '' or null
-- leave a filter out; StatusType 1 pending, 2 resolved, 3 closed; Flag_DordezoPID picks the PID type).
-- Type fills one group per row: 1 counts and 2 ageing per module, 3 categories per module, 4 efforts per
-- employee. Sort_By 'Name' orders the rows by name, anything else by id. Then the count of the rows.
CREATE PROCEDURE SP_WorkItems_Report(IN FromDate VARCHAR(50), IN ToDate VARCHAR(50), IN Customer_Id INT,
  IN Emp_Id INT, IN Module_Id VARCHAR(50), IN SCType_Id VARCHAR(50), IN StatusType INT, IN Type INT,
  IN Sort_By VARCHAR(50), IN Flag_DordezoPID INT)
BEGIN
  DECLARE v_From DATE DEFAULT DATE(FromDate);
  DECLARE v_To DATE DEFAULT DATE_ADD(DATE(ToDate), INTERVAL 1 DAY);
  DECLARE v_Days INT DEFAULT GREATEST(DATEDIFF(v_To, v_From), 1);
  CREATE OR REPLACE TEMPORARY TABLE tmp_Ticket AS
    SELECT w.*, IFNULL(sc.Parent_ID, 0) AS Category_Id FROM WorkItem w
    LEFT JOIN SCType_Master sc ON sc.SCType_Id = w.SCType_Id LEFT JOIN PID_Master p ON p.PID = w.PID
    WHERE w.Is_Deleted = 0 AND w.WI_Date < v_To
      AND (Customer_Id = 0 OR w.Customer_Id = Customer_Id)
      AND (Emp_Id = 0 OR w.Assign_To = Emp_Id)
      AND (IFNULL(Module_Id, '') IN ('', '0') OR w.Module_Id = Module_Id)
      AND (IFNULL(SCType_Id, '') IN ('', '0') OR w.SCType_Id = SCType_Id OR sc.Parent_ID = SCType_Id)
      AND (IFNULL(StatusType, 0) = 0 OR (StatusType = 1 AND w.Status < 80) OR (StatusType = 2 AND w.Status = 80)
        OR (StatusType = 3 AND w.Status = 90))
      AND (IFNULL(Flag_DordezoPID, 0) = 0 OR p.PIDType_Id = Flag_DordezoPID);
  CREATE OR REPLACE TEMPORARY TABLE tmp_Report (Id INT, Remark VARCHAR(100), Opening INT, New INT, Completed INT,
    Closed INT, Pending INT, Average_New INT, Average_Closed INT, Age01 INT, Age02 INT, Age03 INT, Age04 INT,
    RefId INT, RefRemark VARCHAR(100), TG INT, Bug INT, CR INT, Upgrade INT, Others INT, Signed_Off INT, Emp_Id INT,
    Emp_Name VARCHAR(100), Pending_Tokens INT, Total_Efforts DECIMAL(12,2), Not_Due_Efforts DECIMAL(12,2),
    Over_Due_Efforts DECIMAL(12,2), Total_Tokens INT, Not_Due_Tokens INT, Over_Due_Tokens INT,
    Timesheet_Current DECIMAL(12,2), Timesheet_Avg30Days DECIMAL(12,2), ExcessTime_Last100Tokens DECIMAL(12,2));
  IF Type = 1 THEN
    INSERT INTO tmp_Report (Id, Remark, Opening, New, Completed, Closed, Pending, Average_New, Average_Closed)
    SELECT m.Module_Id, m.Module_name,
      SUM(t.WI_Date < v_From AND (t.Closed_Date IS NULL OR t.Closed_Date >= v_From)),
      SUM(t.WI_Date >= v_From), SUM(t.Resolve_Date >= v_From AND t.Resolve_Date < v_To),
      SUM(t.Closed_Date >= v_From AND t.Closed_Date < v_To), SUM(t.Closed_Date IS NULL OR t.Closed_Date >= v_To),
      SUM(t.WI_Date >= v_From) DIV v_Days, SUM(t.Closed_Date >= v_From AND t.Closed_Date < v_To) DIV v_Days
    FROM tmp_Ticket t JOIN Module_Master m ON m.Module_Id = t.Module_Id GROUP BY m.Module_Id, m.Module_name;
  ELSEIF Type = 2 THEN
    INSERT INTO tmp_Report (Id, Remark, Age01, Age02, Age03, Age04)
    SELECT m.Module_Id, m.Module_name, SUM(DATEDIFF(v_To, t.WI_Date) <= 7),
      SUM(DATEDIFF(v_To, t.WI_Date) BETWEEN 8 AND 15), SUM(DATEDIFF(v_To, t.WI_Date) BETWEEN 16 AND 30),
      SUM(DATEDIFF(v_To, t.WI_Date) > 30)
    FROM tmp_Ticket t JOIN Module_Master m ON m.Module_Id = t.Module_Id
    WHERE t.Status < 90 GROUP BY m.Module_Id, m.Module_name;
  ELSEIF Type = 3 THEN
    INSERT INTO tmp_Report (RefId, RefRemark, TG, Bug, CR, Upgrade, Others, Signed_Off)
    SELECT m.Module_Id, m.Module_name, SUM(t.Category_Id = 1), SUM(t.Category_Id = 2), SUM(t.Category_Id = 3),
      SUM(t.Category_Id = 4), SUM(t.Category_Id NOT IN (1, 2, 3, 4)),
      SUM(EXISTS (SELECT 1 FROM WorkItem_Progress p WHERE p.WorkItem_Id = t.WorkItem_Id AND p.Is_SignOff = 1))
    FROM tmp_Ticket t JOIN Module_Master m ON m.Module_Id = t.Module_Id
    WHERE t.WI_Date >= v_From GROUP BY m.Module_Id, m.Module_name;
  ELSEIF Type = 4 THEN
    -- Time booked beyond the efforts assigned, over each employee's last 100 tickets.
    CREATE OR REPLACE TEMPORARY TABLE tmp_Excess AS
      SELECT w.Assign_To, IFNULL(w.Efforts_Assigned, 0) AS Efforts,
        (SELECT IFNULL(SUM(ts.Time_Spent), 0) FROM TimeSheet ts WHERE ts.WorkItem_Id = w.WorkItem_Id) AS Spent,
        ROW_NUMBER() OVER (PARTITION BY w.Assign_To ORDER BY w.WorkItem_Id DESC) AS Token_Rank
      FROM WorkItem w WHERE w.Is_Deleted = 0 AND w.Assign_To IS NOT NULL;
    INSERT INTO tmp_Report (Emp_Id, Emp_Name, Pending_Tokens, Total_Efforts, Not_Due_Efforts, Over_Due_Efforts,
      Total_Tokens, Not_Due_Tokens, Over_Due_Tokens, Timesheet_Current, Timesheet_Avg30Days, ExcessTime_Last100Tokens)
    SELECT e.Emp_Id, e.Emp_Name, SUM(t.Status < 80),
      IFNULL(SUM(IF(t.Status < 80, t.Efforts_Assigned, 0)), 0),
      IFNULL(SUM(IF(t.Status < 80 AND IFNULL(t.Target_Date, v_To) >= CURDATE(), t.Efforts_Assigned, 0)), 0),
      IFNULL(SUM(IF(t.Status < 80 AND t.Target_Date < CURDATE(), t.Efforts_Assigned, 0)), 0),
      COUNT(*), SUM(t.Status < 80 AND IFNULL(t.Target_Date, v_To) >= CURDATE()),
      SUM(t.Status < 80 AND t.Target_Date < CURDATE()),
      (SELECT IFNULL(SUM(ts.Time_Spent), 0) FROM TimeSheet ts
       WHERE ts.Employee_Id = e.Emp_Id AND ts.TS_Date >= v_From AND ts.TS_Date < v_To),
      (SELECT IFNULL(SUM(ts.Time_Spent), 0) / 30 FROM TimeSheet ts
       WHERE ts.Employee_Id = e.Emp_Id AND ts.TS_Date > DATE_SUB(CURDATE(), INTERVAL 30 DAY)),
      (SELECT IFNULL(SUM(GREATEST(x.Spent - x.Efforts, 0)), 0) FROM tmp_Excess x
       WHERE x.Assign_To = e.Emp_Id AND x.Token_Rank <= 100)
    FROM tmp_Ticket t JOIN Employee_Master e ON e.Emp_Id = t.Assign_To GROUP BY e.Emp_Id, e.Emp_Name;
  END IF;
  SELECT * FROM tmp_Report r
  ORDER BY IF(Sort_By = 'Name', COALESCE(r.Remark, r.RefRemark, r.Emp_Name), NULL), COALESCE(r.Id, r.RefId, r.Emp_Id);
  SELECT COUNT(*) AS TotalRecordCount FROM tmp_Report;
END //

CREATE PROCEDURE SP_WEB_WorkItems_SummaryReport(IN FromDate VARCHAR(50), IN ToDate VARCHAR(50), IN Customer_Id INT,
  IN Emp_Id INT, IN UserName VARCHAR(100), IN HostName VARCHAR(100), IN ReportName VARCHAR(100), IN Type INT,
  IN Sort_By VARCHAR(50), IN Flag_DordezoPID INT)
BEGIN
  CALL SP_WorkItems_Report(FromDate, ToDate, Customer_Id, Emp_Id, '', '', 0, Type, Sort_By, Flag_DordezoPID);
END //

CREATE PROCEDURE SP_WEB_WorkItems_SummaryReport_DrillDown(IN FromDate VARCHAR(50), IN ToDate VARCHAR(50),
  IN Customer_Id INT, IN Emp_Id INT, IN Module_Id VARCHAR(50), IN SCType_Id VARCHAR(50), IN UserName VARCHAR(100),
  IN HostName VARCHAR(100), IN ReportName VARCHAR(100), IN StatusType INT, IN Type INT)
BEGIN
  CALL SP_WorkItems_Report(FromDate, ToDate, Customer_Id, Emp_Id, Module_Id, SCType_Id, StatusType, Type, '', 0);
END //

-- Tickets created in the range, counted per module (L1), category (L2) and service-call type (L3); then
-- the count of the rows.
CREATE PROCEDURE SP_WEB_WorkItems_Levelwise_summary(IN FromDate VARCHAR(50), IN ToDate VARCHAR(50))
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmp_Level (Token_Count INT, L1 VARCHAR(100), L2 VARCHAR(100), L3 VARCHAR(100));
  INSERT INTO tmp_Level
  SELECT COUNT(*), m.Module_name, IFNULL(cat.SC_Type, ''), IFNULL(sc.SC_Type, '')
  FROM WorkItem w JOIN Module_Master m ON m.Module_Id = w.Module_Id
  LEFT JOIN SCType_Master sc ON sc.SCType_Id = w.SCType_Id
  LEFT JOIN SCType_Master cat ON cat.SCType_Id = sc.Parent_ID
  WHERE w.Is_Deleted = 0 AND w.WI_Date >= DATE(FromDate) AND w.WI_Date < DATE_ADD(DATE(ToDate), INTERVAL 1 DAY)
  GROUP BY m.Module_name, cat.SC_Type, sc.SC_Type;
  SELECT * FROM tmp_Level ORDER BY L1, L2, L3;
  SELECT COUNT(*) AS TotalRecordCount FROM tmp_Level;
END //

-- The employee's assigned open work items (0 leaves the customer or module filter out) with the time
-- booked on Date and in all.
CREATE PROCEDURE SP_EP_GetTimesheet(IN Employee_Id INT, IN `Date` VARCHAR(50), IN Customer_ID INT,
  IN Module_ID INT, IN IS_GENERAL VARCHAR(10))
BEGIN
  SELECT IS_GENERAL AS IS_GENERAL, c.GUID, c.Customer_Id, c.Customer_Name, p.PID, p.PID_Name,
    DATE_FORMAT(p.Valid_From, '%Y-%m-%d') AS Valid_From, DATE_FORMAT(p.Valid_Till, '%Y-%m-%d') AS Valid_Till,
    w.WorkItem_Id, DATE_FORMAT(w.WI_Date, '%Y-%m-%d') AS WI_Date, w.WorkItem_Desc, w.Efforts_Assigned AS Days_Assigned,
    DATE_FORMAT(w.Target_Date, '%Y-%m-%d') AS CommittedDelivery_Date, w.Status, w.Module_Id, m.Module_name,
    t.TS_ID, t.Time_Spent, t.Remark AS TimeRemark,
    (SELECT IFNULL(SUM(a.Time_Spent), 0.00) FROM TimeSheet a
     WHERE a.WorkItem_Id = w.WorkItem_Id AND a.Employee_Id = Employee_Id) AS TotTimeSpent,
    w.Token_No, DATE_FORMAT(w.Resolve_Date, '%Y-%m-%d') AS ActualDeliveryDate
  FROM WorkItem w
  JOIN Customer_Master c ON c.Customer_Id = w.Customer_Id
  LEFT JOIN PID_Master p ON p.PID = w.PID
  LEFT JOIN Module_Master m ON m.Module_Id = w.Module_Id
  LEFT JOIN TimeSheet t ON t.WorkItem_Id = w.WorkItem_Id AND t.Employee_Id = Employee_Id AND t.TS_Date = DATE(`Date`)
  WHERE w.Assign_To = Employee_Id AND w.Is_Deleted = 0 AND (w.Status < 90 OR t.TS_ID IS NOT NULL)
    AND (Customer_ID = 0 OR w.Customer_Id = Customer_ID) AND (Module_ID = 0 OR w.Module_Id = Module_ID)
  ORDER BY w.WorkItem_Id;
END //

-- Books the rows of the timesheet XML: TS_ID 0 adds a row, another TS_ID updates it.
CREATE PROCEDURE SP_EP_TimeSheet_Save(IN TimeSheet LONGTEXT)
BEGIN
  DECLARE i INT DEFAULT 1;
  DECLARE n INT DEFAULT ExtractValue(TimeSheet, 'count(/DocumentElement/TimeSheet)');
  DECLARE v_Id INT;
  WHILE i <= n DO
    SET v_Id = ExtractValue(TimeSheet, '/DocumentElement/TimeSheet[$i]/TS_ID');
    IF v_Id = 0 THEN
      INSERT INTO TimeSheet (Employee_Id, WorkItem_Id, TS_Date, Time_Spent, Remark)
      VALUES (ExtractValue(TimeSheet, '/DocumentElement/TimeSheet[$i]/Employee_Id'),
        ExtractValue(TimeSheet, '/DocumentElement/TimeSheet[$i]/WorkItem_Id'),
        DATE(ExtractValue(TimeSheet, '/DocumentElement/TimeSheet[$i]/TS_Date')),
        ExtractValue(TimeSheet, '/DocumentElement/TimeSheet[$i]/Time_Spent'),
        ExtractValue(TimeSheet, '/DocumentElement/TimeSheet[$i]/Remark'));
    ELSE
      UPDATE TimeSheet t SET t.Time_Spent = ExtractValue(TimeSheet, '/DocumentElement/TimeSheet[$i]/Time_Spent'),
        t.Remark = ExtractValue(TimeSheet, '/DocumentElement/TimeSheet[$i]/Remark')
      WHERE t.TS_ID = v_Id;
    END IF;
    SET i = i + 1;
  END WHILE;
END //

-- A fresh email and mobile code for the customer whose GUID is given.
CREATE PROCEDURE SP_SendOTP(IN Customer_Id INT, IN GUID VARCHAR(50))
BEGIN
  REPLACE INTO Customer_OTP (Customer_Id, Email_OTP, Mobile_OTP, Created_Date)
  SELECT c.Customer_Id, LPAD(FLOOR(RAND() * 1000000), 6, '0'), LPAD(FLOOR(RAND() * 1000000), 6, '0'), NOW()
  FROM Customer_Master c WHERE c.Customer_Id = Customer_Id AND c.GUID = GUID;
END //

-- Message is empty when both codes match (the codes are then used up), else it says which is wrong.
CREATE PROCEDURE SP_VerifyOTP(IN Customer_Id INT, IN Email_OTP VARCHAR(10), IN Mobile_OTP VARCHAR(10),
  INOUT Message VARCHAR(2000))
BEGIN
  DECLARE v_Email, v_Mobile INT;
  SELECT o.Email_OTP = Email_OTP, o.Mobile_OTP = Mobile_OTP INTO v_Email, v_Mobile
  FROM Customer_OTP o WHERE o.Customer_Id = Customer_Id;
  SET Message = CASE
    WHEN v_Email IS NULL THEN 'No OTP was sent.'
    WHEN v_Email AND v_Mobile THEN ''
    WHEN v_Email THEN 'Invalid Mobile OTP.'
    WHEN v_Mobile THEN 'Invalid Email OTP.'
    ELSE 'Invalid Email and Mobile OTP.' END;
  IF Message = '' THEN DELETE FROM Customer_OTP WHERE Customer_OTP.Customer_Id = Customer_Id; END IF;
END //

-- Feedback_Id 0 adds feedback on an existing ticket and sends its id back; otherwise updates it.
CREATE PROCEDURE SP_WorkItem_Feedback_InsertUpdate(INOUT Feedback_Id INT, IN WorkItem_Id INT, IN Rating INT,
  IN Comment VARCHAR(4000), IN UserName VARCHAR(100))
BEGIN
  IF Feedback_Id = 0 THEN
    INSERT INTO WorkItem_Feedback (WorkItem_Id, Feedback_Date, Rating, Comment, UserName)
    SELECT w.WorkItem_Id, NOW(), Rating, Comment, UserName FROM WorkItem w
    WHERE w.WorkItem_Id = WorkItem_Id AND w.Is_Deleted = 0;
    IF ROW_COUNT() > 0 THEN SET Feedback_Id = LAST_INSERT_ID(); END IF;
  ELSE
    UPDATE WorkItem_Feedback f SET f.Rating = Rating, f.Comment = Comment, f.UserName = UserName
    WHERE f.Feedback_Id = Feedback_Id;
  END IF;
END //

DELIMITER ;
