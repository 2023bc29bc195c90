using Talsavik.PBX.ProfileActivator.Framework.Business;
using Talsavik.PBX.ProfileActivator.Framework.Models;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Linq;
using Xunit;

namespace Talsavik.PBX.ProfileActivator.Framework.Tests
{
    [Collection(nameof(PbxServerFixture))]
    public class TalsavikPbxBusinessLogicTests
    {
        private readonly TalsavikPbxBusinessLogic _pbx = new TalsavikPbxBusinessLogic(NullLoggerFactory.Instance);

        [Fact]
        public void GetDidsReadsTheSitesNumbers()
        {
            var did = TalsavikDid.FromDidSummary(Assert.Single(_pbx.GetDids(PbxServerFixture.Airport)));

            Assert.Equal((new Guid("8d0e4f21-6a2b-4c3d-8e4f-1a2b3c4d5e03"), "301", "Service desk"), (did.Id, did.Name, did.Label));
        }

        [Fact]
        public void GetDidProfilesReadsOneNumberOrAllOfThem()
        {
            var profiles = _pbx.GetDidProfiles(PbxServerFixture.Harbour, "202");
            // Each label joins the number and the profile name, in the server's profile order, and
            // carries that number's DIDId.
            Assert.Equal(new[] { "202 - Open", "202 - Closed" }, profiles.Select(p => p.Label));
            Assert.All(profiles, p => Assert.Equal(new Guid("8d0e4f21-6a2b-4c3d-8e4f-1a2b3c4d5e02"), p.DIDId));
            Assert.Equal(new Guid("c1a2b3d4-0005-4e5f-8a9b-0c1d2e3f4a05"), profiles[1].ProfileId);

            // The profiles of every number at the site, grouped by number in the server's order.
            Assert.Equal(new[] { "201 - Day", "201 - Night", "201 - Holiday", "202 - Open", "202 - Closed" }, _pbx.GetAllDidProfiles(PbxServerFixture.Harbour).Select(p => p.Label));
        }
    }
}
