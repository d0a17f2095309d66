/*
 * Carries a date range as FromDate and ToDate text; this class neither parses nor checks them.
 */
using System.Runtime.Serialization;
namespace FensaTro
{
    [DataContract]
    public class WorkItemsLevelwiseSummaryFilter
    {
        #region Properties

        [DataMember]
        public string FromDate { get; set; }

        [DataMember]
        public string ToDate { get; set; }
        #endregion

    }
}
