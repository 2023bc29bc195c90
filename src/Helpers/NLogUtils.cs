/*
 * Sets up NLog from a per-application config file kept in the data folder. On first run, that file
 * is generated from an embedded template.
 */
using NLog;
using System;
using System.IO;
using System.Reflection;

namespace Talsavik.PBX.ProfileActivator.Framework.Helpers
{
    public class NLogUtils
    {
        public static string GetLogPath(string applicationName)
        {
            return Path.Combine(Directories.Data, $"Talsavik.PBX.ProfileActivator-{applicationName}.log");
        }

        /// <summary>
        /// Creates the folder first so the config file can be written there. An existing config
        /// file is never overwritten, so local edits survive restarts.
        /// </summary>
        public static void Initialize(string applicationName)
        {
            Directories.InitializeDataDirectory();

            string filePath = Path.Combine(Directories.Data, $"nlog-{applicationName}.config");
            bool fileCreated = false;
            if (!File.Exists(filePath))
            {
                string template = ResourceUtils.LoadTextFile("Talsavik.PBX.ProfileActivator.Framework.Resources.nlog.config.template", Assembly.GetExecutingAssembly());
                // The template's {{FILENAME}} placeholder becomes the log path from GetLogPath.
                template = template.Replace("{{FILENAME}}", GetLogPath(applicationName));

                File.WriteAllText(filePath, template);
                fileCreated = true;
            }

            LogManager.LoadConfiguration(filePath);

            // This message is logged only after LoadConfiguration, so it reaches the configured
            // targets.
            if (fileCreated)
            {
                NLogUtils.GeneralLogger.Info($"Created default NLog configuration in '{filePath}'");
            }
            NLogUtils.GeneralLogger.Info($"Loaded NLog configuration from '{filePath}'");
        }

        public static Logger GeneralLogger => LogManager.GetLogger("General");
    }
}
