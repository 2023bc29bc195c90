/*
 * Represents one DID profile entry as deserialized from the server's GetDIDProfiles JSON.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Talsavik.PBX.ProfileActivator.Framework.Models
{
    public class DidProfile
    {
        public Guid DIDId { get; set; }

        public Guid ProfileId { get; set; }

        public string Label { get; set; }
    }
}
