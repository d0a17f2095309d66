/*
 * Declares an empty data contract, so serializing it yields no member values.
 */
using System.Runtime.Serialization;


namespace FensaTro.TicketMaster
{
    [DataContract]
    public class TicketMaster
    {
    }
}
