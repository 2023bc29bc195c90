/*
 * Round-trips a Project through Save and Load in a temporary file. The test expects indented JSON,
 * keeps the server, site and profile fields, and drops the view state (ProfilesVisible,
 * UsePlanningVisible, Color), which comes back as false or null. Loading a missing file gives
 * null.
 */
using Talsavik.PBX.ProfileActivator.Framework.Models;
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace Talsavik.PBX.ProfileActivator.Framework.Tests
{
    public class ProjectTests
    {
        [Fact]
        public void SaveThenLoadKeepsServerSitesAndProfilesButNotViewState()
        {
            var path = Path.Combine(Path.GetTempPath(), $"project-{Guid.NewGuid():N}.json");
            var project = new Project { Server = "pbx.example", Sites = new[] { new TalsavikSite { Id = Guid.NewGuid(), Number = 7, Name = "Harbour", Ip = "10.0.0.7", ProfilesVisible = true } } };
            project.Sites[0].Profiles.Add(new TalsavikProfile { Server = "10.0.0.7", DidId = Guid.NewGuid(), ProfileId = Guid.NewGuid(), Number = "201", Name = "Night", Buttons = "Evening", UsePlanning = true, UsePlanningVisible = true, Color = Color.DarkGray });
            try
            {
                project.Save(null, path);
                var json = File.ReadAllText(path);
                // A newline followed by two spaces shows that the output is indented.
                Assert.Contains(Environment.NewLine + "  ", json);
                Assert.DoesNotContain("ProfilesVisible", json);
                Assert.DoesNotContain("UsePlanningVisible", json);
                Assert.DoesNotContain("Color", json);

                var loaded = Project.Load(null, path);
                Assert.Equal("pbx.example", loaded.Server);
                var site = Assert.Single(loaded.Sites);
                // Comparing tuples checks every site field in one assert; ProfilesVisible was
                // saved as true but must load as false.
                Assert.Equal((project.Sites[0].Id, 7, "Harbour", "10.0.0.7", false), (site.Id, site.Number, site.Name, site.Ip, site.ProfilesVisible));
                var saved = project.Sites[0].Profiles[0];
                var profile = Assert.Single(site.Profiles);
                Assert.Equal((saved.Server, saved.DidId, saved.ProfileId, "201", "Night", "Evening", true), (profile.Server, profile.DidId, profile.ProfileId, profile.Number, profile.Name, profile.Buttons, profile.UsePlanning));
                Assert.False(profile.UsePlanningVisible);
                Assert.Null(profile.Color);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LoadOfAMissingFileGivesNull()
        {
            Assert.Null(Project.Load(null, Path.Combine(Path.GetTempPath(), $"missing-{Guid.NewGuid():N}.json")));
        }
    }
}
