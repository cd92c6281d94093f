/*
 * Loads json/ImageLanguage, where each row pairs an id and an imageName with a notes string and
 * one string column per language code, each copied from the JSON key of the same name. Rows live
 * in the static dic by id and in array in load order. Get and Last parse the file on first use
 * through Init.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.DataManager.Table
{   
    public class ConfImageLanguage
    {
        /// <summary>
        /// Unique key; Get(id) returns this row or null.
        /// </summary>
        public int id;
        public string imageName;
        public string notes;
        public string contentPY;
        public string contentVN;
        public string contentIN;
        public string contentID;
        public string contentPT;
        public string contentSP;
        public string contentTR;
        public string contentTC;


        public static string FileName = "json/ImageLanguage";
        public static Dictionary<int, ConfImageLanguage> dic = new Dictionary<int, ConfImageLanguage>();
        public static List<ConfImageLanguage> array = new List<ConfImageLanguage>();
	    public static bool Inited = false;
	    
		public static void AddItem(SimpleJSON.JSONNode itemData)
        {
		    
            ConfImageLanguage item = new ConfImageLanguage();
            item.id = itemData["id"];
            item.imageName = itemData["imageName"];
            item.notes = itemData["notes"];
            // Each content column is read with its own key, so adding a language means a new field
            // here and a new key assignment in AddItem.
            item.contentPY = itemData["contentPY"];
            item.contentVN = itemData["contentVN"];
            item.contentIN = itemData["contentIN"];
            item.contentID = itemData["contentID"];
            item.contentPT = itemData["contentPT"];
            item.contentSP = itemData["contentSP"];
            item.contentTR = itemData["contentTR"];
            item.contentTC = itemData["contentTC"];
            // A second row with the same id makes Add throw and leaves the table partly loaded,
            // with Inited still false.
            dic.Add(item.id, item);
            array.Add(item);

		} 
	    
        public static void Init()
        {
            if (!Inited)
            {
				
				var temp = SimpleJSON.JSONNode.Parse(Resources.Load<TextAsset>(ConfImageLanguage.FileName).text);
				foreach (var itemData in temp.Children)
				{
                    AddItem(itemData);
				}
				
		        Inited = true;
            }
            
            
		}
		
		public static ConfImageLanguage Last(){
			if(!Inited){
				Init();
			}
			
			if(array.Count > 0){
				return array[array.Count - 1];
			}else{
				return null;
			}
		}
		
		public static ConfImageLanguage Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			ConfImageLanguage item;
			if(dic.TryGetValue(_id, out item)){
				return item;
			}else{
				return null;
			}
		}
		
	}   
}
