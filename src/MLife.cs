/*
 * Keeps life state in PlayerPrefs: the life count, when the recovery countdown started, and an
 * infinite-life start time and span. Setting LifeCount below LifeMaxCount (5) restarts the
 * countdown at the SystemClock's current time, while reaching the maximum deletes the countdown
 * key. The countdown time is stored as a double string and clamped on read and write so it never
 * lies ahead of the clock.
 */
using UnityEngine;

public class MLife
{
    public static int LifeMaxCount = 5;
    public static int LifeRecoverTime = 900;
    public static string InfiniteLifeStartTimeKey = "InfiniteLifeStartTime";
    public static string InfiniteLifeTimeSpanKey = "InfiniteLifeTimeSpanKey";
    public static string LifeCountKey = "LifeCountKey";
    public static string CountDownTimeKey = "CountDownTimeKey";

    private int lifeCount;

    /// <summary>
    /// 无限生命开始时间
    /// </summary>
    public double InfiniteLifeStartTime
    {
        get
        {
            string time = PlayerPrefs.GetString(InfiniteLifeStartTimeKey, string.Empty);
            if (string.IsNullOrEmpty(time))
            {
                return 0;
            }
            // double.Parse throws on a malformed stored string, whereas the CountDownTime getter
            // uses TryParse.
            return double.Parse(time);
        }
        set
        {
            PlayerPrefs.SetString(InfiniteLifeStartTimeKey, value.ToString());
        }
    }

    public int InfiniteLifeTimeSpan
    {
        get
        {
            return PlayerPrefs.GetInt(InfiniteLifeTimeSpanKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(InfiniteLifeTimeSpanKey, value);
        }
    }

    /// <summary>
    /// 生命计数缓存
    /// </summary>
    public int LifeCount
    {
        get
        {
            // A missing key means a fresh player, who starts at LifeMaxCount (5). Nothing is
            // written in that case.
            if (PlayerPrefs.HasKey(LifeCountKey))
            {
                return PlayerPrefs.GetInt(LifeCountKey, 0);
            }
            else
            {
                lifeCount = LifeMaxCount;
                return lifeCount;
            }
        }
        set
        {
            PlayerPrefs.SetInt(LifeCountKey, value);
            // At or above the maximum, the countdown is cleared. Below it, every write restarts
            // the countdown from now; for example, going from 3 lives to 2 replaces the earlier
            // start time.
            if (value >= LifeMaxCount)
            {
                PlayerPrefs.DeleteKey(CountDownTimeKey);
            }
            else
            {
                lifeCount = value;
                CountDownTime = MonoSingleton<SystemClock>.Instance.Now;
            }
        }
    }

    /// <summary>
    /// 倒计时开始时间
    /// </summary>
    public double CountDownTime
    {
        get
        {
            string time = PlayerPrefs.GetString(CountDownTimeKey, string.Empty);
            // When the key is missing, this stores the current time and returns it, so the first
            // read starts the countdown.
            if (string.IsNullOrEmpty(time))
            {
                CountDownTime = MonoSingleton<SystemClock>.Instance.Now;
                return MonoSingleton<SystemClock>.Instance.Now;
            }
            else
            {
                double countDownTime;
                bool parseRes = double.TryParse(time, out countDownTime);
                if (parseRes)
                {
                    // A saved start later than the clock, such as after the device clock moved
                    // back, is returned as now. The stored string is left unchanged.
                    if (countDownTime > MonoSingleton<SystemClock>.Instance.Now)
                    {
                        countDownTime = MonoSingleton<SystemClock>.Instance.Now;
                    }
                    return countDownTime;
                }
                else
                {
                    // A string that cannot be parsed is overwritten with the current time.
                    CountDownTime = MonoSingleton<SystemClock>.Instance.Now;
                    return MonoSingleton<SystemClock>.Instance.Now;
                }
            }
        }
        set
        {
            // Values later than now are clamped to now before saving.
            if (value > MonoSingleton<SystemClock>.Instance.Now)
            {
                value = MonoSingleton<SystemClock>.Instance.Now;
            }
            PlayerPrefs.SetString(CountDownTimeKey, value.ToString());
        }
    }
}
