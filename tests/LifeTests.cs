/*
 * Checks life recovery by backdating the countdown: StartWithLives sets the count and a
 * CountDownTime secondsAgo before now, and GetLifeCount then includes the lives recovered since.
 */
using UnityEngine;
using Xunit;

public class LifeTests
{
    static MLifeManager StartWithLives(int count, double secondsAgo)
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 2));
        MLifeManager lives = BaseManager<MLifeManager>.Instance;
        lives.life.LifeCount = count;
        lives.life.CountDownTime = MonoSingleton<SystemClock>.Instance.Now - secondsAgo;
        return lives;
    }

    [Fact]
    public void OneLifeComesBackEachRecoverTime()
    {
        // Two full recovery periods plus 100 s: 1 + 2 = 3 lives, with 100 s of the next period
        // already used.
        MLifeManager lives = StartWithLives(1, 2 * MLife.LifeRecoverTime + 100);

        Assert.Equal(3, lives.GetLifeCount());
        Assert.InRange(lives.RemainRecoverSecond, MLife.LifeRecoverTime - 101, MLife.LifeRecoverTime - 99);
    }

    [Fact]
    public void RecoveryStopsAtTheMaximum()
    {
        MLifeManager lives = StartWithLives(4, 10 * MLife.LifeRecoverTime);

        Assert.Equal(MLife.LifeMaxCount, lives.GetLifeCount());
        Assert.True(lives.LifeFull());
        Assert.Equal(0, lives.RemainRecoverSecond);
    }
}
