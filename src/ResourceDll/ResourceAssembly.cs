using System.IO;
using System.Reflection;

namespace InstallationAssistant.ResourceDll
{
    /// <summary>
    /// Reads the resources embedded in this assembly.
    /// </summary>
    internal static class ResourceAssembly
    {
        /// <summary>
        /// Loads the assembly embedded under this name; null when there is none.
        /// </summary>
        public static Assembly LoadDll(string resourceName)
        {
            using (Stream stream = LoadToStream(resourceName))
            {
                if (stream == null)
                    return null;

                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);
                return Assembly.Load(data);
            }
        }

        /// <summary>
        /// The stream of the resource embedded under this name; null when there is none.
        /// </summary>
        public static Stream LoadToStream(string resourceName)
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
        }
    }
}
