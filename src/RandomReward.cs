/*
 * Base for weighted rewards: subclasses set rawRatios, Init turns them into running totals in
 * Ratios, and RandowReward here returns an empty dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
public class RandomReward
{
		protected float[] Ratios;
		protected float[] rawRatios = new float[]{
        0.2f,
        0.1f,
        0.25f,
        0.1f,
        0.1f,
        0.05f,
        0.2f,
            };

		public RandomReward()
		{
		}

		protected virtual void Init()
		{
				// With the default weights, Ratios becomes 0.2, 0.3, 0.55, 0.65, 0.75, 0.8 and
				// 1.0.
				Ratios = new float[rawRatios.Length];
				for (var i = 0; i < rawRatios.Length; i++)
				{
						float sum = 0;
						for (var j = 0; j <= i; j++)
						{
								sum += rawRatios[j];
						}
						Ratios[i] = sum;
				}
		}

		public virtual void setRatio(float[] _rawRatios)
		{
				rawRatios = _rawRatios;
		}

		public virtual Dictionary<int, int> RandowReward()
		{
				return new Dictionary<int, int>();
		}
}
