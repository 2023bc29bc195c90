/*
 * Represents one DID entry as deserialized from the server's GetDIDsSummary JSON.
 */
using System;

namespace Talsavik.PBX.ProfileActivator.Framework.Models
{
    public class DidSummary
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Label { get; set; }

        public string Handling { get; set; }
    }
}
