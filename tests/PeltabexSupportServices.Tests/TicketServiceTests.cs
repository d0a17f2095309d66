using System.Linq;
using Xunit;

namespace PeltabexSupportServices.Tests
{
    public class TicketServiceTests
    {
        [Fact]
        public void GetAllModuleList_returns_the_modules_of_a_known_GUID_and_none_for_an_unknown_one()
        {
            var known = Api.Get("TicketService", "GetAllModuleList?GUID=1001");
            Assert.True(known.GetProperty("IsSuccess").GetBoolean());
            var names = known.GetProperty("lstModule").EnumerateArray().Select(m => m.GetProperty("Module_name").GetString());
            Assert.Equal(new[] { "Peltabex", "PeltabexHRM" }, names);

            var unknown = Api.Get("TicketService", "GetAllModuleList?GUID=7");
            Assert.True(unknown.GetProperty("IsSuccess").GetBoolean());
            Assert.Empty(unknown.GetProperty("lstModule").EnumerateArray());
        }
    }
}
