-- Document procedures (DocumentManagementServiceDL). Entity_Type says what a document belongs to
-- (1: a ticket, 2: a patch) and Entity_Id which one.
DELIMITER //

-- Sr_No 0 adds the document's row and sends its new Sr_No back; otherwise updates that row (an empty
-- Upload_Date keeps the old one).
CREATE PROCEDURE SP_Document_Log_InsertUpdate(INOUT Sr_No INT, IN Entity_Type INT, IN Entity_Id INT,
  IN Remark VARCHAR(4000), IN Original_File_Name VARCHAR(500), IN Uploaded_File_Name VARCHAR(500),
  IN Upload_Date VARCHAR(50), IN Uploaded_By VARCHAR(100), IN Status INT, IN Document_Type VARCHAR(100),
  IN Comp_Name VARCHAR(100), IN Email_SMS_Msg VARCHAR(4000))
BEGIN
  IF Sr_No = 0 THEN
    INSERT INTO Document_Log (Entity_Type, Entity_Id, Remark, Original_File_Name, Uploaded_File_Name, Upload_Date,
      Uploaded_By, Status, Document_Type, Comp_Name, Email_SMS_Msg)
    VALUES (Entity_Type, Entity_Id, Remark, Original_File_Name, Uploaded_File_Name,
      COALESCE(NULLIF(Upload_Date, ''), DATE_FORMAT(NOW(), '%Y-%m-%d %H:%i')), Uploaded_By, Status, Document_Type,
      Comp_Name, Email_SMS_Msg);
    SET Sr_No = LAST_INSERT_ID();
  ELSE
    UPDATE Document_Log d SET d.Entity_Type = Entity_Type, d.Entity_Id = Entity_Id, d.Remark = Remark,
      d.Original_File_Name = Original_File_Name, d.Uploaded_File_Name = Uploaded_File_Name,
      d.Upload_Date = COALESCE(NULLIF(Upload_Date, ''), d.Upload_Date), d.Uploaded_By = Uploaded_By, d.Status = Status,
      d.Document_Type = Document_Type, d.Comp_Name = Comp_Name, d.Email_SMS_Msg = Email_SMS_Msg
    WHERE d.Sr_No = Sr_No;
  END IF;
END //

-- The documents of one entity and type; File_Name is the stored name, Virtual_URL downloads a ticket's.
CREATE PROCEDURE SP_CP_GetDocuments_WorkItem(IN WorkItem_Id INT, IN Ref_Type INT)
BEGIN
  SELECT d.Sr_No, d.Entity_Type, d.Entity_Id, d.Remark, d.Original_File_Name, d.Uploaded_File_Name, d.Upload_Date,
    d.Uploaded_By, d.Status, d.Document_Type, d.Email_SMS_Msg, d.Uploaded_File_Name AS File_Name,
    IF(d.Entity_Type = 1, CONCAT('DocumentManagementService.svc/DownloadDocument?File_Name=', d.Uploaded_File_Name),
      NULL) AS Virtual_URL
  FROM Document_Log d WHERE d.Entity_Id = WorkItem_Id AND d.Entity_Type = Ref_Type ORDER BY d.Sr_No;
END //

CREATE PROCEDURE SP_Get_PatchDocuments(IN WorkItem_Id INT, IN Ref_Type INT)
BEGIN
  CALL SP_CP_GetDocuments_WorkItem(WorkItem_Id, Ref_Type);
END //

CREATE PROCEDURE Sp_Delete_Document(IN Sr_no INT)
BEGIN
  DELETE FROM Document_Log WHERE Document_Log.Sr_No = Sr_no;
END //

DELIMITER ;
