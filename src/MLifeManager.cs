using System;

/// <summary>
/// Lives: MLife holds the stored state; one life comes back every MLife.LifeRecoverTime
/// seconds counted from life.CountDownTime, worked out whenever the count is read.
/// </summary>
public class MLifeManager : BaseManager<MLifeManager>
{
    public MLife life = new MLife();

    public int GetLifeCount()
    {
        Recover();
        return life.LifeCount;
    }

    public bool LifeFull()
    {
        return GetLifeCount() >= MLife.LifeMaxCount;
    }

    /// <summary>
    /// Seconds until the next life comes back; 0 when full.
    /// </summary>
    public int RemainRecoverSecond
    {
        get
        {
            if (LifeFull())
            {
                return 0;
            }
            double passed = MonoSingleton<SystemClock>.Instance.Now - life.CountDownTime;
            return Math.Max(0, (int)Math.Ceiling(MLife.LifeRecoverTime - passed));
        }
    }

    /// <summary>
    /// Without overCap the count stops at MLife.LifeMaxCount (a count already above it is kept).
    /// </summary>
    public void AddLife(int n, bool overCap = false)
    {
        int count = GetLifeCount();
        int added = count + n;
        if (!overCap)
        {
            added = Math.Min(added, Math.Max(count, MLife.LifeMaxCount));
        }
        life.LifeCount = added;
    }

    public void ConsumeLife(int n)
    {
        life.LifeCount = Math.Max(0, GetLifeCount() - n);
    }

    /// <summary>
    /// Adds the lives earned since the countdown start; the part of a period not yet used stays
    /// counted.
    /// </summary>
    private void Recover()
    {
        int count = life.LifeCount;
        if (count >= MLife.LifeMaxCount)
        {
            return;
        }
        double start = life.CountDownTime;
        int back = (int)((MonoSingleton<SystemClock>.Instance.Now - start) / MLife.LifeRecoverTime);
        if (back <= 0)
        {
            return;
        }
        count = Math.Min(count + back, MLife.LifeMaxCount);
        life.LifeCount = count;
        if (count < MLife.LifeMaxCount)
        {
            life.CountDownTime = start + (double)back * MLife.LifeRecoverTime;
        }
    }
}
