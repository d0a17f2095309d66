-- Customer portal procedures (TicketDL) and the alerts every service sends.
DELIMITER //

CREATE PROCEDURE SP_CP_GetModules(IN GUID INT)
BEGIN
  SELECT m.Module_Id, m.Module_name
  FROM Customer_Master c
  JOIN Customer_Module cm ON cm.Customer_Id = c.Customer_Id
  JOIN Module_Master m ON m.Module_Id = cm.Module_Id
  WHERE c.GUID = GUID
  ORDER BY m.Module_Id;
END //

CREATE PROCEDURE SP_CP_GetCustomerDetails(IN GUID INT)
BEGIN
  SELECT c.Customer_Id, c.Customer_Name, c.Address, c.GUID, c.Installation_ID, c.Accounts_Contact_Person,
    c.Accounts_Contact_No, c.Accounts_Email_Id, c.IT_Contact_Person, c.IT_Email_Id, c.Version_Plan, c.No_Of_Lic,
    p.PID AS pid, DATE_FORMAT(p.Valid_From, '%Y-%m-%d') AS Valid_From, DATE_FORMAT(p.Valid_Till, '%Y-%m-%d') AS Valid_Till,
    p.PidStatus
  FROM Customer_Master c
  LEFT JOIN PID_Master p ON p.Customer_Id = c.Customer_Id
  WHERE c.GUID = GUID;
END //

-- WorkItem_Id 0 adds a ticket with the next token number and sends both back; otherwise updates the
-- customer's ticket unless deleted (no row: nothing sent back).
CREATE PROCEDURE SP_CP_Token_InsertUpdate(IN Customer_Id INT, INOUT WorkItem_Id INT, INOUT Token_No INT,
  IN `Date` VARCHAR(50), IN Module_Id INT, IN Version VARCHAR(50), IN Description VARCHAR(4000), IN Contact_Id INT,
  IN User_Name VARCHAR(100), IN Reported_By VARCHAR(100), IN PID INT, IN Employee_Id INT, IN How_Reported INT,
  IN Priority_Id INT, IN SCType_Id INT, IN Efforts_Assigned DECIMAL(10,2), IN Target_Date VARCHAR(50))
BEGIN
  IF WorkItem_Id = 0 THEN
    SELECT IFNULL(MAX(w.Token_No), 1000) + 1 INTO Token_No FROM WorkItem w;
    INSERT INTO WorkItem (Token_No, Customer_Id, WI_Date, Module_Id, Version, WorkItem_Desc, Contact_Id, User_Name,
      Reported_By, PID, Employee_Id, How_Reported, Priority_Id, SCType_Id, Efforts_Assigned, Target_Date, Status)
    VALUES (Token_No, Customer_Id, COALESCE(NULLIF(`Date`, ''), NOW()), Module_Id, Version, Description, Contact_Id,
      User_Name, Reported_By, PID, Employee_Id, How_Reported, Priority_Id, SCType_Id, Efforts_Assigned,
      NULLIF(Target_Date, ''), 10);
    SET WorkItem_Id = LAST_INSERT_ID();
  ELSE
    UPDATE WorkItem w SET w.Module_Id = Module_Id, w.Version = Version, w.WorkItem_Desc = Description,
      w.Contact_Id = Contact_Id, w.Reported_By = Reported_By, w.PID = PID, w.How_Reported = How_Reported,
      w.Priority_Id = Priority_Id, w.SCType_Id = SCType_Id, w.Efforts_Assigned = Efforts_Assigned,
      w.Target_Date = NULLIF(Target_Date, '')
    WHERE w.WorkItem_Id = WorkItem_Id AND w.Customer_Id = Customer_Id AND w.Is_Deleted = 0;
    SELECT w.Token_No INTO Token_No FROM WorkItem w
    WHERE w.WorkItem_Id = WorkItem_Id AND w.Customer_Id = Customer_Id AND w.Is_Deleted = 0;
  END IF;
END //

