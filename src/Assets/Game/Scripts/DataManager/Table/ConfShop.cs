/*
 * Holds the shop table, loaded once from the Shop JSON resource into static storage. Each row
 * names an item by itemID and gives a stored amount, a description and a price. Init parses the
 * asset and passes each child to AddItem, which appends the row to array and indexes it in dic by
 * its own id, not by itemID. Get and Last run Init on demand before reading.
 */
using System.Collections.Generic;

using UnityEngine;

using SimpleJSON;

namespace Assets.Game.Scripts.DataManager.Table
{
 public class ConfShop
    {
         public static string FileName = "json/Shop";
  
         public static Dictionary<int, ConfShop> dic = new Dictionary<int, ConfShop>();
   
         public static List<ConfShop> array = new List<ConfShop>();
        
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
        /// 道具ID
        /// </summary>
        public int itemID;  // 道具ID 

        /// <summary>
        /// 存储
        /// </summary>
        public int itemNum;  // 存储 

        /// <summary>
        /// 道具描述
        /// </summary>
        public string des;  // 道具描述 

        /// <summary>
        /// 道具价格
        /// </summary>
        public int price;  // 道具价格 

        /// <summary>
        /// Values come through SimpleJSON's implicit conversions from JSONNode to int and string.
        /// </summary>
        public static void AddItem(JSONNode itemData)
        {
            ConfShop itemConfShop = new ConfShop();
			itemConfShop.id = itemData["id"];

			itemConfShop.name = itemData["name"];

			itemConfShop.itemID = itemData["itemID"];

			itemConfShop.itemNum = itemData["itemNum"];

			itemConfShop.des = itemData["des"];

			itemConfShop.price = itemData["price"];

			// Keys are the row id, so two rows selling the same itemID are both kept, but a
			// repeated id makes Add throw.
			dic.Add(itemConfShop.id, itemConfShop);
			array.Add(itemConfShop);
		}

        /// <summary>
        /// 初始化ConfShop表
        /// </summary>
        public static void Init()
        {
            if (!Inited){
                // _Array.Children is walked in file order, which fixes the order of array.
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
        public static ConfShop Last()
        {
            if (!Inited)
            {
                Init();
            }
			
            if (array.Count > 0)
            {
                return array[array.Count - 1];
            }

            return null;
        }

        /// <summary>
        /// 通过id查找配置表信息
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public static ConfShop Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			
			
            ConfShop _bean;
			
            // An id absent from the table gives null rather than an exception, so callers must
            // check the result.
            if (dic.TryGetValue(_id, out _bean))
            {
                return _bean;
            }

            return null;
        }
    }
}
