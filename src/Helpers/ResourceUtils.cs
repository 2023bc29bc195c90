/*
 * Reads embedded assembly resources by their full manifest name, as a stream or as text.
 */
using System.IO;
using System.Reflection;

namespace Talsavik.PBX.ProfileActivator.Framework.Helpers
{
    public static class ResourceUtils
    {
        public static Stream LoadFile(string name, Assembly assembly)
        {
            return assembly.GetManifestResourceStream(name);
        }

        public static string LoadTextFile(string name, Assembly assembly)
        {
            // GetManifestResourceStream returns null for an unknown name, which makes the
            // StreamReader constructor throw ArgumentNullException.
            using (var s = LoadFile(name, assembly))
            using (var sr = new StreamReader(s))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