-- The tickets the filters select (0, '' or null leave a filter out), one page of them, then their count.
CREATE PROCEDURE SP_CP_GetTokenDetails_List(IN GUID INT, IN Module_Id INT, IN From_Date VARCHAR(50),
  IN To_Date VARCHAR(50), IN WorkItem_Id INT, IN Status INT, IN Description VARCHAR(4000), IN PageIndex INT,
  IN PageSize INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmp_Token AS
    SELECT w.WorkItem_Id FROM WorkItem w JOIN Customer_Master c ON c.Customer_Id = w.Customer_Id
    WHERE c.GUID = GUID AND w.Is_Deleted = 0
      AND (Module_Id = 0 OR w.Module_Id = Module_Id)
      AND (IFNULL(From_Date, '') = '' OR w.WI_Date >= From_Date)
      AND (IFNULL(To_Date, '') = '' OR w.WI_Date < DATE_ADD(To_Date, INTERVAL 1 DAY))
      AND (WorkItem_Id = 0 OR w.WorkItem_Id = WorkItem_Id)
      AND (Status = 0 OR w.Status = Status)
      AND (IFNULL(Description, '') = '' OR w.WorkItem_Desc LIKE CONCAT('%', Description, '%'));
  CALL SP_Token_Rows(PageIndex, PageSize);
  SELECT COUNT(*) AS TotalRecordCount FROM tmp_Token;
END //

-- The ticket rows (TicketDetails) of tmp_Token, newest first, one page (PageSize 0: all).
CREATE PROCEDURE SP_Token_Rows(IN PageIndex INT, IN PageSize INT)
BEGIN
  DECLARE v_Limit INT DEFAULT IF(PageSize > 0, PageSize, 1000000);
  DECLARE v_Offset INT DEFAULT IF(PageSize > 0, (GREATEST(PageIndex, 1) - 1) * PageSize, 0);
  SELECT w.Customer_Id, w.WorkItem_Id, w.Token_No, DATE_FORMAT(w.WI_Date, '%Y-%m-%d %H:%i') AS WI_date, w.Module_Id,
    w.Version, w.WorkItem_Desc, w.Contact_Id, w.User_Name, w.Reported_By, w.PID, w.Employee_Id, w.How_Reported,
    w.Priority_Id, w.SCType_Id, sc.Parent_ID AS SCType_Parent_Id, s.Status AS Status_Desc, e.Emp_Name AS Assign_To_Name,
    m.Module_name, w.Status, c.GUID AS Guid, c.Customer_Name, w.Efforts_Assigned,
    DATE_FORMAT(w.Target_Date, '%Y-%m-%d') AS Target_Date,
    (SELECT IFNULL(SUM(t.Time_Spent), 0.00) FROM TimeSheet t WHERE t.WorkItem_Id = w.WorkItem_Id) AS Time_Spent
  FROM tmp_Token k
  JOIN WorkItem w ON w.WorkItem_Id = k.WorkItem_Id
  JOIN Customer_Master c ON c.Customer_Id = w.Customer_Id
  LEFT JOIN Module_Master m ON m.Module_Id = w.Module_Id
  LEFT JOIN Status_Master s ON s.Status_Id = w.Status
  LEFT JOIN SCType_Master sc ON sc.SCType_Id = w.SCType_Id
  LEFT JOIN Employee_Master e ON e.Emp_Id = w.Assign_To
  ORDER BY w.WorkItem_Id DESC
  LIMIT v_Limit OFFSET v_Offset;
END //

-- Eight result sets: ticket, comments, sign-offs, escalation levels, escalations, documents, progress,
-- assignments. Customer_Id 0 lets the employee portal read any customer's ticket.
CREATE PROCEDURE SP_CP_GetTokenDetails_Single(IN WorkItem_Id INT, IN Customer_Id INT, IN UserName VARCHAR(100),
  IN Mode INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmp_Token AS
    SELECT w.WorkItem_Id FROM WorkItem w
    WHERE w.WorkItem_Id = WorkItem_Id AND (Customer_Id = 0 OR w.Customer_Id = Customer_Id) AND w.Is_Deleted = 0;
  CALL SP_Token_Rows(1, 0);
  SELECT cm.SrNo, cm.WorkItem_Id AS WI_Id, DATE_FORMAT(cm.Comment_Date, '%Y-%m-%d %H:%i') AS CommentDate,
    cm.Comments, cm.Comment_By
  FROM WorkItem_Comment cm JOIN tmp_Token k ON k.WorkItem_Id = cm.WorkItem_Id ORDER BY cm.SrNo;
  SELECT s.Status, p.Remark, p.User_Name, p.Prev_Status_Id AS Due_Status_id, d.Status AS Due_status_Desc,
    DATE_FORMAT(p.Progress_Date, '%Y-%m-%d %H:%i') AS ProgressDate,
    IF(p.Status_Id = 90, NULL, p.Status_Id) AS Rej_Status_Id
  FROM WorkItem_Progress p JOIN tmp_Token k ON k.WorkItem_Id = p.WorkItem_Id
  LEFT JOIN Status_Master s ON s.Status_Id = p.Status_Id
  LEFT JOIN Status_Master d ON d.Status_Id = p.Prev_Status_Id
  WHERE p.Is_SignOff = 1 ORDER BY p.Progress_Id;
  SELECT l.Level_id, l.Name FROM Escalation_Level l ORDER BY l.Level_id;
  SELECT es.Level_Id AS Level_id, es.SrNo, DATE_FORMAT(es.Level_Date, '%Y-%m-%d %H:%i') AS LevelDate, es.Comments,
    es.Comment_By
  FROM WorkItem_Escalation es JOIN tmp_Token k ON k.WorkItem_Id = es.WorkItem_Id ORDER BY es.SrNo;
  CALL SP_CP_GetDocuments_WorkItem((SELECT k.WorkItem_Id FROM tmp_Token k), 1);
  SELECT p.WorkItem_Id, DATE_FORMAT(p.Progress_Date, '%Y-%m-%d %H:%i') AS ProgressDate, p.Remark, p.User_Name,
    s.Status
  FROM WorkItem_Progress p JOIN tmp_Token k ON k.WorkItem_Id = p.WorkItem_Id
  LEFT JOIN Status_Master s ON s.Status_Id = p.Status_Id
  WHERE p.Is_SignOff = 0 ORDER BY p.Progress_Id;
  SELECT a.WorkItem_Id, a.WIAssignment_Id, DATE_FORMAT(a.Assign_In_Date, '%Y-%m-%d') AS Assign_In_Date,
    a.Assigner_Remark, a.Assigned_By, a.Emp_Id, e.Emp_Name,
    (SELECT IFNULL(SUM(t.Time_Spent), 0.00) FROM TimeSheet t
     WHERE t.WorkItem_Id = a.WorkItem_Id AND t.Employee_Id = a.Emp_Id) AS Time_Spent,
    a.Reason_Id, r.Reason_Description
  FROM WorkItem_Assignment a JOIN tmp_Token k ON k.WorkItem_Id = a.WorkItem_Id
  LEFT JOIN Employee_Master e ON e.Emp_Id = a.Emp_Id
  LEFT JOIN Reason_Master r ON r.Reason_Id = a.Reason_Id
  ORDER BY a.WIAssignment_Id;
END //

CREATE PROCEDURE SP_CP_Token_Comment(IN WorkItem_Id INT, IN Customer_Id INT, IN UserName VARCHAR(100),
  IN Remark VARCHAR(4000), INOUT Comment_Id INT, INOUT EmailID VARCHAR(2000))
BEGIN
  INSERT INTO WorkItem_Comment (WorkItem_Id, Comment_Date, Comments, Comment_By)
  SELECT w.WorkItem_Id, NOW(), Remark, UserName FROM WorkItem w
  WHERE w.WorkItem_Id = WorkItem_Id AND w.Customer_Id = Customer_Id AND w.Is_Deleted = 0;
  IF ROW_COUNT() > 0 THEN SET Comment_Id = LAST_INSERT_ID(); END IF;
END //

CREATE PROCEDURE SP_CP_Token_Escalate(IN WorkItem_Id INT, IN Customer_Id INT, IN UserName VARCHAR(100),
  IN Remark VARCHAR(4000), IN Level_Id INT, INOUT SRNO INT)
BEGIN
  INSERT INTO WorkItem_Escalation (WorkItem_Id, Level_Id, Level_Date, Comments, Comment_By)
  SELECT w.WorkItem_Id, Level_Id, NOW(), Remark, UserName FROM WorkItem w
  WHERE w.WorkItem_Id = WorkItem_Id AND w.Customer_Id = Customer_Id AND w.Is_Deleted = 0;
  IF ROW_COUNT() > 0 THEN
    SET SRNO = LAST_INSERT_ID();
    UPDATE WorkItem w SET w.Is_Escalate = 1 WHERE w.WorkItem_Id = WorkItem_Id;
  END IF;
END //

-- The customer signs off a resolved ticket: New_Status_Id 90 accepts (closes) it, another status rejects it.
CREATE PROCEDURE SP_CP_Token_SignOff(IN WorkItem_Id INT, IN Customer_Id INT, IN UserName VARCHAR(100),
  IN Remark VARCHAR(4000), IN New_Status_Id INT, INOUT Email_Id VARCHAR(2000), INOUT Prpgress_Id INT)
BEGIN
  INSERT INTO WorkItem_Progress (WorkItem_Id, Progress_Date, Status_Id, Prev_Status_Id, Remark, User_Name, Is_SignOff)
  SELECT w.WorkItem_Id, NOW(), New_Status_Id, w.Status, Remark, UserName, 1 FROM WorkItem w
  WHERE w.WorkItem_Id = WorkItem_Id AND w.Customer_Id = Customer_Id AND w.Is_Deleted = 0;
  IF ROW_COUNT() > 0 THEN
    SET Prpgress_Id = LAST_INSERT_ID();
    UPDATE WorkItem w SET w.Status = New_Status_Id, w.Closed_Date = IF(New_Status_Id = 90, NOW(), NULL)
    WHERE w.WorkItem_Id = WorkItem_Id;
  END IF;
END //

CREATE PROCEDURE SP_CP_Token_Delete(IN WorkItem_Id INT, IN Customer_Id INT, IN UserName VARCHAR(100),
  IN Remark VARCHAR(4000), INOUT Email_Id VARCHAR(2000))
BEGIN
  UPDATE WorkItem w SET w.Is_Deleted = 1
  WHERE w.WorkItem_Id = WorkItem_Id AND w.Customer_Id = Customer_Id AND w.Is_Deleted = 0;
END //

CREATE PROCEDURE SP_CP_Token_Close(IN WorkItem_Id INT, IN Customer_Id INT, IN UserName VARCHAR(100),
  IN Remark VARCHAR(4000), INOUT Email_Id VARCHAR(2000))
BEGIN
  CALL SP_Token_SetStatus(WorkItem_Id, Customer_Id, UserName, Remark, 90);
END //

CREATE PROCEDURE SP_CP_Token_ReOpen(IN WorkItem_Id INT, IN Customer_Id INT, IN UserName VARCHAR(100),
  IN Remark VARCHAR(4000), INOUT Email_Id VARCHAR(2000))
BEGIN
  CALL SP_Token_SetStatus(WorkItem_Id, Customer_Id, UserName, Remark, 10);
END //

-- Closes (90) or reopens (10) a ticket of the customer that isn't deleted, with a progress row.
CREATE PROCEDURE SP_Token_SetStatus(IN WorkItem_Id INT, IN Customer_Id INT, IN UserName VARCHAR(100),
  IN Remark VARCHAR(4000), IN New_Status INT)
BEGIN
  INSERT INTO WorkItem_Progress (WorkItem_Id, Progress_Date, Status_Id, Prev_Status_Id, Remark, User_Name)
  SELECT w.WorkItem_Id, NOW(), New_Status, w.Status, Remark, UserName FROM WorkItem w
  WHERE w.WorkItem_Id = WorkItem_Id AND w.Customer_Id = Customer_Id AND w.Is_Deleted = 0;
  UPDATE WorkItem w SET w.Status = New_Status, w.Closed_Date = IF(New_Status = 90, NOW(), NULL)
  WHERE w.WorkItem_Id = WorkItem_Id AND w.Customer_Id = Customer_Id AND w.Is_Deleted = 0;
END //

-- Counts of the customer's tickets that aren't deleted.
CREATE PROCEDURE SP_CP_GetTokenSummary(IN Customer_Id INT, IN UserName VARCHAR(100))
BEGIN
  DECLARE Total_Tokens, Pending_Tokens, PendingForSignOff, PendingEscalated, Closed_Tokens INT;
  SELECT COUNT(*), SUM(w.Status < 80), SUM(w.Status = 80), SUM(w.Status < 80 AND w.Is_Escalate = 1),
    SUM(w.Status = 90)
  INTO Total_Tokens, Pending_Tokens, PendingForSignOff, PendingEscalated, Closed_Tokens
  FROM WorkItem w WHERE w.Customer_Id = Customer_Id AND w.Is_Deleted = 0;
  SELECT Total_Tokens, IFNULL(Pending_Tokens, 0) AS Pending_Tokens, IFNULL(PendingForSignOff, 0) AS PendingForSignOff,
    IFNULL(PendingEscalated, 0) AS PendingEscalated, IFNULL(Closed_Tokens, 0) AS Closed_Tokens;
END //

CREATE PROCEDURE SP_CP_GetMasters_Token(IN WorkItem_Id INT, IN Customer_Id INT)
BEGIN
  CALL SP_Customer_Modules(Customer_Id);
  CALL SP_Customer_Contacts(Customer_Id);
END //

-- The modules (ModuleDataList) of a customer.
CREATE PROCEDURE SP_Customer_Modules(IN Customer_Id INT)
BEGIN
  SELECT m.Module_Id, m.Module_name FROM Module_Master m
  JOIN Customer_Module cm ON cm.Module_Id = m.Module_Id WHERE cm.Customer_Id = Customer_Id ORDER BY m.Module_Id;
END //

-- The active contacts (ContactList) of a customer.
CREATE PROCEDURE SP_Customer_Contacts(IN Customer_Id INT)
BEGIN
  SELECT c.Customer_Id, c.Contact_Id, c.Name, c.Mobile, c.Email FROM Contact_Master c
  WHERE c.Customer_Id = Customer_Id AND c.Status = 1 ORDER BY c.Contact_Id;
END //

-- Records an alert and returns it: the recipients come from the ticket (its contact, else the
-- customer's IT mail, copied to the assignee) or, for patch alerts 10 to 13, from the patch (its
-- assignee, copied to its creator). The row always comes back, with empty recipients when the
-- ticket or patch isn't found.
CREATE PROCEDURE SP_CP_TokenAlert_Init(IN WorkItem_Id INT, IN Process_Id INT, IN Ref_Id INT,
  IN Email_From VARCHAR(200), IN UserName VARCHAR(100))
BEGIN
  DECLARE v_To, v_CC, v_Subject, v_Text VARCHAR(4000) DEFAULT '';
  DECLARE v_Event VARCHAR(100);
  SET v_Event = ELT(Process_Id, 'New ticket', 'Ticket status changed', 'Progress', 'Escalation', 'Comment',
    'Assignment', 'Resolved', 'Sign-off', 'Feedback', 'Patch submitted', 'Patch released to deployment',
    'Patch approved', 'Patch rejected');
  IF Process_Id BETWEEN 10 AND 13 THEN
    SELECT IFNULL(a.Email_Id, ''), IFNULL(c.Email_Id, ''), CONCAT(v_Event, ': ', p.Patch_Name),
      CONCAT('<p>', v_Event, ': patch ', p.Patch_Name, '</p><p>', IFNULL(p.Patch_Remark, ''), '</p>')
    INTO v_To, v_CC, v_Subject, v_Text
    FROM Patch p LEFT JOIN Employee_Master a ON a.Emp_Id = p.Assign_To
    LEFT JOIN Employee_Master c ON c.Emp_Id = p.Created_By
    WHERE p.Patch_Id = WorkItem_Id;
  ELSE
    SELECT COALESCE(ct.Email, cu.IT_Email_Id, ''), IFNULL(e.Email_Id, ''),
      CONCAT(v_Event, ': Token No ', w.Token_No),
      CONCAT('<p>', v_Event, ': Token No ', w.Token_No, ' of ', cu.Customer_Name, '</p><p>',
        IFNULL(w.WorkItem_Desc, ''), '</p>')
    INTO v_To, v_CC, v_Subject, v_Text
    FROM WorkItem w JOIN Customer_Master cu ON cu.Customer_Id = w.Customer_Id
    LEFT JOIN Contact_Master ct ON ct.Contact_Id = w.Contact_Id
    LEFT JOIN Employee_Master e ON e.Emp_Id = w.Assign_To
    WHERE w.WorkItem_Id = WorkItem_Id;
  END IF;
  INSERT INTO Token_Alert (WorkItem_Id, Process_Id, Ref_Id, Email_From, UserName, Email_To, Email_CC, Email_Subject,
    Email_Text, Created_Date)
  VALUES (WorkItem_Id, Process_Id, Ref_Id, Email_From, UserName, v_To, v_CC, IFNULL(v_Subject, ''),
    IFNULL(v_Text, ''), NOW());
  SELECT a.Item_Id, a.Email_To, a.Email_CC, a.Email_Subject, a.Email_Text
  FROM Token_Alert a WHERE a.Item_Id = LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_CP_TokenAlert_Update(IN Item_Id INT, IN Remark VARCHAR(4000), IN UserName VARCHAR(100))
BEGIN
  UPDATE Token_Alert a SET a.Send_Remark = Remark, a.Send_By = UserName, a.Send_Date = NOW()
  WHERE a.Item_Id = Item_Id;
END //

DELIMITER ;
