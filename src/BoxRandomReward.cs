/*
 * Rolls a box's coin reward: setData stores the box type and returns this for chaining, then
 * RandowReward builds a one-entry MONEY dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Game.Scripts.DataManager.Table;
public class BoxRandomReward : RandomReward
{
    public MBox.MBoxType boxType;

    public BoxRandomReward()
    {
    }

    public RandomReward setData(MBox.MBoxType boxType)
    {
        this.boxType = boxType;
        return this;
    }

    public override Dictionary<int, int> RandowReward()
    {
        Init();
        Dictionary<int, int> Rewarddic = new Dictionary<int, int>();
        int prize = 0;
        switch (boxType)
        {
            case MBox.MBoxType.CuprumBox:
                prize = Random.Range(4, 8);
                break;
            case MBox.MBoxType.GoldBox:
                prize = Random.Range(12, 21);
                break;
        }
        // Integer Random.Range excludes its max, so copper pays 100-175, gold 300-500, and any
        // other type pays 0.
        Rewarddic.Add((int)ItemType.MONEY, prize * 25);
        return Rewarddic;
    }

}
