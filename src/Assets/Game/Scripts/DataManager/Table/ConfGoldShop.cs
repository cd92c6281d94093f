/*
 * Caches the json/GoldShop table in static memory, one ConfGoldShop per JSON child, with price
 * read as float and itemNum as int. Lookups go through Get by id or Last for the final row, and
 * both load the file through Init the first time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.DataManager.Table
{   
    public class ConfGoldShop
    {
        public int id;
        public string icon;
        public int itemNum;
        public float price;
        public string priceIcon;
        public string storeId;


        public static string FileName = "json/GoldShop";
        public static Dictionary<int, ConfGoldShop> dic = new Dictionary<int, ConfGoldShop>();
        public static List<ConfGoldShop> array = new List<ConfGoldShop>();
	    public static bool Inited = false;
	    
		public static void AddItem(SimpleJSON.JSONNode itemData)
        {
		    
            ConfGoldShop item = new ConfGoldShop();
            item.id = itemData["id"];
            item.icon = itemData["icon"];
            item.itemNum = itemData["itemNum"];
            // The float conversion keeps a fractional price; the price is not rounded here.
            item.price = itemData["price"];
            item.priceIcon = itemData["priceIcon"];
            item.storeId = itemData["storeId"];
            // Adding to dic before array means a duplicate id throws before the row reaches the
            // list, so both collections stay the same size.
            dic.Add(item.id, item);
            array.Add(item);

		} 
	    
        public static void Init()
        {
            if (!Inited)
            {
				
				var temp = SimpleJSON.JSONNode.Parse(Resources.Load<TextAsset>(ConfGoldShop.FileName).text);
				foreach (var itemData in temp.Children)
				{
                    AddItem(itemData);
				}
				
		        Inited = true;
            }
            
            
		}
		
		public static ConfGoldShop Last(){
			if(!Inited){
				Init();
			}
			
			if(array.Count > 0){
				return array[array.Count - 1];
			}else{
				return null;
			}
		}
		
		public static ConfGoldShop Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			ConfGoldShop item;
			// Missing ids return null.
			if(dic.TryGetValue(_id, out item)){
				return item;
			}else{
				return null;
			}
		}
		
	}   
}
