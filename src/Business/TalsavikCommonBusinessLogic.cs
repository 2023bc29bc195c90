/*
 * Fetches the list of corporate sites from a given server over HTTP and deserializes the JSON body
 * into SiteData records. Failures are logged and reported as a null return.
 */
using BRAVEVAN.Common.Interfaces;
using Microsoft.Extensions.Logging;
using System;
using System.Net;
using System.Text;
using System.Text.Json;

namespace Talsavik.PBX.ProfileActivator.Framework.Business
{
    public class TalsavikCommonBusinessLogic
    {
        private ILogger _logger = null;
        /// <summary>
        /// {0} receives the server host as passed, without escaping.
        /// </summary>
        private const string Url_GetCorporateSites = "http://{0}:10010/BRAVEVAN.Common?invoke&json&method=GetCorporateSites";

        public TalsavikCommonBusinessLogic(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<TalsavikCommonBusinessLogic>();
        }

        public SiteData[] GetSites(string server)
        {
            try
            {
                using var webClient = new WebClient();
                var data = webClient.DownloadData(string.Format(Url_GetCorporateSites, server));

                // A JSON body of null makes reading Length throw, so the catch returns null.
                var sites = JsonSerializer.Deserialize<SiteData[]>(Encoding.UTF8.GetString(data));
                _logger.LogInformation($"Read {sites.Length} sites from '{server}'");

                // Callers must treat null as failure, because every exception, including network
                // errors and malformed JSON, is caught.
                return sites;
            }
            catch (Exception exc)
            {
                _logger?.LogError(exc, $"Error reading corporate sites from '{server}': {exc.Message}");
                return null;
            }
        }
    }
}
