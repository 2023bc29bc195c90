/*
 * Calls a PBX server's HTTP JSON interface to read DID summaries and DID profiles, and to activate
 * a profile by name or by index. Each method builds a URL from a template, downloads it
 * synchronously with a new WebClient, and catches every exception. Read methods return null on
 * failure. Activation methods return false on failure. Only the read methods parse the response;
 * the activation methods count any completed request as success.
 */
using Talsavik.PBX.ProfileActivator.Framework.Models;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Net;
using System.Reflection.Metadata.Ecma335;
using System.Text;
using System.Text.Json;

namespace Talsavik.PBX.ProfileActivator.Framework.Business
{
    public class TalsavikPbxBusinessLogic
    {
        private ILogger _logger = null;
        /// <summary>
        /// {0} is the server host, inserted unescaped; DID and profile values are escaped by the
        /// callers before formatting.
        /// </summary>
        private const string Url_GetDids = "http://{0}:10010/BRAVEVAN.PBX?invoke&json&method=GetDIDsSummary";
        private const string Url_GetDidProfiles = "http://{0}:10010/BRAVEVAN.PBX?invoke&json&method=GetDIDProfiles&did_name={1}";
        private const string Url_ActivateDidProfileByIndex = "http://{0}:10010/BRAVEVAN.PBX?invoke&json&method=ActivateDIDProfile&did_name={1}&profile_index={2}";
        private const string Url_ActivateDidProfileByName = "http://{0}:10010/BRAVEVAN.PBX?invoke&json&method=ActivateDIDProfileByName&did_name={1}&profile_name={2}";

        public TalsavikPbxBusinessLogic(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<TalsavikPbxBusinessLogic>();
        }

        public DidSummary[] GetDids(string server)
        {
            try
            {
                // DownloadData throws a WebException on connection failures and non-success HTTP
                // statuses, which the catch turns into a null result.
                using var webClient = new WebClient();
                var data = webClient.DownloadData(string.Format(Url_GetDids, server));

                var dids = JsonSerializer.Deserialize<DidSummary[]>(Encoding.UTF8.GetString(data));
                _logger.LogInformation($"Read {dids.Length} did(s) from '{server}'");

                return dids;
            }
            catch (Exception exc)
            {
                _logger?.LogError(exc, $"Error reading dids from '{server}': {exc.Message}");
                return null;
            }
        }

        public DidProfile[] GetAllDidProfiles(string server)
        {
            // Sends "*" as the did_name parameter instead of a specific DID name.
            return GetDidProfiles(server, "*");
        }

        /// <summary>
        /// Returns the deserialized array, or null if the request or parsing fails, or if the body
        /// is JSON null, because Length then throws.
        /// </summary>
        public DidProfile[] GetDidProfiles(string server, string did)
        {
            try
            {
                using var webClient = new WebClient();
                var data = webClient.DownloadData(string.Format(Url_GetDidProfiles, server, Uri.EscapeDataString(did)));

                var profiles = JsonSerializer.Deserialize<DidProfile[]>(Encoding.UTF8.GetString(data));
                _logger.LogInformation($"Read {profiles.Length} profile(s) from '{server}' for did '{did}'");

                return profiles;
            }
            catch (Exception exc)
            {
                _logger?.LogError(exc, $"Error reading profiles from '{server}' for did '{did}': {exc.Message}");
                return null;
            }
        }

        /// <summary>
        /// Activates by profile name. True only means the request completed without an exception;
        /// the response body is not examined.
        /// </summary>
        public bool ActivateDidProfile(string server, string did, string profile)
        {
            try
            {
                using var webClient = new WebClient();
                var data = webClient.DownloadData(string.Format(Url_ActivateDidProfileByName, server, Uri.EscapeDataString(did), Uri.EscapeDataString(profile)));

                // Result with [] brakets, that is not JSON...
                Encoding.UTF8.GetString(data);

                _logger.LogInformation($"Activated profile '{profile}' for did '{did}' from '{server}'");
                return true;
            }
            catch (Exception exc)
            {
                _logger?.LogError(exc, $"Error activating profile '{profile}' for did '{did}' from '{server}': {exc.Message}");
                return false;
            }
        }

        /// <summary>
        /// Uses the by-index URL with the fixed profile_index -1, not a name. Success has the same
        /// meaning as in ActivateDidProfile.
        /// </summary>
        public bool ActivateDefaultDidProfile(string server, string did)
        {
            try
            {
                using var webClient = new WebClient();
                var data = webClient.DownloadData(string.Format(Url_ActivateDidProfileByIndex, server, Uri.EscapeDataString(did), -1));

                // Result with [] brakets, that is not JSON...
                Encoding.UTF8.GetString(data);

                _logger.LogInformation($"Activated default profile for did '{did}' from '{server}'");
                return true;
            }
            catch (Exception exc)
            {
                _logger?.LogError(exc, $"Error activating default profile for did '{did}' from '{server}': {exc.Message}");
                return false;
            }
        }
    }
}
