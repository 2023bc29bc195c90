using Talsavik.PBX.ProfileActivator.Framework.Models;
using System.Drawing;
using System.Linq;
using Xunit;

namespace Talsavik.PBX.ProfileActivator.Framework.Tests
{
    public class TalsavikSiteTests
    {
        [Fact]
        public void PrepareProfilesAlternatesColorsPerRunOfEqualNumber()
        {
            var site = new TalsavikSite();
            site.Profiles.AddRange(new[] { "201", "201", "202", "201" }.Select(number => new TalsavikProfile { Number = number }));

            site.PrepareProfiles();

            Assert.Equal(new object[] { Color.LightGray, Color.LightGray, Color.DarkGray, Color.LightGray }, site.Profiles.Select(p => p.Color));
            Assert.Equal(new[] { true, false, true, true }, site.Profiles.Select(p => p.UsePlanningVisible));
        }
    }
}
