/*
 * Groups site profiles by the button names each one lists, and activates a chosen set of profiles
 * on their servers. Each profile's Buttons text is split into lines, and the profile is filed
 * under every line as a key. The resulting lists feed ActivateProfiles, which picks one of two
 * activation calls per profile.
 */
using Talsavik.PBX.ProfileActivator.Framework.Models;
using System;
using System.Collections.Generic;

namespace Talsavik.PBX.ProfileActivator.Framework.Business
{
    public class ProfileButtonBusinessLogic
    {
        private readonly TalsavikPbxBusinessLogic _talsavikPbx;

        public ProfileButtonBusinessLogic(TalsavikPbxBusinessLogic talsavikPbx)
        {
            _talsavikPbx = talsavikPbx;
        }

        /// <summary>
        /// The result maps a button name to every profile listing it. For example, Buttons
        /// "Day\r\nNight" on Windows files the profile under both "Day" and "Night". Keys are
        /// case-sensitive, and whitespace-only lines are kept as keys.
        /// </summary>
        public Dictionary<string, List<TalsavikProfile>> GetProfileButtons(IEnumerable<TalsavikSite> sites)
        {
            var profileButtons = new Dictionary<string, List<TalsavikProfile>>();
            foreach (var site in sites)
            {
                foreach (var profile in site.Profiles)
                {
                    if (!string.IsNullOrWhiteSpace(profile.Buttons))
                    {
                        var buttonNames = profile.Buttons.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var button in buttonNames)
                        {
                            if (!profileButtons.ContainsKey(button))
                            {
                                profileButtons[button] = new List<TalsavikProfile>();
                            }

                            // A name repeated within one profile adds that profile twice to the
                            // same list.
                            profileButtons[button].Add(profile);
                        }
                    }
                }
            }
            return profileButtons;
        }

        /// <summary>
        /// Returns true for an empty sequence, and false if any activation call reports failure.
        /// </summary>
        public bool ActivateProfiles(IEnumerable<TalsavikProfile> profiles)
        {
            bool successful = true;
            foreach (var profile in profiles)
            {
                if (profile.UsePlanning)
                {
                    // The non-short-circuit &= still sends the call for every remaining profile
                    // after a failure.
                    successful &= _talsavikPbx.ActivateDefaultDidProfile(profile.Server, profile.Number);
                }
                else
                {
                    successful &= _talsavikPbx.ActivateDidProfile(profile.Server, profile.Number, profile.Name);
                }
            }
            return successful;
        }
    }
}
