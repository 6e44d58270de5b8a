/*
 * Java runtime helpers that the ported code calls: console output, stream reads, the clock and a
 * calendar over it.
 */
using System;
using System.IO;

public class SupportClass
{
    public static void WriteLine(string s)
    {
        Console.WriteLine(s);
    }

    public static void WriteStackTrace(Exception e)
    {
        Console.Error.WriteLine(e);
    }

    /// <summary>
    /// Reads up to count bytes into target from start; -1 at the end of the stream.
    /// </summary>
    public static int ReadInput(Stream s, byte[] target, int start, int count)
    {
        if (count == 0)
        {
            return 0;
        }
        int n = s.Read(target, start, count);
        return n == 0 ? -1 : n;
    }

    public static long CurrentTimeMillis()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// Java's Calendar in the local time zone, with its field numbers: 1 year, 2 month from 0,
    /// 5 day of the month, 11 hour of the day, 12 minute.
    /// </summary>
    public class CalendarClass
    {
        private DateTime time;

        public void SetTimeInMilliseconds(long ms)
        {
            time = DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime;
        }

        public int Get(int field)
        {
            switch (field)
            {
                case 1:
                    return time.Year;
                case 2:
                    return time.Month - 1;
                case 5:
                    return time.Day;
                case 11:
                    return time.Hour;
                case 12:
                    return time.Minute;
            }
            throw new ArgumentOutOfRangeException("field");
        }
    }
}
