/*
 * Models a PBX site whose DID profile list is reloaded from the PBX and then marked up for
 * display. FromSiteData builds a site from SiteData. SynchronizeProfiles fetches profiles from a
 * server chosen from baseServer and merges them into Profiles, reusing existing objects matched by
 * ProfileId and DidId. PrepareProfiles then walks Profiles in its current order, so it reflects
 * whatever order the last sync left. ProfilesVisible raises PropertyChanged only when its value
 * actually changes.
 */
using Talsavik.PBX.ProfileActivator.Framework.Business;
using Talsavik.PBX.ProfileActivator.Framework.Helpers;
using BRAVEVAN.Common.Interfaces;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.ComponentModel;
using System.Drawing;

namespace Talsavik.PBX.ProfileActivator.Framework.Models
{
    public class TalsavikSite : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    
        public TalsavikSite()
        {
        }

        public Guid Id { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public string Dns { get; set; }
        public string Ip { get; set; }
        public RangeObservableCollection<TalsavikProfile> Profiles { get; set; } = new RangeObservableCollection<TalsavikProfile>();
        private bool _profilesVisible = false;
        [JsonIgnore]
        public bool ProfilesVisible
        {
            get { return _profilesVisible; }
            set
            {
                if (_profilesVisible != value)
                {
                    _profilesVisible = value;
                    NotifyPropertyChanged(nameof(ProfilesVisible));
                }
            }
        }

        public static TalsavikSite FromSiteData(SiteData sd)
        {
            return new TalsavikSite
            {
                Id = sd.Guid,
                Number = sd.SiteId,
                Name = sd.CompanyName,
                Dns = sd.DNS,
                Ip = sd.LANStaticIP
            };
        }

        /// <summary>
        /// The new list follows the order of the loaded profiles, and earlier profiles that the
        /// load no longer returns are dropped. When a logger is given, a warning reports how many
        /// were dropped.
        /// </summary>
        public void SynchronizeProfiles(ILogger logger, TalsavikPbxBusinessLogic talsavikPbx, string baseServer)
        {
            // if we are connected to the talsavik VPN we want to use the dns of the site
            // else we want to use ip
            string server;
            // baseServer must not be null, since EndsWith is called on it directly.
            if (baseServer.EndsWith(".vpn.talsavik.example"))
            {
                server = this.Dns + ".vpn.talsavik.example";
            }
            else
            {
                server = this.Ip;
            }
            // If GetAllDidProfiles returns null, the method returns early and Profiles is left
            // unchanged rather than emptied.
            var loadedProfiles = talsavikPbx.GetAllDidProfiles(server)?.Select(p => TalsavikProfile.FromDidProfile(server, p))?.ToArray();
            if (loadedProfiles == null) return;
            List<TalsavikProfile> profiles = new List<TalsavikProfile>();
            // A copy is made so that matched items can be removed from it, leaving only the
            // profiles the load did not return.
            List<TalsavikProfile> notLoadedProfiles = new List<TalsavikProfile>(Profiles);

            foreach (var profile in loadedProfiles)
            {
                // Removing each match means that duplicate pairs in the old list pair up
                // one-to-one with duplicates in the loaded list.
                var existingProfile = notLoadedProfiles.FirstOrDefault(p => p.ProfileId == profile.ProfileId && p.DidId == profile.DidId);
                if (existingProfile == null)
                {
                    existingProfile = profile;
                }
                else
                {
                    // The existing object is kept and only Server, Name and Number are refreshed, so
                    // other state on it survives the reload.
                    notLoadedProfiles.Remove(existingProfile);
                    existingProfile.Server = profile.Server;
                    existingProfile.Name = profile.Name;
                    existingProfile.Number = profile.Number;
                }
                profiles.Add(existingProfile);
            }
            if (notLoadedProfiles.Count > 0 && logger != null)
            {
                logger.LogWarning($"Loaded {loadedProfiles.Length} and {notLoadedProfiles.Count} were not present in the list");
            }
            // Clearing and refilling keeps the same collection instance, so anything bound to
            // Profiles sees the update.
            Profiles.Clear();
            Profiles.AddRange(profiles);
        }

        /// <summary>
        /// Groups consecutive profiles with the same Number and gives the groups alternating
        /// colors. The index starts at 1, so the first group gets (1+1)%2 = 0, LightGray. For
        /// example, the Numbers A, A, B give LightGray, LightGray, DarkGray. A Number that repeats
        /// later but not next to its earlier group starts a new group.
        /// </summary>
        public void PrepareProfiles()
        {
            string previousNumber = null;
            int usePlanningColorIndex = 1;
            Color[] colors = new Color[] { Color.LightGray, Color.DarkGray};
            var firstRecord = true;
            // Loop through all profiles and fill some properties
            foreach (var profile in Profiles)
            {
                if (profile.Number != previousNumber)
                {
                    usePlanningColorIndex = (usePlanningColorIndex + 1) % 2;
                    previousNumber = profile.Number;
                    firstRecord = true;
                }
                else
                {
                    firstRecord = false;
                } 
                profile.Color = colors[usePlanningColorIndex];
                // This is true only for the first profile in each group.
                profile.UsePlanningVisible = firstRecord;
            }
        }

    }
}
