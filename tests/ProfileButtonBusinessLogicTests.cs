using Talsavik.PBX.ProfileActivator.Framework.Business;
using Talsavik.PBX.ProfileActivator.Framework.Models;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Collections.Specialized;
using Xunit;

namespace Talsavik.PBX.ProfileActivator.Framework.Tests
{
    public class ProfileButtonBusinessLogicTests
    {
        [Fact]
        public void GetProfileButtonsGroupsProfilesOfAllSitesByTheirButtons()
        {
            var both = new TalsavikProfile { Number = "201", Name = "Night", Buttons = $"Evening{Environment.NewLine}Weekend" };
            var none = new TalsavikProfile { Number = "201", Name = "Day", Buttons = "" };
            var other = new TalsavikProfile { Number = "301", Name = "Closed", Buttons = "Weekend" };
            var first = new TalsavikSite();
            first.Profiles.AddRange(new[] { both, none });
            var second = new TalsavikSite();
            second.Profiles.Add(other);

            var buttons = new ProfileButtonBusinessLogic(new TalsavikPbxBusinessLogic(NullLoggerFactory.Instance)).GetProfileButtons(new[] { first, second });

            Assert.Equal(new[] { "Evening", "Weekend" }, buttons.Keys);
            Assert.Equal(new[] { both }, buttons["Evening"]);
            Assert.Equal(new[] { both, other }, buttons["Weekend"]);

            var button = new ProfileButton("Weekend", buttons["Weekend"]);
            Assert.Equal(new[] { both, other }, button.Profiles);
            var actions = new System.Collections.Generic.List<NotifyCollectionChangedAction>();
            button.Profiles.CollectionChanged += (sender, e) => actions.Add(e.Action);
            button.Profiles.AddRange(new[] { none, none });
            Assert.Equal(new[] { NotifyCollectionChangedAction.Reset }, actions);
            Assert.Equal(4, button.Profiles.Count);
        }
    }
}
