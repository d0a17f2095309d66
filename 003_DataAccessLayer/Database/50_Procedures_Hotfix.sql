-- Patch procedures (HotfixManagementDL). Patch statuses: 1 created, 2 submitted, 3 rejected, 4 approved,
-- 5 released to deployment, 6 released, 7 cancelled. A patch's files lie in the folder named by its
-- Patch_Name under PeltabexPatchUploadPatch.
DELIMITER //

-- Patch_Id 0 adds a patch, named Patch_<id>, and sends its id back; otherwise updates it.
-- Mode 2 submits the patch.
CREATE PROCEDURE SP_Patch_InsertUpdate(INOUT Patch_Id INT, IN Mode INT, IN Moduleversion VARCHAR(50),
  IN Created_By INT, IN Patch_Remark VARCHAR(4000), IN Patch_Type INT, IN Assign_To INT, IN Installation_Id INT)
BEGIN
  IF Patch_Id = 0 THEN
    INSERT INTO Patch (Patch_Name, Patch_Date, Patch_Remark, Module_version, Created_By, Patch_Type, Assign_To,
      Installation_Id, Status_Id)
    VALUES ('', NOW(), Patch_Remark, Moduleversion, Created_By, Patch_Type, Assign_To, Installation_Id,
      IF(Mode = 2, 2, 1));
    SET Patch_Id = LAST_INSERT_ID();
    UPDATE Patch p SET p.Patch_Name = CONCAT('Patch_', Patch_Id) WHERE p.Patch_Id = Patch_Id;
  ELSE
    UPDATE Patch p SET p.Patch_Remark = Patch_Remark, p.Module_version = Moduleversion, p.Patch_Type = Patch_Type,
      p.Assign_To = Assign_To, p.Installation_Id = Installation_Id, p.Status_Id = IF(Mode = 2, 2, p.Status_Id)
    WHERE p.Patch_Id = Patch_Id AND p.Is_Deleted = 0;
  END IF;
END //

CREATE PROCEDURE SP_PatchDescriptionUpdate(INOUT Patch_Id INT, IN PatchRemark VARCHAR(4000), IN EmpId INT)
BEGIN
  UPDATE Patch p SET p.Patch_Remark = PatchRemark WHERE p.Patch_Id = Patch_Id AND p.Is_Deleted = 0;
END //

-- Patches in a status, created by an employee (0 leaves either filter out).
CREATE PROCEDURE SP_Patch_GetList(IN Status INT, IN Created_By INT)
BEGIN
  SELECT p.Patch_Id, p.Patch_Name FROM Patch p
  WHERE p.Is_Deleted = 0 AND (Status = 0 OR p.Status_Id = Status) AND (Created_By = 0 OR p.Created_By = Created_By)
  ORDER BY p.Patch_Id;
END //

-- Submitted patches waiting for the approval of Emp_Id, to whom they are assigned.
CREATE PROCEDURE SP_PatchApproveFilter(IN Emp_Id INT)
BEGIN
  SELECT p.Patch_Id, p.Patch_Name FROM Patch p
  WHERE p.Is_Deleted = 0 AND p.Status_Id = 2 AND p.Assign_To = Emp_Id ORDER BY p.Patch_Id;
END //

-- Patches an employee created or was assigned, in a status, for an installation (0 leaves a filter out).
CREATE PROCEDURE SP_PatchBrowse_New(IN Emp_Id INT, IN Status_Id INT, IN Installation_Id INT)
BEGIN
  SELECT p.Patch_Id, p.Patch_Name,
    (SELECT GROUP_CONCAT(m.Module_name ORDER BY m.Module_Id) FROM Module_Master m
     WHERE FIND_IN_SET(m.Module_Id, p.ModuleIDs)) AS ModuleName,
    p.Status_Id AS Status,
    (SELECT GROUP_CONCAT(w.Token_No ORDER BY w.Token_No) FROM Patch_Token pt
     JOIN WorkItem w ON w.WorkItem_Id = pt.Token_Id WHERE pt.Patch_Id = p.Patch_Id) AS Token,
    p.Patch_Remark, t.Patch_Type, e.Emp_Name, s.Status_Name AS Patch_Status, p.Assign_To, p.Approval_Remark
  FROM Patch p
  LEFT JOIN Patch_Type t ON t.PatchType_Id = p.Patch_Type
  LEFT JOIN Employee_Master e ON e.Emp_Id = p.Created_By
  LEFT JOIN Patch_Status s ON s.Status_Id = p.Status_Id
  WHERE p.Is_Deleted = 0 AND (Emp_Id = 0 OR p.Created_By = Emp_Id OR p.Assign_To = Emp_Id)
    AND (Status_Id = 0 OR p.Status_Id = Status_Id) AND (Installation_Id = 0 OR p.Installation_Id = Installation_Id)
  ORDER BY p.Patch_Id DESC;
END //

