/*
 * Data contracts for master lists. Two filter classes carry a WorkItem_Id or an Employee_Id
 * together with a Customer_Id. Small id-and-text item classes each describe one entry, and three
 * summary classes bundle lists of those items, so one object carries several lists at once.
 * TokentypeList extends TokenCatList, so each of its items has SCType_Id, SC_Type and Parent_ID.
 * List properties stay null unless filled, and a filter id left out reads 0.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace FensaTro.TicketMaster
{
    /// <summary>
    /// Pairs a WorkItem_Id with a Customer_Id; either reads 0 when not supplied.
    /// </summary>
    [DataContract]
    public class CP_MasterDataFilter
    {
        [DataMember]
        public int WorkItem_Id { get; set; }

        [DataMember]
        public int Customer_Id { get; set; }

    }
    [DataContract]
    public class MasterDataFilter
    {
        [DataMember]
        public int Employee_Id { get; set; }

        [DataMember]
        public int Customer_Id { get; set; }

    }
    [DataContract]
    public class CustomerList
    {
        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public string Customer_Name { get; set; }

    }

    /// <summary>
    /// Valid_From and Valid_Till are text, so any date range check on them is up to whoever reads
    /// the strings.
    /// </summary>
    [DataContract]
    public class PIDList
    {
        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public int PID { get; set; }

        [DataMember]
        public string PID_Name { get; set; }

        [DataMember]
        public string Valid_From { get; set; }

        [DataMember]
        public string Valid_Till { get; set; }
    }

    [DataContract]
    public class ContactList
    {
        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public int Contact_Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Mobile { get; set; }

        [DataMember]
        public string Email { get; set; }



    }
    [DataContract]
    public class ModuleDataList
    {
        [DataMember]
        public int Module_Id { get; set; }

        [DataMember]
        public string Module_name { get; set; }

    }
    [DataContract]
    public class ProgressStatusList
    {
        [DataMember]
        public int Status_Id { get; set; }

        [DataMember]
        public string Status { get; set; }

    }
    /// <summary>
    /// Status is an integer code whose values this class does not define.
    /// </summary>
    [DataContract]
    public class EmployeeList
    {
        [DataMember]
        public int Emp_Id { get; set; }

        [DataMember]
        public string Emp_Name { get; set; }

        [DataMember]
        public int Status { get; set; }
    }
    [DataContract]
    public class ReportingModList
    {
        [DataMember]
        public int Mode_Id { get; set; }

        [DataMember]
        public string Mode { get; set; }

    }

    /// <summary>
    /// Priority_id uses a lowercase id, unlike the _Id names elsewhere, and the serialized name
    /// keeps that casing.
    /// </summary>
    [DataContract]
    public class PriorityList
    {
        [DataMember]
        public int Priority_id { get; set; }

        [DataMember]
        public string Description { get; set; }

    }
    /// <summary>
    /// Inherits SCType_Id and SC_Type from TokenCatList and adds Parent_ID, so a TokentypeList item
    /// can stand where a TokenCatList is expected. DataContractSerializer requires the base type to
    /// carry [DataContract] as well, as TokenCatList does.
    /// </summary>
    [DataContract]
    public class TokentypeList : TokenCatList
    {
        [DataMember]
        public int Parent_ID { get; set; }
    }

    [DataContract]
    public class TokenCatList
    {
        [DataMember]
        public int SCType_Id { get; set; }

        [DataMember]
        public string SC_Type { get; set; }
    }
    /// <summary>
    /// Bundles eleven lists in one object; the ReasonMaster list is named lstReasonMasterData,
    /// unlike the lstXList pattern of the rest, and any list left unset is null.
    /// </summary>
    [DataContract]
    public class MasterTokenDetailsSummary
    {
        [DataMember]
        public List<CustomerList> lstCustomerList { get; set; }

        [DataMember]
        public List<PIDList> lstPIDList { get; set; }

        [DataMember]
        public List<ContactList> lstContactList { get; set; }

        [DataMember]
        public List<ModuleDataList> lstModuleList { get; set; }

        [DataMember]
        public List<ProgressStatusList> lstProgressStatusList { get; set; }

        [DataMember]
        public List<EmployeeList> lstEmployeeList { get; set; }

        [DataMember]
        public List<ReportingModList> lstReportingModList { get; set; }

        [DataMember]
        public List<PriorityList> lstPriorityList { get; set; }

        [DataMember]
        public List<TokentypeList> lstTokentypeList { get; set; }

        [DataMember]
        public List<TokenCatList> lstTokenCatList { get; set; }
        [DataMember]
        public List<ReasonMaster> lstReasonMasterData { get; set; }
    }
    /// <summary>
    /// A smaller bundle of just the module, customer and employee lists, using the same item
    /// classes as MasterTokenDetailsSummary.
    /// </summary>
    [DataContract]
    public class MasterTokenBrowseDetailsSummary
    {
        [DataMember]
        public List<ModuleDataList> lstModuleList { get; set; }

        [DataMember]
        public List<CustomerList> lstCustomerList { get; set; }

        [DataMember]
        public List<EmployeeList> lstEmployeeList { get; set; }

    }
    /// <summary>
    /// Bundles just the module and contact lists, with the same item types as the larger summaries.
    /// </summary>
    [DataContract]
    public class CP_GetMasters_TokenSummary
    {
        [DataMember]
        public List<ModuleDataList> lstModuleList { get; set; }
        [DataMember]
        public List<ContactList> lstContactList { get; set; }
    }

    [DataContract]
    public class ReasonMaster
    {
        [DataMember]
        public int Reason_Id { get; set; }

        [DataMember]
        public string Reason_Description { get; set; }
    }
}
