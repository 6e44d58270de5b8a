/*
 * The captions and unit names that the client shows.
 */
namespace main
{
    public class CString
    {
        /// <summary>
        /// Static and writable: replacing one changes captions made afterwards, while a Command
        /// built earlier keeps the string it was given.
        /// </summary>
        public static string close = "Close";
        public static string clear = "Clear";
        public static string ok = "OK";
        public static string noExpiry = "No expiry";
        public static string month = "month";
        public static string week = "week";
        public static string day = "day";
        public static string hour = "hour";
        public static string minute = "minute";
    }
}
