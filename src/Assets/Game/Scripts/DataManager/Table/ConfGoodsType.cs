/*
 * The json/GoodsType rows carry just an id and a name, loaded lazily into a dictionary by id and a
 * list in file order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.DataManager.Table
{   
    public class ConfGoodsType
    {
        public int id;
        public string name;


        public static string FileName = "json/GoodsType";
        public static Dictionary<int, ConfGoodsType> dic = new Dictionary<int, ConfGoodsType>();
        public static List<ConfGoodsType> array = new List<ConfGoodsType>();
	    public static bool Inited = false;
	    
		public static void AddItem(SimpleJSON.JSONNode itemData)
        {
		    
            ConfGoodsType item = new ConfGoodsType();
            item.id = itemData["id"];
            item.name = itemData["name"];
            // Both collections are static and shared, so a row added here is visible to every
            // caller of Get and Last.
            dic.Add(item.id, item);
            array.Add(item);

		} 
	    
        public static void Init()
        {
            if (!Inited)
            {
				
				var temp = SimpleJSON.JSONNode.Parse(Resources.Load<TextAsset>(ConfGoodsType.FileName).text);
				foreach (var itemData in temp.Children)
				{
                    AddItem(itemData);
				}
				
		        Inited = true;
            }
            
            
		}
		
		public static ConfGoodsType Last(){
			if(!Inited){
				Init();
			}
			
			// Example: a file whose children have ids 1, 2 and 3 makes Last return the id 3 row,
			// and Get(4) returns null.
			if(array.Count > 0){
				return array[array.Count - 1];
			}else{
				return null;
			}
		}
		
		public static ConfGoodsType Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			ConfGoodsType item;
			if(dic.TryGetValue(_id, out item)){
				return item;
			}else{
				return null;
			}
		}
		
	}   
}
