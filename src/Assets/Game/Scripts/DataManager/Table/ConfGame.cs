/*
 * Reads the json/Game asset into ConfGame rows, each carrying a version string and a set of
 * integer settings copied from JSON keys of the same names. Rows are stored in dic by id and in
 * array in file order. Get looks a row up by id and Last returns the final row. Both call Init
 * first when Inited is false, so the file is parsed again only until one load completes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.DataManager.Table
{   
    public class ConfGame
    {
        /// <summary>
        /// Key used in dic; it must be unique across the file.
        /// </summary>
        public int id;
        /// <summary>
        /// version is the only text setting; all the others are ints.
        /// </summary>
        public string version;
        public int levelMax;
        public int default_coin;
        public int default_crystal;
        public int default_life;
        public int life_time;
        public int win_reward;
        public int move_reward;
        public int reward_bind_fb;
        public int default_boxContainerAmount;
        public int default_boxValidity;
        public int shovelForPoint;
        public int mapRecoverTime;
        public int cuprumBoxOpenTime;
        public int goldBoxOpenTime;
        public int adAwardTime;
        public int superChestValidTime;


        public static string FileName = "json/Game";
        public static Dictionary<int, ConfGame> dic = new Dictionary<int, ConfGame>();
        public static List<ConfGame> array = new List<ConfGame>();
	    public static bool Inited = false;
	    
		public static void AddItem(SimpleJSON.JSONNode itemData)
        {
		    
            ConfGame item = new ConfGame();
            // Each assignment relies on SimpleJSON's implicit conversion to the field's own type,
            // string or int.
            item.id = itemData["id"];
            item.version = itemData["version"];
            item.levelMax = itemData["levelMax"];
            item.default_coin = itemData["default_coin"];
            item.default_crystal = itemData["default_crystal"];
            item.default_life = itemData["default_life"];
            item.life_time = itemData["life_time"];
            item.win_reward = itemData["win_reward"];
            item.move_reward = itemData["move_reward"];
            item.reward_bind_fb = itemData["reward_bind_fb"];
            item.default_boxContainerAmount = itemData["default_boxContainerAmount"];
            item.default_boxValidity = itemData["default_boxValidity"];
            item.shovelForPoint = itemData["shovelForPoint"];
            item.mapRecoverTime = itemData["mapRecoverTime"];
            item.cuprumBoxOpenTime = itemData["cuprumBoxOpenTime"];
            item.goldBoxOpenTime = itemData["goldBoxOpenTime"];
            item.adAwardTime = itemData["adAwardTime"];
            item.superChestValidTime = itemData["superChestValidTime"];
            dic.Add(item.id, item);
            array.Add(item);

		} 
	    
        public static void Init()
        {
            if (!Inited)
            {
				
				// Parse reads the whole asset text at once, and each top-level child, whether an
				// array element or an object member, becomes one row.
				var temp = SimpleJSON.JSONNode.Parse(Resources.Load<TextAsset>(ConfGame.FileName).text);
				foreach (var itemData in temp.Children)
				{
                    AddItem(itemData);
				}
				
		        // This line is reached only when all rows were added, so a throw midway leaves
		        // Inited false.
		        Inited = true;
            }
            
            
		}
		
		public static ConfGame Last(){
			if(!Inited){
				Init();
			}
			
			if(array.Count > 0){
				// Returns the last element of array, which is the last row in file order, or null
				// if the file had no rows.
				return array[array.Count - 1];
			}else{
				return null;
			}
		}
		
		public static ConfGame Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			ConfGame item;
			if(dic.TryGetValue(_id, out item)){
				return item;
			}else{
				return null;
			}
		}
		
	}   
}
