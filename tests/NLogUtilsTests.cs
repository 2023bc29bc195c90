/*
 * Checks the two paths of NLogUtils.Initialize. With no configuration in the data directory, it
 * writes one from a template that logs to GetLogPath and notes that in that log. With a
 * configuration already there, it leaves the file unchanged and logs through it. Each case uses a
 * fresh application name so its files cannot exist beforehand, and it deletes them in finally.
 */
using Talsavik.PBX.ProfileActivator.Framework.Helpers;
using NLog;
using System;
using System.IO;
using Xunit;

namespace Talsavik.PBX.ProfileActivator.Framework.Tests
{
    /// <summary>
    /// NLog's configuration is global, so both cases stay in one class and never run side by side.
    /// </summary>
    public class NLogUtilsTests
    {
        [Fact]
        public void InitializeWritesTheConfigFromTheTemplateAndLogsToTheApplicationLog()
        {
            var application = $"Test-{Guid.NewGuid():N}";
            var configPath = Path.Combine(Directories.Data, $"nlog-{application}.config");
            try
            {
                NLogUtils.Initialize(application);
                Assert.Contains($"fileName=\"{NLogUtils.GetLogPath(application)}\"", File.ReadAllText(configPath));

                NLogUtils.GeneralLogger.Info("A line after initialization");
                // Flushing forces pending log writes to the file before it is read.
                LogManager.Flush();
                var log = File.ReadAllText(NLogUtils.GetLogPath(application));
                // The creation message is expected in the new log, so Initialize writes it only
                // after the new configuration is active.
                Assert.Contains($"Created default NLog configuration in '{configPath}'", log);
                Assert.Contains("A line after initialization", log);
            }
            finally
            {
                File.Delete(configPath);
                File.Delete(NLogUtils.GetLogPath(application));
            }
        }

        [Fact]
        public void InitializeKeepsAnExistingConfig()
        {
            var application = $"Test-{Guid.NewGuid():N}";
            var configPath = Path.Combine(Directories.Data, $"nlog-{application}.config");
            var ownLogPath = Path.Combine(Directories.Data, $"{application}-own.log");
            // The configuration has only one file target, so a line in ownLogPath proves that this
            // file was loaded.
            var config = $"<nlog><targets><target name=\"own\" type=\"File\" fileName=\"{ownLogPath}\" /></targets><rules><logger name=\"*\" minlevel=\"Info\" writeTo=\"own\" /></rules></nlog>";
            try
            {
                // The data directory must exist before the configuration is written into it by
                // hand.
                Directories.InitializeDataDirectory();
                File.WriteAllText(configPath, config);

                NLogUtils.Initialize(application);
                LogManager.Flush();

                Assert.Equal(config, File.ReadAllText(configPath));
                Assert.Contains($"Loaded NLog configuration from '{configPath}'", File.ReadAllText(ownLogPath));
                // The absence of the application log shows that the template was not used.
                Assert.False(File.Exists(NLogUtils.GetLogPath(application)));
            }
            finally
            {
                File.Delete(configPath);
                File.Delete(ownLogPath);
            }
        }
    }
}
