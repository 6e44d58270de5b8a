/*
 * Text helpers: replace replaces every occurrence of find in text; platformRequest hands a text
 * (an address) to the platform to open, as a MIDlet's platformRequest does.
 */
using System.Diagnostics;

namespace lib
{
    public class NinjaUtil
    {
        public static string replace(string text, string find, string replacement)
        {
            return text.Replace(find, replacement);
        }

        public static void platformRequest(string text)
        {
            Process.Start(new ProcessStartInfo(text) { UseShellExecute = true });
        }
    }
}
