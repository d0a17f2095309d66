/*
 * TimeSheet records time spent by an employee on a work item, with its date and remark held as
 * text; TimesheetList wraps a list of these so they travel as one object.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace FensaTro
{
    [DataContract]
    public class TimeSheet
    {
        [DataMember]
        public int TS_ID { get; set; }

        [DataMember]
        public int Employee_Id { get; set; }

        [DataMember]
        public int WorkItem_Id { get; set; }

        [DataMember]
        public string TS_Date { get; set; }

        [DataMember]
        public decimal Time_Spent { get; set; }

        [DataMember]
        public string Remark { get; set; }

    }

    [DataContract]
    public class TimesheetList
    {
        [DataMember]
        public List<TimeSheet> lstTimesheet { get; set; }
    }
}
