/*
 * Holds one site record as deserialized from a server's corporate-sites JSON, including network
 * addressing, identity, package list, locale data and the result of a reachability check.
 */
using System;
using System.Net.NetworkInformation;

namespace BRAVEVAN.Common.Interfaces
{
    public class SiteData
    {
        public int SiteId { get; set; }

        public string CompanyName { get; set; }

        public string WANPrivateIP { get; set; }

        public string LANStaticIP { get; set; }

        public string LANNetmask { get; set; }

        public string DNS { get; set; }

        public Guid Guid { get; set; }

        public bool This { get; set; }

        public string[] Packages { get; set; }

        public string CountryCode { get; set; }

        public string TZData { get; set; }

        /// <summary>
        /// With the default System.Text.Json options, this ping-status enum is read from a numeric
        /// JSON value.
        /// </summary>
        public IPStatus Status { get; set; }

        public long RoundtripTime { get; set; }
    }
}