-- The release rows (PatchRelease) of the patches in tmp_Patch.
CREATE PROCEDURE SP_Patch_ReleaseRows()
BEGIN
  SELECT p.Patch_Id, p.Patch_Name, p.Patch_Remark,
    (SELECT GROUP_CONCAT(w.Token_No ORDER BY w.Token_No) FROM Patch_Token pt
     JOIN WorkItem w ON w.WorkItem_Id = pt.Token_Id WHERE pt.Patch_Id = p.Patch_Id) AS Token,
    (SELECT GROUP_CONCAT(m.Module_name ORDER BY m.Module_Id) FROM Module_Master m
     WHERE FIND_IN_SET(m.Module_Id, p.ModuleIDs)) AS ModuleName,
    e.Emp_Name AS Created_By, p.Test_Server, IF(p.Test_Server = 1, 'Released', 'Pending') AS Test_Server_Status,
    p.Live_Server, IF(p.Live_Server = 1, 'Released', 'Pending') AS Live_Server_Status, c.Customer_Name,
    t.Patch_Type, ta.Emp_Name AS Test_Approved_By, DATE_FORMAT(p.Test_Approved_Date, '%Y-%m-%d %H:%i') AS Test_Approved_Date,
    la.Emp_Name AS Live_Approved_By, DATE_FORMAT(p.Live_Approved_Date, '%Y-%m-%d %H:%i') AS Live_Approved_Date
  FROM tmp_Patch k
  JOIN Patch p ON p.Patch_Id = k.Patch_Id
  LEFT JOIN Employee_Master e ON e.Emp_Id = p.Created_By
  LEFT JOIN Installation i ON i.Installation_Id = p.Installation_Id
  LEFT JOIN Customer_Master c ON c.Customer_Id = i.Customer_Id
  LEFT JOIN Patch_Type t ON t.PatchType_Id = p.Patch_Type
  LEFT JOIN Employee_Master ta ON ta.Emp_Id = p.Test_Approved_By
  LEFT JOIN Employee_Master la ON la.Emp_Id = p.Live_Approved_By
  ORDER BY p.Patch_Id DESC;
END //

