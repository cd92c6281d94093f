/*
 * Singleton clock that gives the seconds since the Unix epoch in UTC, converts such seconds back
 * to a DateTime, and fires PassOneSecond with the current time once per elapsed second.
 */
using System;
using Random = UnityEngine.Random;

/***************************************************************************************************
 * 
 * 客服端提供的世界时间实体类
 * 
 **************************************************************************************************/
public class SystemClock : MonoSingleton<SystemClock>
{
  public DateTime StartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

  public double Now
  {
    get
    {
      return (DateTime.UtcNow - StartTime).TotalSeconds;
    }
  }

  public DateTime SecondToDateTime(double second)
  {
    long ticks = (long)(second * TimeSpan.TicksPerSecond);
    return StartTime + new TimeSpan(ticks);
  }
    public int day()
    {
        // Returns the day of the month in local time, not UTC.
        return DateTime.Now.Day;
    }

    private float _sumTime;

    void Update()
    {
        _sumTime += UnityEngine.Time.deltaTime;
        // Catches up after long frames: a 2.3 s frame fires the event twice and keeps 0.3 s for
        // later.
        while (_sumTime >= 1)
        {
            _sumTime--;
            EventManager.Fire(EventManagerType.PassOneSecond, Now);
        }
    }
}
