/*
 * Reads the reward table from the Reward JSON resource into static collections the first time any
 * lookup needs it. Each row carries a name and up to three drop slots, each an item id paired with
 * a count. Init feeds every child node of the parsed root to AddItem, which fills dic by id and
 * array in file order. Last and Get trigger Init lazily and then read those collections.
 */
using System.Collections.Generic;

using UnityEngine;

using SimpleJSON;

namespace Assets.Game.Scripts.DataManager.Table
{
 public class ConfReward
    {
         public static string FileName = "json/Reward";
  
         public static Dictionary<int, ConfReward> dic = new Dictionary<int, ConfReward>();
   
         public static List<ConfReward> array = new List<ConfReward>();
        
         /// <summary>
         /// Set only after every row has been added, so a row that throws leaves it false, and a
         /// later Init parses from the start again while the earlier rows stay in dic and array.
         /// </summary>
         public static bool Inited = false;
        
         /// <summary>
         /// ID
         /// </summary>
        public int id;  // ID 

        /// <summary>
        /// 名字
        /// </summary>
        public string name;  // 名字 

        /// <summary>
        /// 奖励掉落道具ID
        /// </summary>
        public int id_1;  // 奖励掉落道具ID 

        /// <summary>
        /// 数量
        /// </summary>
        public int num_1;  // 数量 

        /// <summary>
        /// 奖励掉落道具ID
        /// </summary>
        public int id_2;  // 奖励掉落道具ID 

        /// <summary>
        /// 数量
        /// </summary>
        public int num_2;  // 数量 

        /// <summary>
        /// 奖励掉落道具ID
        /// </summary>
        public int id_3;  // 奖励掉落道具ID 

        /// <summary>
        /// 数量
        /// </summary>
        public int num_3;  // 数量 

        public static void AddItem(JSONNode itemData)
        {
            ConfReward itemConfReward = new ConfReward();
			itemConfReward.id = itemData["id"];

			itemConfReward.name = itemData["name"];

			// The three slots are read independently; nothing here ties a count to its id or skips
			// an empty slot.
			itemConfReward.id_1 = itemData["id_1"];

			itemConfReward.num_1 = itemData["num_1"];

			itemConfReward.id_2 = itemData["id_2"];

			itemConfReward.num_2 = itemData["num_2"];

			itemConfReward.id_3 = itemData["id_3"];

			itemConfReward.num_3 = itemData["num_3"];

			dic.Add(itemConfReward.id, itemConfReward);
			array.Add(itemConfReward);
		}

        /// <summary>
        /// 初始化ConfReward表
        /// </summary>
        public static void Init()
        {
            if (!Inited){
                var _Array = JSONNode.Parse(Resources.Load<TextAsset>(FileName).text);

                foreach (JSONNode child in _Array.Children)
                {
                    AddItem(child);
                }
                Inited = true;
            }
        }

        /// <summary>
        /// 获取最后一条配置表信息
        /// </summary>
        /// <returns></returns>
        public static ConfReward Last()
        {
            if (!Inited)
            {
                Init();
            }
			
            if (array.Count > 0)
            {
                // Rows keep JSON order, so with three rows this returns array[2], the last row in
                // the file; an empty table gives null.
                return array[array.Count - 1];
            }

            return null;
        }

        /// <summary>
        /// 通过id查找配置表信息
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public static ConfReward Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			
			
            ConfReward _bean;
			
            if (dic.TryGetValue(_id, out _bean))
            {
                return _bean;
            }

            return null;
        }
    }
}
