using Talsavik.PBX.ProfileActivator.Framework.Business;
using Talsavik.PBX.ProfileActivator.Framework.Models;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Linq;
using Xunit;

namespace Talsavik.PBX.ProfileActivator.Framework.Tests
{
    [Collection(nameof(PbxServerFixture))]
    public class TalsavikCommonBusinessLogicTests
    {
        [Fact]
        public void GetSitesReadsTheServersSitesAndFromSiteDataMapsThem()
        {
            var common = new TalsavikCommonBusinessLogic(NullLoggerFactory.Instance);

            var sites = common.GetSites(PbxServerFixture.Harbour).Select(TalsavikSite.FromSiteData).ToArray();

            Assert.Equal(new[] { "Talsavik Harbour", "Talsavik Airport" }, sites.Select(s => s.Name));
            Assert.Equal((new Guid("3f2a7c10-5d1e-4b8a-9c61-0a1b2c3d4e02"), 2, "airport", PbxServerFixture.Airport), (sites[1].Id, sites[1].Number, sites[1].Dns, sites[1].Ip));
            // No server listens on this address, so GetSites returns null instead of throwing.
            Assert.Null(common.GetSites(PbxServerFixture.Nowhere));
        }
    }
}
