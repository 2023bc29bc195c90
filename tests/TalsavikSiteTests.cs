using Talsavik.PBX.ProfileActivator.Framework.Business;
using Talsavik.PBX.ProfileActivator.Framework.Models;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Drawing;
using System.Linq;
using Xunit;

namespace Talsavik.PBX.ProfileActivator.Framework.Tests
{
    [Collection(nameof(PbxServerFixture))]
    public class TalsavikSiteTests
    {
        [Fact]
        public void SynchronizeProfilesKeepsKnownProfilesDropsStaleOnesAndFollowsTheServer()
        {
            var reception = new Guid("8d0e4f21-6a2b-4c3d-8e4f-1a2b3c4d5e01");
            // Matches a server profile by DidId and ProfileId but has an old name and another
            // Server. The test expects the same object back, with its Buttons kept, its Name taken
            // from the server and its Server set to the site's Ip.
            var kept = new TalsavikProfile { Server = "harbour.vpn.talsavik.example", DidId = reception, ProfileId = new Guid("c1a2b3d4-0002-4e5f-8a9b-0c1d2e3f4a02"), Number = "201", Name = "Old name", Buttons = "Evening" };
            // The random ProfileId is on no server profile, so synchronizing drops this one.
            var stale = new TalsavikProfile { Server = PbxServerFixture.Harbour, DidId = reception, ProfileId = Guid.NewGuid(), Number = "201", Name = "Gone" };
            var site = new TalsavikSite { Dns = "harbour", Ip = PbxServerFixture.Harbour };
            site.Profiles.AddRange(new[] { stale, kept });
            var pbx = new TalsavikPbxBusinessLogic(NullLoggerFactory.Instance);

            // The profiles' Server ends up as the site's Ip, not this argument, as the asserts
            // below show.
            site.SynchronizeProfiles(NullLogger.Instance, pbx, "pbx.example");

            Assert.Equal(new[] { "201 - Day", "201 - Night", "201 - Holiday", "202 - Open", "202 - Closed" }, site.Profiles.Select(p => $"{p.Number} - {p.Name}"));
            Assert.Same(kept, site.Profiles[1]);
            Assert.Equal("Evening", kept.Buttons);
            Assert.Equal(PbxServerFixture.Harbour, site.Profiles[0].Server);
            Assert.Equal(PbxServerFixture.Harbour, kept.Server);

            var synchronized = site.Profiles.ToArray();
            // With no server at this address, synchronizing leaves the list exactly as it was,
            // with the same objects in the same order.
            site.Ip = PbxServerFixture.Nowhere;
            site.SynchronizeProfiles(NullLogger.Instance, pbx, "pbx.example");
            Assert.Equal(synchronized, site.Profiles);
        }

        [Fact]
        public void PrepareProfilesAlternatesColorsPerRunOfEqualNumber()
        {
            var site = new TalsavikSite();
            // The numbers 201, 201, 202 and 201 form three runs.
            site.Profiles.AddRange(new[] { "201", "201", "202", "201" }.Select(number => new TalsavikProfile { Number = number }));

            site.PrepareProfiles();

            // Colours alternate per run of equal numbers (light, dark, light), and only the first
            // profile of each run shows UsePlanning.
            Assert.Equal(new object[] { Color.LightGray, Color.LightGray, Color.DarkGray, Color.LightGray }, site.Profiles.Select(p => p.Color));
            Assert.Equal(new[] { true, false, true, true }, site.Profiles.Select(p => p.UsePlanningVisible));
        }
    }
}
