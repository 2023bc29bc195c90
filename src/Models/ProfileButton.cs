/*
 * Pairs a button name with the profiles it activates, in a collection that UI bindings can
 * observe.
 */
using Talsavik.PBX.ProfileActivator.Framework.Helpers;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Talsavik.PBX.ProfileActivator.Framework.Models
{
    public class ProfileButton
    {
        public string Name { get; set; }

        public RangeObservableCollection<TalsavikProfile> Profiles { get; set; } = new RangeObservableCollection<TalsavikProfile>();

        public ProfileButton()
        {
        }

        /// <summary>
        /// AddRange throws ArgumentNullException if profiles is null. Clear raises its own Reset
        /// before the bulk add.
        /// </summary>
        public ProfileButton(string name, IEnumerable<TalsavikProfile> profiles)
        {
            Name = name;

            Profiles.Clear();
            Profiles.AddRange(profiles);
        }
    }
}
