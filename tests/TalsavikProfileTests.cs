/*
 * FromDidProfile copies the server and both ids and splits the label at its first " - ", so "201 -
 * Night - Late" gives Number 201 and Name "Night - Late".
 */
using Talsavik.PBX.ProfileActivator.Framework.Models;
using System;
using Xunit;

namespace Talsavik.PBX.ProfileActivator.Framework.Tests
{
    public class TalsavikProfileTests
    {
        [Fact]
        public void FromDidProfileSplitsTheLabelAtTheFirstSeparator()
        {
            var didProfile = new DidProfile { DIDId = Guid.NewGuid(), ProfileId = Guid.NewGuid(), Label = "201 - Night - Late" };

            var profile = TalsavikProfile.FromDidProfile("10.0.0.7", didProfile);

            Assert.Equal(("10.0.0.7", didProfile.DIDId, didProfile.ProfileId, "201", "Night - Late"), (profile.Server, profile.DidId, profile.ProfileId, profile.Number, profile.Name));
            // Assert.Throws matches the exact type, so a label without a separator throws a plain
            // Exception, not a subclass.
            Assert.Throws<Exception>(() => TalsavikProfile.FromDidProfile("10.0.0.7", new DidProfile { Label = "Night" }));
        }
    }
}
