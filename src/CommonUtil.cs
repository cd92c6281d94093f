using System;
using System.Text;

/// <summary>
/// Time formatting and string helpers.
/// </summary>
public static class CommonUtil
{
    /// <summary>
    /// Countdown text: "mm:ss", or "hh:mm:ss" from one hour on; negative counts as 0.
    /// </summary>
    public static string SecondToTimeFormat(int second)
    {
        second = Math.Max(0, second);
        int hours = second / 3600;
        int minutes = second % 3600 / 60;
        int seconds = second % 60;
        if (hours > 0)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
        }
        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    /// <summary>
    /// Countdown text that can span days: "1d 02:03:04", or as SecondToTimeFormat under a day.
    /// </summary>
    public static string FormatTimeAsDay(int second)
    {
        second = Math.Max(0, second);
        int days = second / 86400;
        if (days > 0)
        {
            int rest = second % 86400;
            return string.Format("{0}d {1:00}:{2:00}:{3:00}", days, rest / 3600, rest % 3600 / 60, rest % 60);
        }
        return SecondToTimeFormat(second);
    }

    public static byte[] ToBytes(this string str)
    {
        return Encoding.UTF8.GetBytes(str);
    }

    public static string ToBase64String(this string str)
    {
        return Convert.ToBase64String(str.ToBytes());
    }
}
