using Talsavik.PBX.ProfileActivator.Framework.Stubs;
using System;
using System.IO;
using Xunit;

namespace Talsavik.PBX.ProfileActivator.Framework.Tests
{
    /// <summary>
    /// Starts the stand-in phone server with the sample sites moved to loopback addresses of the
    /// tests' own, so that a stand-in started by hand on the sample addresses does not clash.
    /// </summary>
    public class PbxServerFixture : IDisposable
    {
        public const string Harbour = "127.0.10.1";
        public const string Airport = "127.0.10.2";
        public const string Nowhere = "127.0.10.9";

        private readonly PbxServer _server;

        public PbxServerFixture()
        {
            _server = new PbxServer(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sites.json")).Replace("\"127.0.0.", "\"127.0.10."));
            _server.Start();
        }

        public void Dispose()
        {
            _server.Stop();
        }
    }

    [CollectionDefinition(nameof(PbxServerFixture))]
    public class PbxServerCollection : ICollectionFixture<PbxServerFixture>
    {
    }
}
