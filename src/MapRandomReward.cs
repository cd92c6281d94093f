/*
 * Rolls one map reward from seven weighted outcomes whose weights are set in Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class MapRandomReward : RandomReward
{
		public MapRandomReward()
		{
		}

		protected override void Init()
		{
				// The cumulative bounds become 0.2, 0.3, 0.6, 0.65, 0.75, 0.8 and 1.0. A roll of
				// 0.62 falls past 0.6 and under 0.65, so it yields one prop from PropHammer to
				// PropClover.
				rawRatios = new float[]{
                0.2f,
                0.1f,
                0.3f,
                0.05f,
                0.1f,
                0.05f,
                0.2f
        };
				base.Init();
		}

		public override Dictionary<int, int> RandowReward()
		{
				// Init runs on every roll and resets rawRatios, so values passed to setRatio are
				// replaced before each draw.
				Init();
				var rewards = new Dictionary<int, int>();
				var curRatio = UnityEngine.Random.Range(0f, 1f);
				if (curRatio < Ratios[0])
				{
						// Integer Random.Range excludes the top, so coins run from 20 to 49.
						rewards.Add((int)MRandomItemType.Coin, UnityEngine.Random.Range(10 * 2, 25 * 2));  // 两倍的奖励
				}
				else if (curRatio < Ratios[1])
				{
						rewards.Add((int)MRandomItemType.Life, 1);
				}
				else if (curRatio < Ratios[2])
				{
						rewards.Add(UnityEngine.Random.Range((int)MRandomItemType.PropRocket, (int)MRandomItemType.PropMagnet + 1), 1);
				}
				else if (curRatio < Ratios[3])
				{
						rewards.Add(UnityEngine.Random.Range((int)MRandomItemType.PropHammer, (int)MRandomItemType.PropClover + 1), 1);
				}
				else if (curRatio < Ratios[4])
				{
						rewards.Add((int) MRandomItemType.PropClover2, 1);
				}
				else if (curRatio < Ratios[5])
				{
						rewards.Add((int) MRandomItemType.PropClover3, 1);
				}
				else if (curRatio < Ratios[6])
				{
						// The amount for InfiniteLife runs from 5 to 20.
						rewards.Add((int)MRandomItemType.InfiniteLife, UnityEngine.Random.Range(5, 21));
				}
				return rewards;
		}
}
