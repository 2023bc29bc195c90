/*
 * Holds the server name and configured sites, and saves or loads them as indented JSON files.
 */
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Talsavik.PBX.ProfileActivator.Framework.Models
{
    public class Project
    {
        /// <summary>
        /// Being a private field, the options object is not itself serialized. Only public
        /// properties reach the file.
        /// </summary>
        private readonly JsonSerializerOptions _jsonSerializerOptions = new JsonSerializerOptions { WriteIndented = true };

        public string Server { get; set; }

        /// <summary>
        /// Defaults to an empty array so a new project has no null Sites.
        /// </summary>
        public TalsavikSite[] Sites { get; set; } = new TalsavikSite[0];

        /// <summary>
        /// Errors are logged and swallowed, so the caller gets no signal that saving failed.
        /// </summary>
        public void Save(ILogger logger, string path)
        {
            try
            {
                var jsonString = JsonSerializer.Serialize(this, _jsonSerializerOptions);
                File.WriteAllText(path, jsonString);
            }
            catch (Exception exc)
            {
                logger?.LogError(exc, $"Error saving project to '{path}': {exc.Message}");
            }
        }

        /// <summary>
        /// Returns null on a missing file, an I/O error or invalid JSON. Default options read back
        /// the same property names that Save writes.
        /// </summary>
        public static Project Load(ILogger logger, string path)
        {
            try
            {
                var jsonString = File.ReadAllText(path);
                return JsonSerializer.Deserialize<Project>(jsonString);
            }
            catch (Exception exc)
            {
                logger?.LogError(exc, $"Error loading project from '{path}': {exc.Message}");
                return null;
            }
        }
    }
}
