/*
 * Loads a task configuration table from a JSON text resource on first use and keeps it in static
 * storage. Each row is stored twice: in a dictionary keyed by id and in a list in file order. Init
 * parses the resource and passes each child node to AddItem. Last and Get call Init themselves
 * when the table is not loaded yet, so callers need no set-up call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.DataManager.Table
{
    public class ConfTask
    {
        public int id;
        public int name;
        public int clickTime;
        public int limitTodayTime;

        public static System.String FileName = "json/Task";

        /// <summary>
        /// key = id
        /// </summary>
        public static Dictionary<int, ConfTask> dic = new Dictionary<int, ConfTask>();
        public static List<ConfTask> array = new List<ConfTask>();
        public static bool Inited = false;

        public static void AddItem(SimpleJSON.JSONNode itemData)
        {
            var one = new ConfTask();
            one.id = itemData["id"];
            one.name = itemData["name"];
            one.clickTime = itemData["clickTime"];
            one.limitTodayTime = itemData["limitTodayTime"];
            // A duplicate id makes Dictionary.Add throw before the row reaches the list, and the
            // exception leaves Init without setting Inited.
            dic.Add(one.id, one);
            array.Add(one);
        }

        public static void Init()
        {
            if (!Inited)
            {
                TextAsset content = Resources.Load<TextAsset>(FileName);
                SimpleJSON.JSONNode confs = SimpleJSON.JSONNode.Parse(content.text);

                foreach (var item in confs.Children)
                {
                    AddItem(item);
                }
                // Set only after every row has been added, so a parse or add failure leaves the
                // table marked as not loaded.
                Inited = true;
            }
        }
        
        public static ConfTask Last()
        {
            if (!Inited)
            {
                Init();
            }
            // Returns null when the resource held no rows.
            return array.Count > 0 ? array[array.Count - 1] : null;
        }

        public static ConfTask Get(int _id)
        {
            if (!Inited)
            {
                Init();
            }
            ConfTask ret;
            if (dic.TryGetValue(_id, out ret))
            {
                return ret;
            }
            return null;
        }
    }
}
