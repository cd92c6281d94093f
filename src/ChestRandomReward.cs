/*
 * Draws the cards for a treasure chest. SetChestType picks the chest kind, and CalcRewardData
 * fills a fresh pool of (item type, amount) pairs for that kind. It then moves random pairs out of
 * the pool: first into SelectCardRewardList for the cards the player gets, then into
 * RemainCardShowList for the other cards shown, five cards in all. Each drawn pair is removed from
 * the pool, so a pool entry appears at most once, though two equal pairs can both appear. The
 * output lists are appended to, not reset, so Clear has to run between chests.
 */
using System.Collections.Generic;
using UnityEngine;

// 宝箱奖励随机
public class ChestRandomReward
{
		private const int TotalShowCard = 5;
		private int PickRewardCardCount = 0;
		/// <summary>
		/// Only NormalChest, RareChest and LegendChest have pools; any other value leaves the pool
		/// empty and CalcRewardData adds nothing.
		/// </summary>
		private MTreasureChestInfo.MChestType ChestType;
		private List<KeyValuePair<int, int>> RewardOriginList = new List<KeyValuePair<int, int>>();
		public List<KeyValuePair<int, int>> SelectCardRewardList = new List<KeyValuePair<int, int>>();
		public List<KeyValuePair<int, int>> RemainCardShowList = new List<KeyValuePair<int, int>>();
		public List<KeyValuePair<int, int>> FinalRewardList = new List<KeyValuePair<int, int>>();

		public Dictionary<int, string> RewardIcon = new Dictionary<int, string>{
				{(int)MRandomItemType.Coin,"TreasureCoin"},
				{(int)MRandomItemType.Life,"TreasureLife"},
				{(int)MRandomItemType.PropRocket,"TreasureRocket"},
				{(int)MRandomItemType.PropBomb,"TreasureBomb"},
				{(int)MRandomItemType.PropMagnet,"TreasureMagent"},
				{(int)MRandomItemType.PropHammer, "TreasureHammer"},
				{(int)MRandomItemType.PropGlove, "TreasureGlove"},
				{(int)MRandomItemType.PropBigRocket, "TreasureBigRocket"},
				{(int)MRandomItemType.PropClover, "TreasureClover"},
        };

		/// <summary>
		/// Lazily created shared instance; the public constructor still allows separate instances
		/// with their own lists.
		/// </summary>
		private static ChestRandomReward instance;
		public static ChestRandomReward Instance
		{
				get
				{
						if (instance == null)
								instance = new ChestRandomReward();
						return instance;
				}
		}

		public ChestRandomReward()
		{

		}

		/// <summary>
		/// Returns this so the type and the draw can be chained, as in
		/// Instance.SetChestType(type).CalcRewardData().
		/// </summary>
		public ChestRandomReward SetChestType(MTreasureChestInfo.MChestType chestType)
		{
				ChestType = chestType;
				return this;
		}

		private void Init()
		{
				// Clearing first keeps leftover pairs from an earlier draw out of the new pool.
				RewardOriginList.Clear();
				//先随出一个 剩下四个再随。
				switch (ChestType)
				{
						case MTreasureChestInfo.MChestType.NormalChest:
								// Five pairs: one picked and four shown empties the pool.
								PickRewardCardCount = 1;
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.Coin, 50)); //金币
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropRocket, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropBomb, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropMagnet, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.Life, 1));
								break;
						case MTreasureChestInfo.MChestType.RareChest:
								// Nine pairs: two picked and three shown leave four undrawn.
								PickRewardCardCount = 2;
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.Coin, 150)); //金币
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropRocket, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropBomb, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropMagnet, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropHammer, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropGlove, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropBigRocket, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropClover, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.Life, 3));
								break;
						case MTreasureChestInfo.MChestType.LegendChest:
								// Ten pairs, the first two identical coin pairs: one fixed coin,
								// two random picks and two shown leave five undrawn.
								PickRewardCardCount = 3;
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.Coin, 300)); //金币
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.Coin, 300)); //金币
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropRocket, 2));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropBomb, 2));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropMagnet, 2));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropHammer, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropGlove, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropBigRocket, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.PropClover, 1));
								RewardOriginList.Add(new KeyValuePair<int, int>((int)MRandomItemType.Life, 5));
								break;
				}
		}

		public void CalcRewardData()
		{
				Init();
				int rewardIndex = 0;
				switch (ChestType)
				{
						case MTreasureChestInfo.MChestType.NormalChest:
								for (int i = 0; i < PickRewardCardCount; ++i)
								{
										// Random.Range with ints excludes the upper bound, so the
										// index runs from 0 to Count - 1, and RemoveAt keeps later
										// draws from repeating it.
										rewardIndex = UnityEngine.Random.Range(0, RewardOriginList.Count);
										SelectCardRewardList.Add(RewardOriginList[rewardIndex]);
										RewardOriginList.RemoveAt(rewardIndex);
								}
								for (int i = 0; i < TotalShowCard - PickRewardCardCount; ++i)
								{
										rewardIndex = UnityEngine.Random.Range(0, RewardOriginList.Count);
										RemainCardShowList.Add(RewardOriginList[rewardIndex]);
										RewardOriginList.RemoveAt(rewardIndex);
								}
								break;
						case MTreasureChestInfo.MChestType.RareChest:
								for (int i = 0; i < PickRewardCardCount; ++i)
								{
										rewardIndex = UnityEngine.Random.Range(0, RewardOriginList.Count);
										SelectCardRewardList.Add(RewardOriginList[rewardIndex]);
										RewardOriginList.RemoveAt(rewardIndex);
								}
								for (int i = 0; i < TotalShowCard - PickRewardCardCount; ++i)
								{
										rewardIndex = UnityEngine.Random.Range(0, RewardOriginList.Count);
										RemainCardShowList.Add(RewardOriginList[rewardIndex]);
										RewardOriginList.RemoveAt(rewardIndex);
								}
								break;
						// Index 0 is the first 300-coin pair, so a legend chest always grants
						// coins; the second coin pair can still be drawn below.
						case MTreasureChestInfo.MChestType.LegendChest:
								//第一个固定金币
								SelectCardRewardList.Add(RewardOriginList[0]);
								RewardOriginList.RemoveAt(0);
								// Loops PickRewardCardCount - 1 times because the fixed coin
								// already filled one of the three picks.
								for (int i = 0; i < PickRewardCardCount - 1; ++i)
								{
										rewardIndex = UnityEngine.Random.Range(0, RewardOriginList.Count);
										SelectCardRewardList.Add(RewardOriginList[rewardIndex]);
										RewardOriginList.RemoveAt(rewardIndex);
								}
								for (int i = 0; i < TotalShowCard - PickRewardCardCount; ++i)
								{
										rewardIndex = UnityEngine.Random.Range(0, RewardOriginList.Count);
										RemainCardShowList.Add(RewardOriginList[rewardIndex]);
										RewardOriginList.RemoveAt(rewardIndex);
								}
								break;
				}
    }

		/// <summary>
		/// Empties every list, including FinalRewardList, which nothing in this class fills.
		/// </summary>
		public void Clear()
		{
				RewardOriginList.Clear();
				SelectCardRewardList.Clear();
				RemainCardShowList.Clear();
				FinalRewardList.Clear();
		}
}
