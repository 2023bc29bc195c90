// Stand-in for the phone server's web interface (HTTP, port 10010), which cannot be had here. It
// answers the corporate sites, the numbers and their profiles from a JSON data file, and keeps the
// activations in memory until it stops.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Talsavik.PBX.ProfileActivator.Framework.Stubs
{
    /// <summary>
    /// Listens on port 10010 of every site's LANStaticIP; the BRAVEVAN.PBX calls answer for the site
    /// whose address the request reached.
    /// </summary>
    public class PbxServer
    {
        public class Profile
        {
            public Guid ProfileId { get; set; }
            public string Name { get; set; }
        }

        public class Did
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public string Label { get; set; }
            public List<Profile> Profiles { get; set; } = new List<Profile>();

            /// <summary>
            /// Index of the active profile; -1 is the default schedule.
            /// </summary>
            public int ActiveIndex = -1;

            /// <summary>
            /// What is active now: the active profile's name, or the default schedule.
            /// </summary>
            public string Handling => ActiveIndex == -1 ? "Default schedule" : Profiles[ActiveIndex].Name;
        }

        public class Site
        {
            public int SiteId { get; set; }
            public string CompanyName { get; set; }
            public string DNS { get; set; }
            public string LANStaticIP { get; set; }
            public Guid Guid { get; set; }
            public List<Did> Dids { get; set; } = new List<Did>();
        }

        private readonly Site[] _sites;
        private readonly HttpListener _listener = new HttpListener();

        public PbxServer(string json)
        {
            _sites = JsonSerializer.Deserialize<Site[]>(json);
            foreach (var site in _sites)
            {
                _listener.Prefixes.Add($"http://{site.LANStaticIP}:10010/");
            }
        }

        public static void Main(string[] args)
        {
            var server = new PbxServer(File.ReadAllText(args[0]));
            server.Start();
            Console.WriteLine($"PbxServer ready on port 10010 of {string.Join(", ", server._sites.Select(s => s.LANStaticIP))}");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    // Stop closes the listener, which ends the wait for a request.
                    return;
                }
                var (status, text) = Answer(context.Request);
                var body = Encoding.UTF8.GetBytes(text);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private (int, string) Answer(HttpListenerRequest request)
        {
            var method = request.QueryString["method"];
            var didName = request.QueryString["did_name"];
            if (request.Url.AbsolutePath == "/BRAVEVAN.Common" && method == "GetCorporateSites")
            {
                return (200, JsonSerializer.Serialize(_sites.Select(s => new { s.SiteId, s.CompanyName, s.DNS, s.LANStaticIP, s.Guid })));
            }
            var site = _sites.FirstOrDefault(s => s.LANStaticIP == request.LocalEndPoint.Address.ToString());
            if (request.Url.AbsolutePath != "/BRAVEVAN.PBX" || site == null)
            {
                return (404, $"[Unknown call {request.Url.PathAndQuery}]");
            }
            if (method == "GetDIDsSummary")
            {
                return (200, JsonSerializer.Serialize(site.Dids.Select(d => new { d.Id, d.Name, d.Label, d.Handling })));
            }
            var dids = site.Dids.Where(d => d.Name == didName || (didName == "*" && method == "GetDIDProfiles")).ToList();
            if (dids.Count == 0)
            {
                return (404, $"[Unknown did '{didName}']");
            }
            if (method == "GetDIDProfiles")
            {
                return (200, JsonSerializer.Serialize(dids.SelectMany(d => d.Profiles.Select(p => new { DIDId = d.Id, p.ProfileId, Label = $"{d.Name} - {p.Name}" }))));
            }
            var did = dids[0];
            int index;
            if (method == "ActivateDIDProfileByName")
            {
                index = did.Profiles.FindIndex(p => p.Name == request.QueryString["profile_name"]);
                if (index == -1)
                {
                    return (404, $"[Unknown profile for did '{didName}']");
                }
            }
            else if (method != "ActivateDIDProfile" || !int.TryParse(request.QueryString["profile_index"], out index) || index < -1 || index >= did.Profiles.Count)
            {
                return (404, $"[Unknown profile for did '{didName}']");
            }
            did.ActiveIndex = index;
            Console.WriteLine($"{site.LANStaticIP}: did '{did.Name}' now follows '{did.Handling}'");
            return (200, $"[{did.Name}: {did.Handling}]");
        }
    }
}
