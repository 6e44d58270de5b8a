/*
 * Bundled resources and the record store. Both live beside the program: resources at their own
 * path under the program's folder, records in its folder rms/, one file a record holding its value
 * as text, so a setting survives a restart and can be written by hand.
 */
using System;
using System.IO;

namespace lib
{
    public class Rms
    {
        /// <summary>
        /// Opens a bundled resource for reading; a leading '/' is dropped, and a missing resource
        /// throws FileNotFoundException.
        /// </summary>
        public static Stream getResourceAsStream(string name)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, name.TrimStart('/')));
        }

        private static string record(string key)
        {
            return Path.Combine(AppContext.BaseDirectory, "rms", key);
        }

        /// <summary>
        /// The record's text without surrounding blanks, or null when there is none.
        /// </summary>
        public static string loadRMSString(string key)
        {
            try
            {
                return File.ReadAllText(record(key)).Trim();
            }
            catch (IOException)
            {
                return null;
            }
        }

        /// <summary>
        /// -1 when there is no record or it is not a whole number.
        /// </summary>
        public static int loadRMSInt(string key)
        {
            int value;
            return int.TryParse(loadRMSString(key), out value) ? value : -1;
        }

        public static void saveRMSInt(string key, int value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(record(key)));
            File.WriteAllText(record(key), Convert.ToString(value));
        }
    }
}
