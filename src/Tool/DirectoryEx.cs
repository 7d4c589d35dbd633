/*
 * Finds a directory path that does not exist yet, without creating the directory itself.
 */
using System.IO;

namespace InstallationAssistant.Tool
{
    internal class DirectoryEx
    {
        #region Static Methods

        /// <summary>
        /// If the path exists, it is deleted recursively when deleteExisting is set. If deletion
        /// fails or is not allowed, a numbered sibling name is returned instead.
        /// </summary>
        public static string GetUniqueEmptyDirectory(string path, bool deleteExisting)
        {
            //Is there another directory with the same name?
            if (Directory.Exists(path))
            {
                //Delete it (should be empty)
                if (deleteExisting)
                {
                    try
                    {
                        Directory.Delete(path, true);
                    }
                    catch
                    {
                        path = GetUniqueDirectoryName(path);
                    }
                }
                else
                {
                    path = GetUniqueDirectoryName(path);
                }
            }
            return path;
        }

        /// <summary>
        /// Suffixes are always built from the original path: with C:\tmp\x and C:\tmp\x_1 present,
        /// the result is C:\tmp\x_2.
        /// </summary>
        public static string GetUniqueDirectoryName(string path)
        {
            int cnt = 1;
            string returnValue = path;

            while (Directory.Exists(returnValue))
            {
                returnValue = string.Format(@"{0}_{1}", path, cnt++);
            }

            return returnValue;
        }
        #endregion
    }
}
