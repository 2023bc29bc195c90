/*
 * Defines the per-user application data folder used for configuration and log files, and creates
 * it on request.
 */
using System;
using System.IO;

namespace Talsavik.PBX.ProfileActivator.Framework.Helpers
{
    public class Directories
    {
        public static readonly string Data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Torritec", "Talsavik.PBX.ProfileActivator");

        public static void InitializeDataDirectory()
        {
            try
            {
                // Any error is swallowed, so a later write into Data can still fail if creation
                // did not succeed.
                Directory.CreateDirectory(Data);
            }
            catch
            {
            }
        }
    }
}
