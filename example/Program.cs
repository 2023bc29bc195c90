/*
 * Runs the profile framework from the command line and returns 2 for bad arguments, 1 for a
 * failure and 0 for success. It loads or creates a project and rebuilds its sites from the
 * server's current list. It then synchronizes and prepares each site's profiles, prints them with
 * the site's numbers, and saves the project. Finally it groups all profiles into buttons, prints
 * them, and activates the button named by the optional third argument.
 */
using Talsavik.PBX.ProfileActivator.Framework.Business;
using Talsavik.PBX.ProfileActivator.Framework.Helpers;
using Talsavik.PBX.ProfileActivator.Framework.Models;
using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;
using System;
using System.IO;
using System.Linq;

namespace Talsavik.PBX.ProfileActivator.Framework.Example
{
    /// <summary>
    /// Sets the framework going as its desktop window does: logging, the project file, the sites
    /// with their profiles and numbers, the buttons, and the activation of one button.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: Example <server> <project file> [button]");
                return 2;
            }
            var server = args[0];
            var projectPath = args[1];

            // The same application name goes to GetLogPath in the failure messages below, so those
            // messages point at the log set up here.
            NLogUtils.Initialize("Example");
            // The using declaration disposes the factory when Main returns, on every exit path.
            using var loggerFactory = new NLogLoggerFactory();
            var logger = loggerFactory.CreateLogger<Program>();
            var common = new TalsavikCommonBusinessLogic(loggerFactory);
            var pbx = new TalsavikPbxBusinessLogic(loggerFactory);
            var profileButtonLogic = new ProfileButtonBusinessLogic(pbx);

            // A missing file starts a new project for the given server. A loaded project keeps its
            // own Server, while the sites below are always read from the server argument.
            var project = File.Exists(projectPath) ? Project.Load(logger, projectPath) : new Project { Server = server };
            if (project == null)
            {
                Console.WriteLine($"Could not read the project file '{projectPath}'");
                return 1;
            }

            var siteData = common.GetSites(server);
            if (siteData == null)
            {
                Console.WriteLine($"Could not read the sites from '{server}', see '{NLogUtils.GetLogPath("Example")}'");
                return 1;
            }
            // Rebuilds the site list in the server's order. A saved site whose Id equals the
            // server's Guid is kept with its saved profiles, a new site is built from the site
            // data, and saved sites the server no longer lists are dropped. For example, saved A
            // and C with server A and B gives saved A and new B.
            project.Sites = siteData.Select(sd => project.Sites.FirstOrDefault(s => s.Id == sd.Guid) ?? TalsavikSite.FromSiteData(sd)).ToArray();

            foreach (var site in project.Sites)
            {
                // Synchronizing replaces the profile list with the server's, so preparing must
                // come after it or the colours would be set on the old list.
                site.SynchronizeProfiles(logger, pbx, server);
                site.PrepareProfiles();
                Console.WriteLine($"Site {site.Number} {site.Name} ({site.Ip})");
                foreach (var profile in site.Profiles)
                {
                    // Buttons are stored one per line, so this shows them comma separated; null
                    // Buttons prints empty brackets.
                    Console.WriteLine($"  profile {profile.Number} - {profile.Name}, buttons: [{profile.Buttons?.Replace(Environment.NewLine, ", ")}], use planning: {profile.UsePlanning}");
                }
                // A null answer from GetDids prints no numbers rather than stopping the run.
                foreach (var did in (pbx.GetDids(site.Ip) ?? new DidSummary[0]).Select(TalsavikDid.FromDidSummary))
                {
                    Console.WriteLine($"  number {did.Name} {did.Label}");
                }
            }

            // The project is saved before any activation, so the synchronized profiles persist
            // even if a button later fails.
            project.Save(logger, projectPath);
            Console.WriteLine($"Saved the project to '{projectPath}'");

            var buttons = profileButtonLogic.GetProfileButtons(project.Sites).Select(b => new ProfileButton(b.Key, b.Value)).ToList();
            foreach (var button in buttons)
            {
                // A profile that uses planning puts its number back on the default schedule
                // instead of activating its own name.
                Console.WriteLine($"Button {button.Name}: {string.Join(", ", button.Profiles.Select(p => $"{p.Server} {p.Number} - {(p.UsePlanning ? "default schedule" : p.Name)}"))}");
            }

            if (args.Length < 3)
            {
                return 0;
            }
            var pressed = buttons.FirstOrDefault(b => b.Name == args[2]);
            if (pressed == null)
            {
                Console.WriteLine($"No profile has the button '{args[2]}'");
                return 1;
            }
            // Every profile is tried, and false means at least one of them failed.
            var activated = profileButtonLogic.ActivateProfiles(pressed.Profiles);
            Console.WriteLine(activated ? $"Activated button '{pressed.Name}'" : $"Button '{pressed.Name}' failed for some profiles, see '{NLogUtils.GetLogPath("Example")}'");
            return activated ? 0 : 1;
        }
    }
}
