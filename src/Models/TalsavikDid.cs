/*
 * Holds a DID's id, name and label, copied from a server summary.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Talsavik.PBX.ProfileActivator.Framework.Models
{
    public class TalsavikDid
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Label { get; set; }

        /// <summary>
        /// Handling is not carried over.
        /// </summary>
        public static TalsavikDid FromDidSummary(DidSummary did) => new TalsavikDid { Id = did.Id, Name = did.Name, Label = did.Label };
    }
}
