/*
 * Holds the json/CollectionColor table. Each JSON child becomes one ConfCollectionColor with an id
 * and two strings, indexed by id in dic and kept in load order in array. Get and Last lazily call
 * Init, which loads only while Inited is false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.DataManager.Table
{   
    public class ConfCollectionColor
    {
        public int id;
        public string typeName;
        public string type;


        public static string FileName = "json/CollectionColor";
        public static Dictionary<int, ConfCollectionColor> dic = new Dictionary<int, ConfCollectionColor>();
        public static List<ConfCollectionColor> array = new List<ConfCollectionColor>();
	    public static bool Inited = false;
	    
		public static void AddItem(SimpleJSON.JSONNode itemData)
        {
		    
            ConfCollectionColor item = new ConfCollectionColor();
            item.id = itemData["id"];
            item.typeName = itemData["typeName"];
            item.type = itemData["type"];
            dic.Add(item.id, item);
            array.Add(item);

		} 
	    
        public static void Init()
        {
            if (!Inited)
            {
				
				// Resources.Load returns null when no asset exists at FileName, and reading .text
				// then throws. FileName is read only here, so changing it after a completed load
				// has no effect.
				var temp = SimpleJSON.JSONNode.Parse(Resources.Load<TextAsset>(ConfCollectionColor.FileName).text);
				foreach (var itemData in temp.Children)
				{
                    AddItem(itemData);
				}
				
		        Inited = true;
            }
            
            
		}
		
		public static ConfCollectionColor Last(){
			if(!Inited){
				Init();
			}
			
			if(array.Count > 0){
				return array[array.Count - 1];
			}else{
				return null;
			}
		}
		
		public static ConfCollectionColor Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			ConfCollectionColor item;
			// An id absent from the file yields null instead of an exception.
			if(dic.TryGetValue(_id, out item)){
				return item;
			}else{
				return null;
			}
		}
		
	}   
}
