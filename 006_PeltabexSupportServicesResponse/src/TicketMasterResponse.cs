/*
 * Declares the ticket master reply types, each extending BaseResponse with one
 * FensaTro.TicketMaster object. Despite the lst prefix, each property holds a single summary
 * object, not a list.
 */
using FensaTro.TicketMaster;

namespace PeltabexSupportServicesResponse
{
    public class TicketMasterResponse
    {
    }
    #region Ticket Details

    public class MasterTokenDetailsSummaryResponse : BaseResponse
    {
        public MasterTokenDetailsSummary lstMasterTokenDetails { get; set; }
    }
    public class MasterTokenBrowseDetailsSummaryResponse : BaseResponse
    {
        public MasterTokenBrowseDetailsSummary lstMasterTokenBrowseDetails { get; set; }
    }

    public class CP_GetMasters_TokenSummaryResponse : BaseResponse
    {
        public CP_GetMasters_TokenSummary lstCP_GetMasters_TokenSummary { get; set; }
    }
    #endregion
}
