/*
 * Turns the json/Chest text asset into ConfChest rows, stored both in an id dictionary for Get and
 * in a list in file order for Last. Loading is lazy: the first Get or Last triggers Init, which
 * parses the whole file once and marks the table loaded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.DataManager.Table
{   
    public class ConfChest
    {
        public int id;
        /// <summary>
        /// name is declared int, so the JSON value goes through SimpleJSON's integer conversion
        /// rather than being kept as text.
        /// </summary>
        public int name;
        public string icon;
        public int crystalCount;
        public int remainTime;
        public int getRewardCount;


        public static string FileName = "json/Chest";
        public static Dictionary<int, ConfChest> dic = new Dictionary<int, ConfChest>();
        public static List<ConfChest> array = new List<ConfChest>();
	    public static bool Inited = false;
	    
		public static void AddItem(SimpleJSON.JSONNode itemData)
        {
		    
            ConfChest item = new ConfChest();
            item.id = itemData["id"];
            item.name = itemData["name"];
            item.icon = itemData["icon"];
            item.crystalCount = itemData["crystalCount"];
            item.remainTime = itemData["remainTime"];
            item.getRewardCount = itemData["getRewardCount"];
            dic.Add(item.id, item);
            array.Add(item);

		} 
	    
        public static void Init()
        {
            if (!Inited)
            {
				
				var temp = SimpleJSON.JSONNode.Parse(Resources.Load<TextAsset>(ConfChest.FileName).text);
				foreach (var itemData in temp.Children)
				{
                    AddItem(itemData);
				}
				
		        // Inited is set only after every row is added; if a row throws, the flag stays
		        // false and the rows already added remain in dic and array.
		        Inited = true;
            }
            
            
		}
		
		public static ConfChest Last(){
			if(!Inited){
				Init();
			}
			
			if(array.Count > 0){
				return array[array.Count - 1];
			}else{
				return null;
			}
		}
		
		public static ConfChest Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			ConfChest item;
			if(dic.TryGetValue(_id, out item)){
				return item;
			}else{
				return null;
			}
		}
		
	}   
}
