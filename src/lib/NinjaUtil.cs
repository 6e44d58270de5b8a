/*
 * Text helpers: a replaces every occurrence of find in text; b hands a text (an address) to the
 * platform to open, as a MIDlet's platformRequest does.
 */
using System.Diagnostics;

namespace lib
{
    public class NinjaUtil
    {
        public static string replace(string text, string find, string replace)
        {
            return text.Replace(find, replace);
        }

        public static void platformRequest(string text)
        {
            Process.Start(new ProcessStartInfo(text) { UseShellExecute = true });
        }
    }
}
