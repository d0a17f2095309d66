-- Customer portal procedures (TicketDL).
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

DELIMITER ;
