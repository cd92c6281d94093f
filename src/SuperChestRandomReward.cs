/*
 * Builds the six-pair super chest pool: a coin pair, one rocket, one bomb, one magnet, and two
 * different props from PropHammer through PropClover. FinalRewardList is only emptied here.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuperChestRandomReward
{
		private const int TotalShowCard = 6;
		private static SuperChestRandomReward instance;
		public List<KeyValuePair<int, int>> RewardOriginList = new List<KeyValuePair<int, int>>();
		public List<KeyValuePair<int, int>> FinalRewardList = new List<KeyValuePair<int, int>>();

		public static SuperChestRandomReward Instance
		{
				get
				{
						if (instance == null)
								instance = new SuperChestRandomReward();
						return instance;
				}
		}

		public void Init()
		{
				RewardOriginList.Clear();
				FinalRewardList.Clear();

				// The range is 12 to 20 because the int upper bound is excluded, giving 1200 to
				// 2000 coins in steps of 100.
				int coinNum = UnityEngine.Random.Range(12, 21);
				RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.Coin, coinNum * 100));

				RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropRocket, 1));
				RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropBomb, 1));
				RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropMagnet, 1));

				int lastRandomPropType = 0;
				for (int i = 0; i < 2; ++i)
				{
						int randomPropType = UnityEngine.Random.Range((int)MRandomItemType.PropHammer, (int)MRandomItemType.PropClover + 1);
						// Rerolls until the second pick differs from the first; the range needs at
						// least two values or this loop cannot end.
						while (lastRandomPropType == randomPropType)
						{
								randomPropType = UnityEngine.Random.Range((int)MRandomItemType.PropHammer, (int)MRandomItemType.PropClover + 1);
						}
						lastRandomPropType = randomPropType;
						RewardOriginList.Add(new KeyValuePair<int, int>(randomPropType, 1));
				}
		}

		public void Clear()
		{
				RewardOriginList.Clear();
				FinalRewardList.Clear();
		}
}
