/*
 * Represents one activatable DID profile together with its server. Number and name come from
 * splitting the server's profile label. UI-only properties are excluded from JSON.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Talsavik.PBX.ProfileActivator.Framework.Models
{
    public class TalsavikProfile
    {
        public string Server { get; set; }

        public Guid DidId { get; set; }

        public Guid ProfileId { get; set; }

        public string Number { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Holds button names separated by newlines, which ProfileButtonBusinessLogic splits into
        /// keys.
        /// </summary>
        public string Buttons { get; set; }

        public bool UsePlanning { get; set; }

        [JsonIgnore]
        public bool UsePlanningVisible { get; set; }

        [JsonIgnore]
        public object Color { get; set; }

        /// <summary>
        /// Splits the label at the first " - ". For example, "100 - Night" gives Number "100" and
        /// Name "Night", and "100 - A - B" gives Name "A - B". A label without the separator
        /// throws, and a null label causes a NullReferenceException.
        /// </summary>
        public static TalsavikProfile FromDidProfile(string server, DidProfile profile)
        {
            int labelSeparatorIndex = profile.Label.IndexOf(" - ");
            if (labelSeparatorIndex == -1)
            {
                throw new Exception($"Unsupported did profile label '{profile.Label}'");
            }
            return new TalsavikProfile
            {
                Server = server,
                DidId = profile.DIDId,
                ProfileId = profile.ProfileId,
                Number = profile.Label.Substring(0, labelSeparatorIndex),
                Name = profile.Label.Substring(labelSeparatorIndex + 3),
            };
        }
    }
}
