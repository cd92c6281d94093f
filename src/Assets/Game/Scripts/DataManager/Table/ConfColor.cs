/*
 * Loads the json/Color table into memory on first access and serves rows by id through Get, or the
 * final row through Last. AddItem copies nine fields from each JSON child into a new ConfColor and
 * registers it in both the id dictionary and the ordered list. These collections are static, so
 * they are shared by the whole program.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.DataManager.Table
{   
    public class ConfColor
    {
        public int id;
        public string typeName;
        public string goalIcon;
        public string icon;
        public string layerName;
        public int layerSn;
        public string CollectionName;
        public string CollectionSn;
        public string prefabName;


        public static string FileName = "json/Color";
        public static Dictionary<int, ConfColor> dic = new Dictionary<int, ConfColor>();
        public static List<ConfColor> array = new List<ConfColor>();
	    public static bool Inited = false;
	    
		public static void AddItem(SimpleJSON.JSONNode itemData)
        {
		    
            ConfColor item = new ConfColor();
            item.id = itemData["id"];
            item.typeName = itemData["typeName"];
            item.goalIcon = itemData["goalIcon"];
            item.icon = itemData["icon"];
            item.layerName = itemData["layerName"];
            // layerSn goes through the integer conversion, while CollectionSn is kept as the raw
            // string value.
            item.layerSn = itemData["layerSn"];
            item.CollectionName = itemData["CollectionName"];
            item.CollectionSn = itemData["CollectionSn"];
            item.prefabName = itemData["prefabName"];
            // A repeated id makes Dictionary.Add throw, which aborts Init before Inited is set.
            dic.Add(item.id, item);
            array.Add(item);

		} 
	    
        public static void Init()
        {
            if (!Inited)
            {
				
				var temp = SimpleJSON.JSONNode.Parse(Resources.Load<TextAsset>(ConfColor.FileName).text);
				foreach (var itemData in temp.Children)
				{
                    AddItem(itemData);
				}
				
		        Inited = true;
            }
            
            
		}
		
		public static ConfColor Last(){
			if(!Inited){
				Init();
			}
			
			// Example: rows with ids 5, 2 and 9 in that order make Last return the id 9 row; with
			// no rows it returns null.
			if(array.Count > 0){
				return array[array.Count - 1];
			}else{
				return null;
			}
		}
		
		public static ConfColor Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			ConfColor item;
			if(dic.TryGetValue(_id, out item)){
				return item;
			}else{
				return null;
			}
		}
		
	}   
}
