/*
 * Loads the super chest task table from a JSON resource into static storage on first use; each row
 * gives a task id, a name and a click count. Init parses the asset and sends every child node
 * through AddItem, which records the row in dic by id and in array by position. Last and Get check
 * Inited and call Init first, so the first lookup pays the load cost.
 */
using System.Collections.Generic;

using UnityEngine;

using SimpleJSON;

namespace Assets.Game.Scripts.DataManager.Table
{
 public class ConfSuperChestTask
    {
         public static string FileName = "json/SuperChestTask";
  
         public static Dictionary<int, ConfSuperChestTask> dic = new Dictionary<int, ConfSuperChestTask>();
   
         public static List<ConfSuperChestTask> array = new List<ConfSuperChestTask>();
        
         public static bool Inited = false;
        
         /// <summary>
         /// 任务ID
         /// </summary>
        public int id;  // 任务ID 

        /// <summary>
        /// 任务名
        /// </summary>
        public string name;  // 任务名 

        /// <summary>
        /// 任务要求点击的次数
        /// </summary>
        public int clickTime;  // 任务要求点击的次数 

        public static void AddItem(JSONNode itemData)
        {
            ConfSuperChestTask itemConfSuperChestTask = new ConfSuperChestTask();
			itemConfSuperChestTask.id = itemData["id"];

			itemConfSuperChestTask.name = itemData["name"];

			// Stored as read, with no check that the count is positive.
			itemConfSuperChestTask.clickTime = itemData["clickTime"];

			dic.Add(itemConfSuperChestTask.id, itemConfSuperChestTask);
			array.Add(itemConfSuperChestTask);
		}

        /// <summary>
        /// 初始化ConfSuperChestTask表
        /// </summary>
        public static void Init()
        {
            // Once Inited is true the asset is never reread, so the collections reflect the asset
            // as it was at the first successful load.
            if (!Inited){
                var _Array = JSONNode.Parse(Resources.Load<TextAsset>(FileName).text);

                foreach (JSONNode child in _Array.Children)
                {
                    AddItem(child);
                }
                Inited = true;
            }
        }

        /// <summary>
        /// 获取最后一条配置表信息
        /// </summary>
        /// <returns></returns>
        public static ConfSuperChestTask Last()
        {
            if (!Inited)
            {
                Init();
            }
			
            if (array.Count > 0)
            {
                return array[array.Count - 1];
            }

            return null;
        }

        /// <summary>
        /// 通过id查找配置表信息
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public static ConfSuperChestTask Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
			
			
            ConfSuperChestTask _bean;
			
            // TryGetValue avoids the KeyNotFoundException the indexer would throw; a missing task
            // id returns null.
            if (dic.TryGetValue(_id, out _bean))
            {
                return _bean;
            }

            return null;
        }
    }
}