-- One patch for its approver, or (Patch_Id 0) every submitted patch assigned to Emp_Id.
CREATE PROCEDURE SP_PatchApprove(IN Patch_Id INT, IN Emp_Id INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmp_Patch AS
    SELECT p.Patch_Id FROM Patch p WHERE p.Is_Deleted = 0
      AND ((Patch_Id <> 0 AND p.Patch_Id = Patch_Id) OR (Patch_Id = 0 AND p.Status_Id = 2 AND p.Assign_To = Emp_Id));
  CALL SP_Patch_ReleaseRows();
END //

-- Approved patches, those being released and released ones: all (DisplayType 0), one patch
-- (DisplayType 1, TypeId the patch) or one client's (DisplayType 2, TypeId the customer).
CREATE PROCEDURE SP_GetPatchList(IN DisplayType INT, IN TypeId INT)
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmp_Patch AS
    SELECT p.Patch_Id FROM Patch p LEFT JOIN Installation i ON i.Installation_Id = p.Installation_Id
    WHERE p.Is_Deleted = 0 AND p.Status_Id IN (4, 5, 6)
      AND (DisplayType = 0 OR (DisplayType = 1 AND p.Patch_Id = TypeId) OR (DisplayType = 2 AND i.Customer_Id = TypeId));
  CALL SP_Patch_ReleaseRows();
END //

CREATE PROCEDURE SP_Web_GetPatchReleaseFilterData()
BEGIN
  SELECT p.Patch_Id, p.Patch_Name FROM Patch p WHERE p.Is_Deleted = 0 AND p.Status_Id IN (4, 5, 6)
  ORDER BY p.Patch_Id;
  SELECT c.Customer_Id, c.Customer_Name FROM Customer_Master c WHERE c.Status = 1 ORDER BY c.Customer_Name;
END //

-- Open tickets to link: all of them (All 1) or those assigned to the employee.
CREATE PROCEDURE SP_Patch_GetTokensToLink(IN Employee_Id INT, IN `All` INT)
BEGIN
  SELECT w.WorkItem_Id, w.Token_No, w.WorkItem_Desc AS Token_Desc, c.Customer_Name, w.Module_Id, m.Module_name,
    w.WI_Date AS Token_Date, s.Status AS Remark, w.Assign_To AS Employee_Id
  FROM WorkItem w
  JOIN Customer_Master c ON c.Customer_Id = w.Customer_Id
  LEFT JOIN Module_Master m ON m.Module_Id = w.Module_Id
  LEFT JOIN Status_Master s ON s.Status_Id = w.Status
  WHERE w.Is_Deleted = 0 AND w.Status < 90 AND (`All` = 1 OR w.Assign_To = Employee_Id)
  ORDER BY w.WorkItem_Id;
END //

CREATE PROCEDURE SP_Patch_GetTokenList(IN Patch_Id INT)
BEGIN
  SELECT pt.Patch_Id, pt.Token_Id, w.Token_No, pt.Created_By, pt.Created_Date, c.Customer_Name, w.WorkItem_Desc,
    w.Module_Id, m.Module_name
  FROM Patch_Token pt
  JOIN WorkItem w ON w.WorkItem_Id = pt.Token_Id
  JOIN Customer_Master c ON c.Customer_Id = w.Customer_Id
  LEFT JOIN Module_Master m ON m.Module_Id = w.Module_Id
  WHERE pt.Patch_Id = Patch_Id ORDER BY w.Token_No;
END //

-- Status 1 links the ticket to the patch, another status unlinks it.
CREATE PROCEDURE SP_Patch_Tokens_Linking(IN Patch_Id INT, IN Token_Id INT, IN Employee_Id INT, IN Status INT)
BEGIN
  IF Status = 1 THEN
    INSERT IGNORE INTO Patch_Token (Patch_Id, Token_Id, Created_By, Created_Date)
    SELECT p.Patch_Id, w.WorkItem_Id, Employee_Id, NOW() FROM Patch p JOIN WorkItem w ON w.WorkItem_Id = Token_Id
    WHERE p.Patch_Id = Patch_Id AND p.Is_Deleted = 0;
  ELSE
    DELETE FROM Patch_Token WHERE Patch_Token.Patch_Id = Patch_Id AND Patch_Token.Token_Id = Token_Id;
  END IF;
END //

-- ModuleIds is a comma-separated list of module ids.
CREATE PROCEDURE SP_UpdateModulesInPatch(IN Patch_Id INT, IN ModuleIds VARCHAR(500))
BEGIN
  UPDATE Patch p SET p.ModuleIDs = ModuleIds WHERE p.Patch_Id = Patch_Id AND p.Is_Deleted = 0;
END //

CREATE PROCEDURE SP_GetPatchInfo(IN Patch_Id INT)
BEGIN
  SELECT p.ModuleIDs, p.Patch_Remark, IFNULL(p.Patch_Type, 0) AS patchtype_id, IFNULL(p.Assign_To, 0) AS Assign_To,
    p.Patch_Name
  FROM Patch p WHERE p.Patch_Id = Patch_Id AND p.Is_Deleted = 0;
END //

-- The approver's decision: Status 4 approves, another status (3) rejects.
CREATE PROCEDURE SP_PatchApproveReject(INOUT Patch_Id INT, IN Emp_Id INT, IN Status INT,
  IN Approval_Remark VARCHAR(4000))
BEGIN
  UPDATE Patch p SET p.Status_Id = Status, p.Approval_Remark = Approval_Remark, p.Approved_By = Emp_Id
  WHERE p.Patch_Id = Patch_Id AND p.Is_Deleted = 0;
END //

CREATE PROCEDURE SP_PatchCancel(INOUT Patch_Id INT, IN Emp_Id INT, IN Status INT)
BEGIN
  UPDATE Patch p SET p.Status_Id = 7 WHERE p.Patch_Id = Patch_Id AND p.Is_Deleted = 0;
END //

CREATE PROCEDURE SP_PatchReleaseToDeploymentServer(INOUT Patch_Id INT, IN Installation_Id INT)
BEGIN
  UPDATE Patch p SET p.Status_Id = 5, p.Installation_Id = IF(Installation_Id > 0, Installation_Id, p.Installation_Id)
  WHERE p.Patch_Id = Patch_Id AND p.Is_Deleted = 0;
END //

-- Records the patch's release on an installation: a test server, or a live one, which completes it.
CREATE PROCEDURE SP_Web_UpdatePeltabexPatchStatus(IN Installation_Id INT, INOUT Patch_Id INT, IN Approved_By INT)
BEGIN
  UPDATE Patch p JOIN Installation i ON i.Installation_Id = Installation_Id
  SET p.Test_Server = IF(i.Is_Live = 0, 1, p.Test_Server),
    p.Test_Approved_By = IF(i.Is_Live = 0, Approved_By, p.Test_Approved_By),
    p.Test_Approved_Date = IF(i.Is_Live = 0, NOW(), p.Test_Approved_Date),
    p.Live_Server = IF(i.Is_Live = 1, 1, p.Live_Server),
    p.Live_Approved_By = IF(i.Is_Live = 1, Approved_By, p.Live_Approved_By),
    p.Live_Approved_Date = IF(i.Is_Live = 1, NOW(), p.Live_Approved_Date),
    p.Status_Id = IF(i.Is_Live = 1, 6, p.Status_Id)
  WHERE p.Patch_Id = Patch_Id AND p.Is_Deleted = 0;
END //

CREATE PROCEDURE SP_Patch_Delete(INOUT Patch_Id INT, IN Employee_Id INT)
BEGIN
  UPDATE Patch p SET p.Is_Deleted = 1 WHERE p.Patch_Id = Patch_Id AND p.Is_Deleted = 0;
END //

DELIMITER ;
