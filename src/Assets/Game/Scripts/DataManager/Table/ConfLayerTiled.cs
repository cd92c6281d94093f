/*
 * Loads a JSON table of tiled layer rows from a Unity Resources text asset into static lookups,
 * once per run. Init parses the asset and hands each child node to AddItem, which builds one
 * instance and stores it both in dic, keyed by id, and in array, in file order. Last and Get call
 * Init themselves when Inited is false, so callers need not initialise first.
 */
using System.Collections.Generic;

using UnityEngine;

using SimpleJSON;

namespace Assets.Game.Scripts.DataManager.Table
{
 public class ConfLayerTiled
    {
         /// <summary>
         /// Resources path without extension; Resources.Load returns null for a missing asset, so
         /// Init would then fail when it reads .text.
         /// </summary>
         public static string FileName = "json/LayerTiled";
  
         public static Dictionary<int, ConfLayerTiled> dic = new Dictionary<int, ConfLayerTiled>();
   
         public static List<ConfLayerTiled> array = new List<ConfLayerTiled>();
        
         public static bool Inited = false;
        
         /// <summary>
         /// id
         /// </summary>
        public int id;  // id 

        /// <summary>
        /// 地块名字
        /// </summary>
        public string name;  // 地块名字 

        /// <summary>
        /// 地面层级 。固定是3层 1矿物2狗3植物
        /// </summary>
        public int Layer;  // 地面层级 。固定是3层 1矿物2狗3植物 

        /// <summary>
        /// 英文
        /// </summary>
        public string nameEn;  // 英文 

        public static void AddItem(JSONNode itemData)
        {
            ConfLayerTiled itemConfLayerTiled = new ConfLayerTiled();
			itemConfLayerTiled.id = itemData["id"];

			itemConfLayerTiled.name = itemData["name"];

			// No range check is made here: whatever integer the row holds is stored as the layer.
			itemConfLayerTiled.Layer = itemData["Layer"];

			itemConfLayerTiled.nameEn = itemData["nameEn"];

			// Dictionary.Add throws on a repeated id before array.Add runs, so that row lands in
			// neither collection.
			dic.Add(itemConfLayerTiled.id, itemConfLayerTiled);
			array.Add(itemConfLayerTiled);
		}

        /// <summary>
        /// 初始化ConfLayerTiled表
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
        public static ConfLayerTiled Last()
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
        public static ConfLayerTiled Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			
			
            ConfLayerTiled _bean;
			
            if (dic.TryGetValue(_id, out _bean))
            {
                return _bean;
            }

            return null;
        }
    }
}
