/*
 * Keeps the player's progress in PlayerPrefs. Scalar values such as level, coin, crystal, shovels
 * and map counters are stored as ints. Structured data (boxes, the current map, chests, tasks, the
 * super chest and its tasks, and goods counts) is stored as Newtonsoft JSON strings. Getters fall
 * back to defaults when a key is missing, and the JSON loaders return null when nothing is stored
 * or parsing throws. Several setters and save methods fire an EventManager event after they write.
 * Goods counts are cached in GoodsCountInfo and rewritten as a whole dictionary on every change.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Game.Scripts.DataManager.Table;
namespace LoveGame
{
    public class MUserInfo
    {
        /// <summary>
        /// Key names as stored on the device. Renaming one loses the values already saved under the
        /// old name.
        /// </summary>
        public static string noadKey = "noad";
        public static string levelKey = "Level";
        public static string coinKey = "Coin";
        public static string crystalKey = "crystal";
        public static string shovelKey = "Shovel";
        public static string boxContainerAmountKey = "BoxContainerAmount";
        public static string currentMapShowIndexKey = "CurrentMapShowIndex";
        public static string mapAmountKey = "MapAmount";
        public static string boxInfoKey = "BoxInfoKey";
        public static string goodsCountKey = "GoodsCount";

        public static string mapKey = "Map";
        public static string chestInfoKey = "ChestInfoKey";
        public static string taskDataKey = "TaskDataKey";
        public static string superChestKey = "SuperChest";
        public static string superChestTaskKey = "SuperChestTaskDataKey";

        /// <summary>
        /// Cache of goods id to count. Once it is set, GetGoodsCountDic returns it without reading
        /// PlayerPrefs again, so a value written to goodsCountKey by other means is not picked up.
        /// </summary>
        public Dictionary<int,int> GoodsCountInfo;

        /// <summary>
        /// 免广告道具
        /// </summary>
        public int noAd { get { return PlayerPrefs.GetInt(noadKey, 0); } set { PlayerPrefs.SetInt(noadKey, value); } }

        //等级
        public int Level { get { return PlayerPrefs.GetInt(levelKey, 1); } set { PlayerPrefs.SetInt(levelKey, value); } }

        /// <summary>
        /// 当前铜钱
        /// </summary>
        public int Coin
        {
            get
            {
                // HasKey tells a value that was never saved apart from a saved zero. A stored 0
                // returns 0, while a fresh install returns default_coin from the ConfGame entry
                // given by Last().
                if (PlayerPrefs.HasKey(coinKey))
                {
                    return PlayerPrefs.GetInt(coinKey);
                }
                else
                {
                    return ConfGame.Last().default_coin;
                }
            }
            // Unlike Crystal and Shovel, setting Coin fires no change event.
            set { PlayerPrefs.SetInt(coinKey, value); }
        }

        /// <summary>
        /// 当前晶体
        /// </summary>
        public int Crystal
        {
            get
            {
                if (PlayerPrefs.HasKey(crystalKey))
                {
                    return PlayerPrefs.GetInt(crystalKey);
                }
                else
                {
                    return ConfGame.Last().default_crystal;
                }
            }
            set
            {
                PlayerPrefs.SetInt(crystalKey, value);
                // The event fires after the write, so handlers that read Crystal see the new
                // value.
                EventManager.Fire(EventManagerType.CrystalChange);
            }
        }

        /// <summary>
        /// 当前铲子
        /// </summary>
        public int Shovel
        {
            get
            {
                if (PlayerPrefs.HasKey(shovelKey))
                {
                    return PlayerPrefs.GetInt(shovelKey);
                }
                else
                {
                    // A fresh save starts with no shovels.
                    return 0;
                }
            }
            set
            {
                PlayerPrefs.SetInt(shovelKey, value);
                // The event fires after the write, so listeners read the updated count.
                EventManager.Fire(EventManagerType.ShovelChange);
            }
        }

        /// <summary>
        /// 宝箱栏容量
        /// </summary>
        public int BoxContainerAmount
        {
            get
            {
                if (PlayerPrefs.HasKey(boxContainerAmountKey))
                {
                    return PlayerPrefs.GetInt(boxContainerAmountKey);
                }
                else
                {
                    // A fresh save starts with 4 box slots.
                    return 4;
                }
            }
            set
            {
                PlayerPrefs.SetInt(boxContainerAmountKey, value);
            }
        }

        /// <summary>
        /// 最新的地图显示的位置
        /// </summary>
        public int CurrentMapShowIndex
        {
            get
            {
                if (PlayerPrefs.HasKey(currentMapShowIndexKey))
                {
                    return PlayerPrefs.GetInt(currentMapShowIndexKey);
                }
                else
                {
                    // The map show index starts at 0 when it has never been saved.
                    return 0;
                }
            }
            set
            {
                PlayerPrefs.SetInt(currentMapShowIndexKey, value);
            }
        }

        /// <summary>
        /// 地图克数
        /// </summary>
        public int MapAmount
        {
            get
            {
                if (PlayerPrefs.HasKey(mapAmountKey))
                {
                    return PlayerPrefs.GetInt(mapAmountKey);
                }
                else
                {
                    // The map amount reads as 0 until it has been saved.
                    return 0;
                }
            }
            set
            {
                PlayerPrefs.SetInt(mapAmountKey, value);
            }
        }

        /// <summary>
        /// 获取宝箱信息
        /// </summary>
        /// <returns>The box info.</returns>
        public List<MBox> GetBoxInfo()
        {
            // Returns null both when no boxes were saved and when the stored JSON fails to parse,
            // so callers get null rather than an empty list.
            string json = PlayerPrefs.GetString(boxInfoKey, string.Empty);
            List<MBox> box = null;
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    box = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MBox>>(json);
                }
                catch (System.Exception )
                {
                    Debug.LogError("JsonConvert.Deserialize List MBox Fail");
                }
            }
            return box;
        }
        /// <summary>
        /// 保存宝箱信息
        /// </summary>
        /// <param name="boxes">Boxes.</param>
        public void SaveBoxInfo(List<MBox> boxes)
        {
            // A null list is ignored, so this cannot clear stored boxes. An empty list is written
            // as [] and still fires TreasureBoxDataChange.
            if (boxes != null)
            {
                PlayerPrefs.SetString(boxInfoKey, Newtonsoft.Json.JsonConvert.SerializeObject(boxes));
                EventManager.Fire(EventManagerType.TreasureBoxDataChange);
            }
        }

        /// <summary>
        /// 获取某道具数量
        /// </summary>
        /// <param name="goodsId">Goods identifier.</param>
        public int GetGoodsCount(int goodsId)
        {
            // Refreshes the cache field. The first call loads from PlayerPrefs, and later calls
            // reuse the cached dictionary.
            GoodsCountInfo = GetGoodsCountDic();
            if (GoodsCountInfo != null && GoodsCountInfo.ContainsKey(goodsId))
            {
                return GoodsCountInfo[goodsId];
            }
            else
            {
                // Unknown ids and missing data both read as 0.
                return 0;
            }
        }

        /// <summary>
        /// 获取当前生成的地图
        /// </summary>
        /// <returns>The current map.</returns>
        public MMap GetCurMap()
        {
            MMap map = null;
            string json = PlayerPrefs.GetString(mapKey, string.Empty);
            if (!string.IsNullOrEmpty(json))
            {
                // Unlike GetBoxInfo, a parse failure here is swallowed without logging and yields
                // null.
                try
                {
                    map = Newtonsoft.Json.JsonConvert.DeserializeObject<MMap>(json);
                }
                catch (System.Exception)
                {
                }
            }
            return map;
        }

        /// <summary>
        /// 保存生成的地图
        /// </summary>
        /// <param name="mapInfo">Map info.</param>
        public void SaveCurMap(MMap mapInfo)
        {
            // Null maps are skipped, and saving a map fires no event.
            if (mapInfo == null)
            {
                return;
            }
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(mapInfo);
            if (!string.IsNullOrEmpty(json))
            {
                PlayerPrefs.SetString(mapKey, json);
            }
        }

        /// <summary>
        /// 获取宝箱信息
        /// </summary>
        /// <returns>The box info.</returns>
        public List<MTreasureChestInfo> GetChestInfo()
        {
            // A parse failure is logged and returns null.
            string json = PlayerPrefs.GetString(chestInfoKey, string.Empty);
            List<MTreasureChestInfo> chests = null;
            if (!string.IsNullOrEmpty(chestInfoKey))
            {
                try
                {
                    chests = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MTreasureChestInfo>>(json);
                }
                catch (System.Exception)
                {
                    Debug.LogError("JsonConvert.Deserialize List Chest Fail");
                }
            }
            return chests;
        }
        /// <summary>
        /// 保存宝箱信息
        /// </summary>
        /// <param name="boxes">Boxes.</param>
        public void SaveChestInfo(List<MTreasureChestInfo> chests)
        {
            // Null is ignored. A non-null list, even an empty one, overwrites the stored chests
            // and fires ChestDataChange.
            if (chests != null)
            {
                PlayerPrefs.SetString(chestInfoKey, Newtonsoft.Json.JsonConvert.SerializeObject(chests));
                EventManager.Fire(EventManagerType.ChestDataChange);
            }
        }

        /// <summary>
        /// 获取任务数据
        /// </summary>
        /// <returns>The task datas.</returns>
        public List<MTaskData> GetTaskDatas()
        {
            // Returns null when nothing is stored or when the JSON fails to parse; the failure is
            // logged.
            List<MTaskData> taskDatas = null;
            string json = PlayerPrefs.GetString(taskDataKey, string.Empty);
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    taskDatas = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MTaskData>>(json);
                }
                catch (System.Exception)
                {
                    Debug.LogError("JsonConvert.Deserialize Task Data Fail");
                }
            }
            return taskDatas;
        }

        /// <summary>
        /// 保存任务数据
        /// </summary>
        /// <param name="taskDatas">Task datas.</param>
        public void SaveTaskData(List<MTaskData> taskDatas)
        {
            // Null is ignored. Otherwise the whole list replaces the stored tasks and
            // TaskDataChange fires.
            if (taskDatas != null)
            {
                PlayerPrefs.SetString(taskDataKey, Newtonsoft.Json.JsonConvert.SerializeObject(taskDatas));
                EventManager.Fire(EventManagerType.TaskDataChange);
            }
        }

        /// <summary>
        /// 获取至尊宝箱数据
        /// </summary>
        /// <returns>The super chest.</returns>
        public MSuperChest GetSuperChest()
        {
            // A parse failure is swallowed silently and yields null.
            MSuperChest superChest = null;
            string json = PlayerPrefs.GetString(superChestKey, string.Empty);
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    superChest = Newtonsoft.Json.JsonConvert.DeserializeObject<MSuperChest>(json);
                }
                catch (System.Exception)
                {
                }
            }
            return superChest;
        }

        /// <summary>
        /// 保存至尊宝箱数据
        /// </summary>
        /// <param name="superChest">Super chest.</param>
        public void SaveSuperChest(MSuperChest superChest)
        {
            // Null is ignored. Otherwise the chest is written and SuperChestDataChange fires.
            if (superChest == null)
            {
                return;
            }
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(superChest);
            if (!string.IsNullOrEmpty(json))
            {
                PlayerPrefs.SetString(superChestKey, json);
                EventManager.Fire(EventManagerType.SuperChestDataChange);
            }
        }

        /// <summary>
        /// 获取至尊宝箱任务数据
        /// </summary>
        /// <returns>The super chest task datas.</returns>
        public List<MSuperChestTask> GetSuperChestTaskDatas()
        {
            // Returns null when nothing is stored or parsing fails; the failure is logged.
            List<MSuperChestTask> taskDatas = null;
            string json = PlayerPrefs.GetString(superChestTaskKey, string.Empty);
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    taskDatas = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MSuperChestTask>>(json);
                }
                catch (System.Exception)
                {
                    Debug.LogError("JsonConvert.Deserialize Task Data Fail");
                }
            }
            return taskDatas;
        }

        /// <summary>
        /// 保存至尊宝箱任务数据
        /// </summary>
        /// <param name="taskDatas">Task datas.</param>
        public void SaveSuperChestTaskData(List<MSuperChestTask> taskDatas)
        {
            if (taskDatas != null)
            {
                // The whole list replaces what was stored, then SuperChestTaskDataChange fires.
                PlayerPrefs.SetString(superChestTaskKey, Newtonsoft.Json.JsonConvert.SerializeObject(taskDatas));
                EventManager.Fire(EventManagerType.SuperChestTaskDataChange);
            }
        }

        /// <summary>
        /// 重置至尊宝箱任务数据
        /// </summary>
        public void ResetSuperChestTaskData()
        {
            // Loads the tasks and resets each one (AlreadyCompleteTask becomes false, CompleteTime
            // becomes 0), then saves them, which fires SuperChestTaskDataChange. With nothing
            // stored, or data that fails to parse, it returns without writing.
            var taskDatas = GetSuperChestTaskDatas();
            if(taskDatas==null){
                return;
            }
            for (int i = 0; i < taskDatas.Count; i++) {
                taskDatas [i].Reset ();
            }
            SaveSuperChestTaskData(taskDatas);
        }

        /// <summary>
        /// 增加某道具数量
        /// </summary>
        /// <param name="goodsId">Goods identifier.</param>
        /// <param name="count">Count.</param>
        public void AddGoodsCount(int goodsId,int count)
        {
            // Starts from the cached dictionary so the new amount merges with the existing
            // entries. Example: stored {5:2} with AddGoodsCount(5, 3) gives {5:5}, and
            // AddGoodsCount(9, 1) adds {9:1}. A negative count lowers the total, and the result is
            // stored as is.
            GoodsCountInfo = GetGoodsCountDic();
            if (GoodsCountInfo == null)
            {
                GoodsCountInfo = new Dictionary<int, int>();
            }
            if (GoodsCountInfo.ContainsKey(goodsId))
            {
                GoodsCountInfo[goodsId] += count;
            }
            else
            {
                GoodsCountInfo[goodsId] = count;
            }
            // The full dictionary is reserialized on every change, and no change event is fired
            // for goods counts.
            PlayerPrefs.SetString(goodsCountKey, Newtonsoft.Json.JsonConvert.SerializeObject(GoodsCountInfo));
        }

        /// <summary>
        /// 设置某道具数
        /// </summary>
        /// <param name="goodsId">Goods identifier.</param>
        /// <param name="count">Count.</param>
        public void SetGoodsCount(int goodsId,int count)
        {
            // Replaces the count for one id and keeps the others. For example, {5:2} with
            // SetGoodsCount(5, 0) stores {5:0}, and the key stays present.
            GoodsCountInfo= GetGoodsCountDic();
            if (GoodsCountInfo == null)
            {
                GoodsCountInfo = new Dictionary<int, int>();
            }
            GoodsCountInfo[goodsId] = count;
            PlayerPrefs.SetString(goodsCountKey, Newtonsoft.Json.JsonConvert.SerializeObject(GoodsCountInfo));
        }

        /// <summary>
        /// 获取道具集合
        /// </summary>
        /// <returns>The goods count dic.</returns>
        public Dictionary<int, int> GetGoodsCountDic()
        {
            // Returns the cached instance itself, so a caller that mutates the result also changes
            // GoodsCountInfo.
            if (GoodsCountInfo != null)
            {
                return GoodsCountInfo;
            }
            else
            {
                string json = PlayerPrefs.GetString(goodsCountKey);
                if (string.IsNullOrEmpty(json))
                {
                    // With nothing stored, this returns a new empty dictionary. This method does
                    // not cache it, but GetGoodsCount, AddGoodsCount and SetGoodsCount assign the
                    // result to GoodsCountInfo.
                    return new Dictionary<int, int>();
                }
                else
                {
                    Dictionary<int, int> goodsCountDic = null;
                    try
                    {
                        goodsCountDic = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, int>>(json);
                    }
                    catch (System.Exception)
                    {
                        // Corrupt JSON yields an empty dictionary, so the next AddGoodsCount or
                        // SetGoodsCount overwrites the stored string with only the new entry.
                        return new Dictionary<int, int>();
                    }
                    // This is null if the stored JSON is the literal null. GetGoodsCount,
                    // AddGoodsCount and SetGoodsCount each check for that.
                    return goodsCountDic;
                }
            }
        }

        
    }
}
