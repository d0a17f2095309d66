/*
 * Data contracts for patch work. The file has inputs for release, approval and insert or update,
 * shapes for browsing, release status and patch details, short id-and-name pairs, and token
 * records. PatchDetails is the only type that nests another, holding a list of PatchTokensDetails.
 * Only the [DataMember] properties cross serialization, under their names exactly as written.
 * Integer members a caller leaves out read 0, and text or list members read null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FensaTro.HotfixManagement
{
    /// <summary>
    /// Names a patch and an installation, plus the integer Approved_By; all three read 0 if absent.
    /// </summary>
    [DataContract]
    public class PatchReleaseInputFilter
    {

        [DataMember]
        public int Installation_Id { get; set; }

        [DataMember]
        public int Patch_Id { get; set; }

        [DataMember]
        public int Approved_By { get; set; }

    }

    /// <summary>
    /// Status is an integer code whose values this class does not define, and Approval_Remark is
    /// free text.
    /// </summary>
    [DataContract]
    public class PatchApproveFilter
    {
        [DataMember]
        public int Patch_Id { get; set; }

        [DataMember]
        public int Emp_Id { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public string Approval_Remark { get; set; }
    }

    /// <summary>
    /// Mode is an integer whose meaning this class does not define; Patch_Id reads 0 when not
    /// supplied.
    /// </summary>
    [DataContract]
    public class PatchInsertUpdate
    {

        [DataMember]
        public int Installation_Id { get; set; }

        [DataMember]
        public int Patch_Id { get; set; }

        [DataMember]
        public int Mode { get; set; }

        [DataMember]
        public string Patch_Name { get; set; }

        [DataMember]
        public string Remark { get; set; }

        [DataMember]
        public int Employee_Id { get; set; }

        [DataMember]
        public string Module_version { get; set; }

        /// <summary>
        /// Patch_Type is an int here but a string in PatchBrowse and PatchRelease, so values need
        /// converting between them.
        /// </summary>
        [DataMember]
        public int Patch_Type { get; set; }

        /// <summary>
        /// AssignTo has no underscore, unlike Assign_To in Patch and PatchBrowse, so the serialized
        /// member names differ.
        /// </summary>
        [DataMember]
        public int AssignTo { get; set; }
    }

    /// <summary>
    /// Holds work item fields: WorkItem_Id, WorkItem_Desc and a DateTime WI_Date, with Status,
    /// Assign_To, Employee_Id and an integer All.
    /// </summary>
    [DataContract]
    public class Patch
    {
        [DataMember]
        public int WorkItem_Id { get; set; }

        [DataMember]
        public string WorkItem_Desc { get; set; }

        /// <summary>
        /// WI_Date is a DateTime, so when it is missing from serialized input it comes out as
        /// DateTime.MinValue, not null.
        /// </summary>
        [DataMember]
        public DateTime WI_Date { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public int Assign_To { get; set; }

        [DataMember]
        public int Employee_Id { get; set; }

        [DataMember]
        public int All { get; set; }
    }
    /// <summary>
    /// Two-field pair of a patch id and its name.
    /// </summary>
    [DataContract]
    public class ddlpatch
    {
        [DataMember]
        public int Patch_Id { get; set; }

        [DataMember]
        public string Patch_Name { get; set; }
    }


    [DataContract]
    public class ddlclient
    {
        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public string Customer_Name { get; set; }
    }
    /// <summary>
    /// Holds an integer Status alongside a text Patch_Status; nothing in this class keeps the two
    /// in step.
    /// </summary>
    [DataContract]
    public class PatchBrowse
    {
        [DataMember]
        public int Patch_Id { get; set; }

        [DataMember]
        public string Patch_Name { get; set; }

        [DataMember]
        public string ModuleName { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public string Patch_Remark { get; set; }

        [DataMember]
        public string Patch_Type { get; set; }

        [DataMember]
        public string Emp_Name { get; set; }

        [DataMember]
        public string Patch_Status { get; set; }

        [DataMember]
        public int Assign_To { get; set; }

        [DataMember]
        public string Approval_Remark { get; set; }

    }
    /// <summary>
    /// Release view of one patch: the test and live servers each have an integer field, a status
    /// text, and an approver and approval date held as text.
    /// </summary>
    [DataContract]
    public class PatchRelease
    {

        [DataMember]
        public int Patch_Id { get; set; }

        [DataMember]
        public string Patch_Name { get; set; }

        [DataMember]
        public string Patch_Remark { get; set; }

        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public string ModuleName { get; set; }

        [DataMember]
        public string Created_By { get; set; }

        [DataMember]
        public int Test_Server { get; set; }

        [DataMember]
        public string Test_Server_Status { get; set; }

        [DataMember]
        public int Live_Server { get; set; }

        [DataMember]
        public string Live_Server_Status { get; set; }

        [DataMember]
        public string Customer_Name { get; set; }

        [DataMember]
        public string Patch_Type { get; set; }

        [DataMember]
        public string Test_Approved_By { get; set; }

        [DataMember]
        public string Test_Approved_Date { get; set; }

        [DataMember]
        public string Live_Approved_By { get; set; }

        [DataMember]
        public string Live_Approved_Date { get; set; }

    }

    /// <summary>
    /// DisplayType and TypeId are two integers whose meanings and pairing this class does not
    /// define.
    /// </summary>
    [DataContract]
    public class PatchReleaseFilter
    {

        [DataMember]
        public int DisplayType { get; set; }

        [DataMember]
        public int TypeId { get; set; }
    }

    /// <summary>
    /// Patch header with its tokens in lstToken; the list is null unless filled, so check it before
    /// looping.
    /// </summary>
    [DataContract]
    public class PatchDetails
    {
        [DataMember]
        public int Patch_Id { get; set; }

        [DataMember]
        public string Patch_Name { get; set; }

        [DataMember]
        public DateTime Patch_Date { get; set; }

        [DataMember]
        public string Remark { get; set; }

        [DataMember]
        public int Emp_Id { get; set; }

        [DataMember]
        public string Emp_Name { get; set; }

        [DataMember]
        public int Status_Id { get; set; }

        [DataMember]
        public string StatusName { get; set; }

        [DataMember]
        public int Installation_Id { get; set; }

        /// <summary>
        /// Each PatchTokensDetails item carries its own Patch_Id, and this class does not make it
        /// match the parent's Patch_Id.
        /// </summary>
        [DataMember]
        public List<PatchTokensDetails> lstToken { get; set; }
    }
    /// <summary>
    /// One token on a patch with customer, work item and module fields; Created_By is an integer
    /// here but a string in PatchRelease.
    /// </summary>
    [DataContract]
    public class PatchTokensDetails
    {
        [DataMember]
        public int Patch_Id { get; set; }

        [DataMember]
        public int Token_Id { get; set; }

        [DataMember]
        public int Token_No { get; set; }

        [DataMember]
        public int Created_By { get; set; }

        [DataMember]
        public DateTime Created_Date { get; set; }


        [DataMember]
        public string Customer_Name { get; set; }

        [DataMember]
        public string WorkItem_Desc { get; set; }


        [DataMember]
        public int Module_Id { get; set; }

        [DataMember]
        public string Module_name { get; set; }
    }

    /// <summary>
    /// Token record with a DateTime Token_Date; All is an integer whose meaning this class does not
    /// define, as in Patch.
    /// </summary>
    [DataContract]
    public class TokenDetails
    {
        [DataMember]
        public int WorkItem_Id { get; set; }

        [DataMember]
        public int Token_No { get; set; }


        [DataMember]
        public string Token_Desc { get; set; }


        [DataMember]
        public string Customer_Name { get; set; }

        [DataMember]
        public int Module_Id { get; set; }

        [DataMember]
        public string Module_name { get; set; }

        [DataMember]
        public DateTime Token_Date { get; set; }

        [DataMember]
        public string Remark { get; set; }

        [DataMember]
        public int Employee_Id { get; set; }

        [DataMember]
        public int All { get; set; }
    }

    [DataContract]
    public class PatchTokenLink
    {
        [DataMember]
        public int Patch_Id { get; set; }

        [DataMember]
        public int Token_Id { get; set; }

        [DataMember]
        public int Employee_Id { get; set; }

        [DataMember]
        public int Status { get; set; }
    }

    /// <summary>
    /// Both members are strings: Patch_Id is text here but an int in the other patch types, and
    /// ModuleIDs is one string rather than a list.
    /// </summary>
    [DataContract]
    public class ModulesInPatch
    {
        [DataMember]
        public string Patch_Id { get; set; }

        [DataMember]
        public string ModuleIDs { get; set; }

    }
}
