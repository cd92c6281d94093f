/*
 * Builds the in-memory json/Goods table. Init parses the asset once, and AddItem turns each child
 * into a ConfGoods and stores it by id in dic and in order in array. Get and Last trigger that
 * load on demand and return null instead of throwing when the id is absent or the table is empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.DataManager.Table
{   
    public class ConfGoods
    {
        public int id;
        public string name;
        public string prefab;
        public string icon;
        public int unlockLevel;
        /// <summary>
        /// price is an int in this table, unlike the float prices in the bundle and gold shop
        /// tables.
        /// </summary>
        public int price;
        public string description;


        public static string FileName = "json/Goods";
        public static Dictionary<int, ConfGoods> dic = new Dictionary<int, ConfGoods>();
        public static List<ConfGoods> array = new List<ConfGoods>();
	    public static bool Inited = false;
	    
		public static void AddItem(SimpleJSON.JSONNode itemData)
        {
		    
            ConfGoods item = new ConfGoods();
            item.id = itemData["id"];
            item.name = itemData["name"];
            item.prefab = itemData["prefab"];
            item.icon = itemData["icon"];
            item.unlockLevel = itemData["unlockLevel"];
            item.price = itemData["price"];
            item.description = itemData["description"];
            dic.Add(item.id, item);
            array.Add(item);

		} 
	    
        /// <summary>
        /// Calling Init again after a completed load does nothing, because the whole body is
        /// guarded by Inited.
        /// </summary>
        public static void Init()
        {
            if (!Inited)
            {
				
				var temp = SimpleJSON.JSONNode.Parse(Resources.Load<TextAsset>(ConfGoods.FileName).text);
				foreach (var itemData in temp.Children)
				{
                    AddItem(itemData);
				}
				
		        Inited = true;
            }
            
            
		}
		
		public static ConfGoods Last(){
			if(!Inited){
				Init();
			}
			
			if(array.Count > 0){
				return array[array.Count - 1];
			}else{
				return null;
			}
		}
		
		public static ConfGoods Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			ConfGoods item;
			if(dic.TryGetValue(_id, out item)){
				return item;
			}else{
				return null;
			}
		}
		
	}   
}
