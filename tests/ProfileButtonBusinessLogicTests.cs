using Talsavik.PBX.ProfileActivator.Framework.Business;
using Talsavik.PBX.ProfileActivator.Framework.Models;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xunit;

namespace Talsavik.PBX.ProfileActivator.Framework.Tests
{
    [Collection(nameof(PbxServerFixture))]
    public class ProfileButtonBusinessLogicTests
    {
        private readonly TalsavikPbxBusinessLogic _pbx = new TalsavikPbxBusinessLogic(NullLoggerFactory.Instance);

        [Fact]
        public void GetProfileButtonsGroupsProfilesOfAllSitesByTheirButtons()
        {
            // Buttons are separated by Environment.NewLine, so this profile belongs to two
            // buttons; the empty string gives the next profile none.
            var both = new TalsavikProfile { Number = "201", Name = "Night", Buttons = $"Evening{Environment.NewLine}Weekend" };
            var none = new TalsavikProfile { Number = "201", Name = "Day", Buttons = "" };
            var other = new TalsavikProfile { Number = "301", Name = "Closed", Buttons = "Weekend" };
            var first = new TalsavikSite();
            first.Profiles.AddRange(new[] { both, none });
            var second = new TalsavikSite();
            second.Profiles.Add(other);

            var buttons = new ProfileButtonBusinessLogic(_pbx).GetProfileButtons(new[] { first, second });

            // Keys come in first-seen order across the sites, and each button lists its profiles
            // in site order and then list order.
            Assert.Equal(new[] { "Evening", "Weekend" }, buttons.Keys);
            Assert.Equal(new[] { both }, buttons["Evening"]);
            Assert.Equal(new[] { both, other }, buttons["Weekend"]);

            var button = new ProfileButton("Weekend", buttons["Weekend"]);
            Assert.Equal(new[] { both, other }, button.Profiles);
            var actions = new List<NotifyCollectionChangedAction>();
            button.Profiles.CollectionChanged += (sender, e) => actions.Add(e.Action);
            // Adding two items raises a single Reset rather than one Add each, and duplicate items
            // are allowed, so the count reaches 4.
            button.Profiles.AddRange(new[] { none, none });
            Assert.Equal(new[] { NotifyCollectionChangedAction.Reset }, actions);
            Assert.Equal(4, button.Profiles.Count);
        }

        [Fact]
        public void ActivateProfilesActivatesEveryProfileAndFailsWhenAnyFails()
        {
            var logic = new ProfileButtonBusinessLogic(_pbx);
            // Number 202 is first moved off the default schedule, so the later check proves that
            // UsePlanning brought it back.
            Assert.True(_pbx.ActivateDidProfile(PbxServerFixture.Harbour, "202", "Closed"));

            Assert.True(logic.ActivateProfiles(new[]
            {
                new TalsavikProfile { Server = PbxServerFixture.Harbour, Number = "201", Name = "Night" },
                new TalsavikProfile { Server = PbxServerFixture.Harbour, Number = "202", Name = "Closed", UsePlanning = true },
                new TalsavikProfile { Server = PbxServerFixture.Airport, Number = "301", Name = "Night" },
            }));
            Assert.Equal(new[] { "Night", "Default schedule" }, _pbx.GetDids(PbxServerFixture.Harbour).Select(d => d.Handling));
            Assert.Equal("Night", _pbx.GetDids(PbxServerFixture.Airport).Single().Handling);

            // Number 999 does not exist, so that profile fails and the result is false. The next
            // assert shows that the Airport profile was still activated.
            Assert.False(logic.ActivateProfiles(new[]
            {
                new TalsavikProfile { Server = PbxServerFixture.Harbour, Number = "999", Name = "Night" },
                new TalsavikProfile { Server = PbxServerFixture.Airport, Number = "301", Name = "Day" },
            }));
            Assert.Equal("Day", _pbx.GetDids(PbxServerFixture.Airport).Single().Handling);
        }
    }
}
