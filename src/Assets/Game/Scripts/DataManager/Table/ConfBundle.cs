/*
 * Loads the rows of the Resources text asset at json/Bundle into a static lookup keyed by id and a
 * list kept in file order. Get and Last call Init on first use, so callers need no set-up step.
 * Init parses the JSON once, hands each child node to AddItem, and only then sets Inited. Each
 * ConfBundle instance is one row whose fields are copied from the JSON keys of the same names.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.DataManager.Table
{   
    public class ConfBundle
    {
        public int id;
        public string icon;
        public string bunName;
        public string bunSlo;
        public float price;
        public string priceIcon;
        public string storeId;
        public int lifeTime;
        public int coinCount;
        public int allGoodsCount;
        public string icon_times;
        public string icon_life;
        public string icon_gold;


        public static string FileName = "json/Bundle";
        public static Dictionary<int, ConfBundle> dic = new Dictionary<int, ConfBundle>();
        public static List<ConfBundle> array = new List<ConfBundle>();
	    public static bool Inited = false;
	    
		public static void AddItem(SimpleJSON.JSONNode itemData)
        {
		    
            ConfBundle item = new ConfBundle();
            item.id = itemData["id"];
            item.icon = itemData["icon"];
            item.bunName = itemData["bunName"];
            item.bunSlo = itemData["bunSlo"];
            // price goes through SimpleJSON's float conversion, so fractional values are kept.
            item.price = itemData["price"];
            item.priceIcon = itemData["priceIcon"];
            item.storeId = itemData["storeId"];
            item.lifeTime = itemData["lifeTime"];
            item.coinCount = itemData["coinCount"];
            item.allGoodsCount = itemData["allGoodsCount"];
            item.icon_times = itemData["icon_times"];
            item.icon_life = itemData["icon_life"];
            item.icon_gold = itemData["icon_gold"];
            // Dictionary.Add throws on a repeated id, so ids in the file must be unique; in that
            // case the row also never reaches array, because array.Add comes after this line.
            dic.Add(item.id, item);
            array.Add(item);

		} 
	    
        public static void Init()
        {
            if (!Inited)
            {
				
				var temp = SimpleJSON.JSONNode.Parse(Resources.Load<TextAsset>(ConfBundle.FileName).text);
				foreach (var itemData in temp.Children)
				{
                    AddItem(itemData);
				}
				
		        Inited = true;
            }
            
            
		}
		
		public static ConfBundle Last(){
			if(!Inited){
				Init();
			}
			
			if(array.Count > 0){
				// Returns the row parsed last, which is the final child in the file; an empty
				// table gives null.
				return array[array.Count - 1];
			}else{
				return null;
			}
		}
		
		public static ConfBundle Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			ConfBundle item;
			if(dic.TryGetValue(_id, out item)){
				return item;
			}else{
				return null;
			}
		}
		
	}   
}
