/*
 * Keeps the json/Language table in memory: for each row an id, one string per language code from
 * CH through TC, and a notes string. Init parses the asset once and feeds each child to AddItem,
 * which fills dic by id and array in file order. Get and Last call Init themselves when Inited is
 * false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.DataManager.Table
{   
    public class ConfLanguage
    {
        public int id;
        /// <summary>
        /// The language fields are named exactly as the JSON keys they are read from.
        /// </summary>
        public string CH;
        public string EN;
        public string PY;
        public string VN;
        public string IN;
        public string ID;
        public string PT;
        public string SP;
        public string TR;
        public string TC;
        public string notes;


        public static string FileName = "json/Language";
        public static Dictionary<int, ConfLanguage> dic = new Dictionary<int, ConfLanguage>();
        public static List<ConfLanguage> array = new List<ConfLanguage>();
	    public static bool Inited = false;
	    
		public static void AddItem(SimpleJSON.JSONNode itemData)
        {
		    
            ConfLanguage item = new ConfLanguage();
            item.id = itemData["id"];
            item.CH = itemData["CH"];
            item.EN = itemData["EN"];
            item.PY = itemData["PY"];
            item.VN = itemData["VN"];
            item.IN = itemData["IN"];
            item.ID = itemData["ID"];
            item.PT = itemData["PT"];
            item.SP = itemData["SP"];
            item.TR = itemData["TR"];
            item.TC = itemData["TC"];
            item.notes = itemData["notes"];
            dic.Add(item.id, item);
            array.Add(item);

		} 
	    
        public static void Init()
        {
            if (!Inited)
            {
				
				// Resources.Load finds the asset by FileName relative to a Resources folder,
				// without the file extension; a missing asset makes .text throw.
				var temp = SimpleJSON.JSONNode.Parse(Resources.Load<TextAsset>(ConfLanguage.FileName).text);
				foreach (var itemData in temp.Children)
				{
                    AddItem(itemData);
				}
				
		        Inited = true;
            }
            
            
		}
		
		public static ConfLanguage Last(){
			if(!Inited){
				Init();
			}
			
			if(array.Count > 0){
				return array[array.Count - 1];
			}else{
				return null;
			}
		}
		
		public static ConfLanguage Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			ConfLanguage item;
			// Returns null for unknown ids, so callers must check before using the row.
			if(dic.TryGetValue(_id, out item)){
				return item;
			}else{
				return null;
			}
		}
		
	}   
}
