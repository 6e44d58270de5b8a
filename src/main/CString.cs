/*
 * The captions and unit names that the client shows.
 */
namespace main
{
    public class CString
    {
        public static string D = "Close";
        public static string E = "Clear";
        public static string F = "OK";
        public static string bO = "No expiry";
        public static string eP = "month";
        public static string eQ = "week";
        public static string eR = "day";
        public static string eS = "hour";
        public static string eU = "minute";
    }
}
