/*
 * Loads level layouts from JSON text assets, caches each parsed design by level number and tracks
 * which design is current. loadLevel picks a text asset from the level number, hands its JSON to
 * LevelDesignParse, and stores the result both in the designs cache and as the current design. The
 * parser reads the board size and move count first. It then walks the top-level layers: a data
 * layer yields goals and per-cell number markers, and a slot layer yields one SlotSettings per
 * grid cell, built from numeric ids in each sub-layer. StartLevel records the chosen design and
 * switches to the game scene, and the static helpers turn JSON arrays into parameter, extension
 * and content lists.
 */
using System.Collections.Generic;
using Assets.Game.Scripts.DataManager;
using Solsalor;
using Solsalor.GameCore;
using Assets.Game.Scripts.DataManager.Table;
using UnityEngine.SceneManagement;

/// <summary>
/// Derives from BaseManager&lt;LevelsManager&gt;, the same base whose Instance property this class
/// uses to reach MUserInfoManager. It owns the design cache and the current-design slot that the
/// start methods fill.
/// </summary>
public class LevelsManager : BaseManager<LevelsManager>
{
    /// <summary>
    /// Backing field for currLevelDesign. It stays null until loadLevel, StartLevel or the setter
    /// assigns it, and that null is what makes the getter load lazily.
    /// </summary>
    private LevelDesign _currLevelDesign;

    public int level = 1;

    /// <summary>
    /// Cache of parsed designs keyed by level number. loadLevel fills it once per level and hands
    /// back the same stored object on later calls, so any change made to that design object is
    /// still there when the level is loaded again. StartLevel(int) reads from it directly.
    /// </summary>
    public Dictionary<int, LevelDesign> designs = new Dictionary<int, LevelDesign>();

    /// <summary>
    /// The first read with nothing assigned loads a level, so a read returns a design or lets a
    /// parse exception through. It does not return null.
    /// </summary>
    public LevelDesign currLevelDesign
    {
        get
        {
            // Null is the only trigger. Once a design is set, reads return it until something
            // assigns a different one.
            if (_currLevelDesign == null)
            {
                // The level number comes from the saved user info, not from the level field of
                // this class.
                loadLevel(BaseManager<MUserInfoManager>.Instance.userInfo.Level);
            }
            return _currLevelDesign;
        }
        set { _currLevelDesign = value; }
    }

    /// <summary>
    /// Makes levelNumber the current design. Its JSON is parsed only on the first request, and
    /// later calls for the same number reuse the cached object without reading the text asset
    /// again.
    /// </summary>
    public void loadLevel(int levelNumber)
    {
        if (designs.ContainsKey(levelNumber))
        {
            currLevelDesign = designs[levelNumber];
        }
        else {
            // Levels are grouped a hundred per text asset. (levelNumber - 1) / 100 uses integer
            // division, so levels 1 to 100 read leveldata0, levels 101 to 200 read leveldata1, and
            // level 250 reads leveldata2.
            string fileName = string.Format("leveldata{0}", (levelNumber - 1) / 100);
            // Entry name inside that asset, for example level250 for level 250.
            string levelName = string.Format("level{0}", levelNumber);
            // The text found under the asset and entry name is parsed at once into a new
            // LevelDesign.
            LevelDesign _LevelDesign = LevelDesignParse(PrefabsManager.Instance.GetText(fileName, levelName));
            // The parser cannot know the level number, so it is set here. For every design stored
            // through loadLevel, the cache key and the design's own number match.
            _LevelDesign.number = levelNumber;
            designs[levelNumber] = _LevelDesign;
            currLevelDesign = _LevelDesign;
        }
    }

    /// <summary>
    /// Builds a LevelDesign from one level's JSON. Header fields come first because later steps
    /// depend on them: fieldSize.y flips marker rows, and width times height gives the cell count
    /// of the slot layer. Top-level layers are then visited in array order. Only layers named data
    /// and slot are read, and any other layer name is passed over.
    /// </summary>
    private LevelDesign LevelDesignParse(string jsonstring)
    {
        LevelDesign _LevelDesign = new LevelDesign();
        SimpleJSON.JSONNode node = SimpleJSON.JSONNode.Parse(jsonstring);
        // colorCount is cast straight from the node. Width, height and movesCount are read as
        // strings and go through int.Parse, which throws FormatException if the text is not an
        // integer.
        _LevelDesign.colorCount = (int)node["properties"]["colorCount"];
        _LevelDesign.fieldSize.x = int.Parse((string)node["width"]);
        _LevelDesign.fieldSize.y = int.Parse((string)node["height"]);
        // The remaining moves and the original count start from the same parsed value, so
        // originMovesCount still holds the starting figure if movesCount is lowered later.
        _LevelDesign.originMovesCount = _LevelDesign.movesCount = int.Parse((string)node["properties"]["movesCount"]);
        _LevelDesign.path = (string)node["path"];
        int layersCount = node["layers"].Count;
        SimpleJSON.JSONNode layer = null;
        SimpleJSON.JSONNode subLayer = null;

        // Per-cell number markers from the num sub-layer, keyed by column and by row counted from
        // the bottom. The slot layer looks here for counts. It only sees markers from a data layer
        // that comes earlier in the layers array; if the data layer comes later, every lookup
        // misses and the defaults below stay in place.
        Dictionary<int2, List<NumData>> numsInfo = new Dictionary<int2, List<NumData>>();
        for (int i = 0; i < layersCount; i++)
        {
            layer = node["layers"][i];
            string layerName = (string)layer["name"];
            // A data layer carries only sub-layers. Among them, goals and num are read, and
            // sub-layers with other names are skipped.
            if (layer["name"].Equals("data"))
            {
                for (int k = 0; k < layer["layers"].Count; k++) {
                    subLayer = layer["layers"][k];
                    // For each goal object, its gid chooses the goal type and its name holds the
                    // target count as integer text. int.Parse throws FormatException on a name
                    // that is not an integer.
                    if (subLayer["name"].Equals("goals")) {
                        int goalcount = subLayer["objects"].Count;
                        int id = 0;
                        for (int m = 0; m < goalcount; m++)
                        {
                            id = (int)subLayer["objects"][m]["gid"];
                            // gids 22 to 27 map in order to Red, Green, Blue, Yellow, Purple and
                            // Orange. Example: gid 24 with name 15 gives a ColorCollectionGoal
                            // with one color parameter holding Blue and Float 15.
                            if(id>21&&id<28)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("ColorCollectionGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("color");
                                if (id == 22)
                                {
                                    param.ItemColor = ItemColor.Red;
                                }
                                else if (id == 23)
                                {
                                    param.ItemColor = ItemColor.Green;
                                }
                                else if (id == 24)
                                {
                                    param.ItemColor = ItemColor.Blue;
                                }
                                else if (id == 25)
                                {
                                    param.ItemColor = ItemColor.Yellow;
                                }
                                else if (id == 26)
                                {
                                    param.ItemColor = ItemColor.Purple;
                                }
                                else if (id == 27)
                                {
                                    param.ItemColor = ItemColor.Orange;
                                }
                                // The count is parsed as an int and stored in Float. The color
                                // goal keeps both its color and its count on this one parameter.
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }else if(id==28)
                            {
                                // Box goals, like bubble (gid 91) and honey (gid 127) goals, store
                                // the count in Int. For these three gids the count is found in
                                // Int, and for every other goal it is in Float.
                                LevelGoalInfo goalInfo = new LevelGoalInfo("BoxGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Int = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if(id==32)
                            {
                                // This is the only goal whose parameter is named target. The color
                                // goal uses color, and every other goal uses count.
                                LevelGoalInfo goalInfo = new LevelGoalInfo("IngredientsGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("target");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if (id == 33)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("BalloonGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if (id == 36)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("TriggerGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if (id == 51)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("SlimeGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if (id == 91)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("BubbleGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Int = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if (id > 100 && id < 108)
                            {
                                // gids 101 to 107 all become ColorBalloonGoal with only a count
                                // parameter and no color. The seven ids differ only in the gid
                                // passed to the goal info constructor.
                                LevelGoalInfo goalInfo = new LevelGoalInfo("ColorBalloonGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if (id == 108)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("RainbowHorseGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if (id == 109)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("RainbowSheepGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if (id == 110)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("IronBoxGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if (id > 110 && id < 118)
                            {
                                // gids 111 to 117 likewise all become ColorBoxGoal, differing only
                                // in the gid passed to the constructor.
                                LevelGoalInfo goalInfo = new LevelGoalInfo("ColorBoxGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if (id == 118)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("CanTowerGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if (id == 119)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("EggGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if (id == 120)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("ShellGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else if (id == 121)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("SodaBottleGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }else if (id == 122)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("WatermelonGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }else if (id == 123)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("BulbGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Float = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }else if (id == 127)
                            {
                                LevelGoalInfo goalInfo = new LevelGoalInfo("HoneyGoal", id);
                                goalInfo.parameters = new List<LevelParameter>();
                                LevelParameter param = new LevelParameter("count");
                                param.Int = int.Parse((string)subLayer["objects"][m]["name"]);
                                goalInfo.parameters.Add(param);
                                _LevelDesign.goals.Add(goalInfo);
                            }
                            else
                            {
                                // Any other gid, such as 29 or 50, adds no goal. It is only
                                // written to the Unity log, and parsing continues with the next
                                // object.
                                UnityEngine.Debug.Log("goalId:"+id);
                            }
                        }
                    }else if (subLayer["name"].Equals("num"))
                    {
                        // Number markers: each object gives a pixel-style position, the sub-layer
                        // it applies to in type, and a count in name.
                        int numscount = subLayer["objects"].Count;
                        SimpleJSON.JSONNode numLayer = null;
                        for (int m = 0; m < numscount; m++)
                        {
                            numLayer = subLayer["objects"][m];
                            // x and y are integer-divided by 100 before the float conversion, so
                            // 350 becomes column 3 and any remainder is dropped.
                            float xpos = (int)numLayer["x"]/100;
                            float ypos = (int)numLayer["y"]/100;
                            int _xpos =(int) xpos;
                            // Marker y counts rows from the top, while keys put row 0 at the
                            // bottom. Example with height 9: y = 200 gives row 2 from the top, and
                            // the key row is 9 - 2 - 1 = 6. The slot loop computes that same row
                            // for the cell.
                            int _ypos = _LevelDesign.fieldSize.y - (int)ypos -1;
                            int2 key = new int2(_xpos, _ypos);
                            // Several markers can share a cell, one for each target sub-layer, so
                            // each key holds a list.
                            if (!numsInfo.ContainsKey(key))
                            {
                                numsInfo[key] = new List<NumData>();
                            }
                            // type names the slot sub-layer the count is for; layer1, layer2 and
                            // lock are the names matched later. Unlike goal names, name is cast
                            // from the node rather than parsed from text.
                            numsInfo[key].Add(new NumData((string)numLayer["type"],(int)numLayer["name"]));
                        }
                    }
                }
            }
            else if(layer["name"].Equals("slot"))
            {
                // A new list is made each time a slot layer is met, so if there are several slot
                // layers only the last one's cells remain.
                _LevelDesign.slots = new List<SlotSettings>();
                // Each sub-layer's data array holds one id per cell, width times height entries in
                // row-major order starting at the top-left. A width or height of zero yields no
                // slots.
                int soltcount = _LevelDesign.fieldSize.x * _LevelDesign.fieldSize.y;
                int layercount = layer["layers"].Count;
                int confId=0;
                ConfColor confColor = null;
                for (int k = 0; k < soltcount; k++)
                {
                    // Flat index to cell: the column is k modulo width, and the row is flipped so
                    // that 0 is the bottom. Example with width 9 and height 9: k = 10 gives column
                    // 1 and row 9 - 1 - 1 = 7.
                    int xpos = k % _LevelDesign.fieldSize.x;
                    int ypos = _LevelDesign.fieldSize.y - (k / _LevelDesign.fieldSize.x)-1;
                    SlotSettings setting = new SlotSettings(xpos,ypos);
                    setting.content = new List<SlotContent>();
                    // Only id 29 in layer1 clears this flag. A cleared cell is left out of slots
                    // entirely instead of being added empty.
                    bool isEffectiveSlot = true;
                    // Sub-layers are visited in array order, which is also the order their
                    // contents are appended to the cell. The same flat index k is read from each
                    // one.
                    for (int j = 0; j < layercount; j++)
                    {
                        confId = (int)layer["layers"][j]["data"][k];
                        // Zero means the cell has nothing on this sub-layer, whichever sub-layer
                        // it is.
                        if (confId == 0)
                        {
                            continue;
                        }
                        // In conf, only ids 1 and 2 add anything. Both become Modifier content
                        // with the prefab name looked up through ConfColor, and id 1 also carries
                        // a condition_Ingredient parameter.
                        if (layer["layers"][j]["name"].Equals("conf"))
                        {
                            if (confId == 1)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Modifier);
                                LevelParameter lp = new LevelParameter("condition_Ingredient");
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }else if (confId == 2)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Modifier);
                                setting.content.Add(cont);
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if (layer["layers"][j]["name"].Equals("bg"))
                        {
                            // Ids in the bg sub-layer are never read into the design.
                            continue;
                        }
                        else if (layer["layers"][j]["name"].Equals("layer1"))
                        {
                            // Ids 21 to 27 give a Chip. Id 21 gets no color parameter; ids 22 to
                            // 27 get Red, Green, Blue, Yellow, Purple and Orange in that order,
                            // the same mapping the goals use for gids 22 to 27. Any layer1 id not
                            // handled by one of the branches below adds nothing.
                            if(confId>20&&confId<28)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                if (confId != 21)
                                {
                                    LevelParameter lp = new LevelParameter("color");
                                    if (confId == 22)
                                    {
                                        lp.ItemColor = ItemColor.Red;
                                    }
                                    else if (confId == 23)
                                    {
                                        lp.ItemColor = ItemColor.Green;
                                    }
                                    else if (confId == 24)
                                    {
                                        lp.ItemColor = ItemColor.Blue;
                                    }
                                    else if (confId == 25)
                                    {
                                        lp.ItemColor = ItemColor.Yellow;
                                    }
                                    else if (confId == 26)
                                    {
                                        lp.ItemColor = ItemColor.Purple;
                                    }
                                    else if (confId == 27)
                                    {
                                        lp.ItemColor = ItemColor.Orange;
                                    }
                                    cont.parameters.Add(lp);
                                }
                                setting.content.Add(cont);
                            }else if(confId==28)
                            {
                                // Id 28 is a Block whose layer parameter defaults to 1. It is
                                // replaced by the count of a layer1 marker on the same cell, if
                                // there is one.
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Block);
                                LevelParameter lp = new LevelParameter("layer");
                                int2 key = new int2(xpos,ypos);
                                lp.Float = 1;
                                if (numsInfo.ContainsKey(key))
                                {
                                    // If several layer1 markers share a cell, the loop leaves the
                                    // last one's count in place. The later marker lookups follow
                                    // the same rule.
                                    for (int m = 0; m < numsInfo[key].Count; m++)
                                    {
                                        if (numsInfo[key][m].layer.Equals("layer1"))
                                        {
                                            lp.Float = numsInfo[key][m].count;
                                        }
                                    }
                                }
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }
                            else if(confId==29)
                            {
                                // Id 29 removes the cell from slots. The continue only moves on to
                                // the next sub-layer, so later sub-layers can still add content to
                                // a setting that is not kept.
                                isEffectiveSlot = false;
                                continue;
                            }
                            else if (confId == 32)
                            {
                                // Id 32 here and id 108 further down both give a Chip with an
                                // Ingredient parameter, and no value is set on that parameter.
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                LevelParameter lp = new LevelParameter("Ingredient");
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }else if (confId == 33)
                            {
                                // Id 33 takes its layer count from a layer1 marker but sets no
                                // default. Without a marker, the parameter keeps whatever value a
                                // new LevelParameter starts with.
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                LevelParameter lp = new LevelParameter("layer");
                                cont.parameters.Add(lp);
                                int2 key = new int2(xpos, ypos);
                                if (numsInfo.ContainsKey(key))
                                {
                                    for (int m = 0; m < numsInfo[key].Count; m++)
                                    {
                                        if (numsInfo[key][m].layer.Equals("layer1"))
                                        {
                                            lp.Float = numsInfo[key][m].count;
                                        }
                                    }
                                }
                                setting.content.Add(cont);
                            }
                            else if (confId == 35)
                            {
                                // Id 35 adds a color parameter without assigning an ItemColor to
                                // it.
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                LevelParameter lp = new LevelParameter("color");
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }
                            else if (confId == 36)
                            {
                                confColor = ConfColor.Get(confId);
                                // Id 36 uses the fixed prefab name TriggerChip rather than the
                                // ConfColor prefab name. Its layer count defaults to 20 unless a
                                // layer1 marker gives one.
                                SlotContent cont = new SlotContent("TriggerChip", SlotContent.Type.Chip);
                                LevelParameter lp = new LevelParameter("layer");
                                int2 key = new int2(xpos, ypos);
                                lp.Float = 20;
                                if (numsInfo.ContainsKey(key))
                                {
                                    for (int m = 0; m < numsInfo[key].Count; m++)
                                    {
                                        if (numsInfo[key][m].layer.Equals("layer1"))
                                        {
                                            lp.Float = numsInfo[key][m].count;
                                        }
                                    }
                                }
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }
                            else if (confId == 37||confId==38)
                            {
                                // Ids 37 and 38 share a prefab lookup and differ only in sign: 37
                                // gives hRocketBomb and 38 gives vRocketBomb.
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                if (confId == 37)
                                {
                                    cont.sign = "hRocketBomb";
                                }
                                else
                                {
                                    cont.sign = "vRocketBomb";
                                }
                                setting.content.Add(cont);
                            }
                            else if (confId == 39)
                            {
                                // Id 39 and ids 110, 120 and 127 each add a plain Chip with no
                                // parameters. Ids 109, 118, 121 and 126 each add a plain Block.
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                setting.content.Add(cont);
                            }
                            else if (confId > 39 && confId < 46)
                            {
                                // Ids 40 to 45 follow the same color order as ids 22 to 27, from
                                // 40 Red through 45 Orange.
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                LevelParameter lp = new LevelParameter("color");
                                if (confId == 40)
                                {
                                    lp.ItemColor = ItemColor.Red;
                                }
                                else if (confId == 41)
                                {
                                    lp.ItemColor = ItemColor.Green;
                                }
                                else if (confId == 42)
                                {
                                    lp.ItemColor = ItemColor.Blue;
                                }
                                else if (confId == 43)
                                {
                                    lp.ItemColor = ItemColor.Yellow;
                                }
                                else if (confId == 44)
                                {
                                    lp.ItemColor = ItemColor.Purple;
                                }
                                else if (confId == 45)
                                {
                                    lp.ItemColor = ItemColor.Orange;
                                }
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }
                            else if (confId > 100 && confId < 107)
                            {
                                // Ids 101 to 106 repeat that color order, from 101 Red through 106
                                // Orange.
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                LevelParameter lp = new LevelParameter("color");
                                if (confId == 101)
                                {
                                    lp.ItemColor = ItemColor.Red;
                                }
                                else if (confId == 102)
                                {
                                    lp.ItemColor = ItemColor.Green;
                                }
                                else if (confId == 103)
                                {
                                    lp.ItemColor = ItemColor.Blue;
                                }
                                else if (confId == 104)
                                {
                                    lp.ItemColor = ItemColor.Yellow;
                                }
                                else if (confId == 105)
                                {
                                    lp.ItemColor = ItemColor.Purple;
                                }
                                else if (confId == 106)
                                {
                                    lp.ItemColor = ItemColor.Orange;
                                }
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }
                            else if (confId == 108)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                LevelParameter lp = new LevelParameter("Ingredient");
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }
                            else if (confId == 109)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Block);
                                setting.content.Add(cont);
                            }
                            else if (confId == 110)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                setting.content.Add(cont);
                            }
                            else if (confId > 110 && confId < 117)
                            {
                                // Ids 111 to 116 repeat it again, from 111 Red through 116 Orange.
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                LevelParameter lp = new LevelParameter("color");
                                if (confId == 111)
                                {
                                    lp.ItemColor = ItemColor.Red;
                                }
                                else if (confId == 112)
                                {
                                    lp.ItemColor = ItemColor.Green;
                                }
                                else if (confId == 113)
                                {
                                    lp.ItemColor = ItemColor.Blue;
                                }
                                else if (confId == 114)
                                {
                                    lp.ItemColor = ItemColor.Yellow;
                                }
                                else if (confId == 115)
                                {
                                    lp.ItemColor = ItemColor.Purple;
                                }
                                else if (confId == 116)
                                {
                                    lp.ItemColor = ItemColor.Orange;
                                }
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }
                            else if (confId == 118)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Block);
                                setting.content.Add(cont);
                            }
                            else if (confId == 119)
                            {
                                // Id 119 is a Chip whose layer count defaults to 2 and is
                                // overridden by a layer1 marker.
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                LevelParameter lp = new LevelParameter("layer");
                                int2 key = new int2(xpos, ypos);
                                lp.Float = 2;
                                if (numsInfo.ContainsKey(key))
                                {
                                    for (int m = 0; m < numsInfo[key].Count; m++)
                                    {
                                        if (numsInfo[key][m].layer.Equals("layer1"))
                                        {
                                            lp.Float = numsInfo[key][m].count;
                                        }
                                    }
                                }
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }
                            else if (confId == 120)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                setting.content.Add(cont);
                            }else if(confId==121)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Block);
                                setting.content.Add(cont);
                            }else if (confId == 122)
                            {
                                // Id 122 is a Block with a default layer count of 3. Id 123 below
                                // works the same way with a default of 2.
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Block);
                                LevelParameter lp = new LevelParameter("layer");
                                int2 key = new int2(xpos, ypos);
                                lp.Float = 3;
                                if (numsInfo.ContainsKey(key))
                                {
                                    for (int m = 0; m < numsInfo[key].Count; m++)
                                    {
                                        if (numsInfo[key][m].layer.Equals("layer1"))
                                        {
                                            lp.Float = numsInfo[key][m].count;
                                        }
                                    }
                                }
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }
                            else if (confId == 123)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Block);
                                LevelParameter lp = new LevelParameter("layer");
                                int2 key = new int2(xpos, ypos);
                                lp.Float = 2;
                                if (numsInfo.ContainsKey(key))
                                {
                                    for (int m = 0; m < numsInfo[key].Count; m++)
                                    {
                                        if (numsInfo[key][m].layer.Equals("layer1"))
                                        {
                                            lp.Float = numsInfo[key][m].count;
                                        }
                                    }
                                }
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }else if(confId==124||confId==125)
                            {
                                // Ids 124 and 125 are Blocks that differ only in sign: faceLeft
                                // for 124 and faceRight for 125.
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Block);
                                if (confId == 124)
                                {
                                    cont.sign = "faceLeft";
                                }
                                else
                                {
                                    cont.sign = "faceRight";
                                }
                                setting.content.Add(cont);
                            }
                            else if (confId == 126)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Block);
                                setting.content.Add(cont);
                            }
                            else if (confId == 127)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Chip);
                                setting.content.Add(cont);
                            }
                        }
                        else if (layer["layers"][j]["name"].Equals("layer2"))
                        {
                            // In layer2, id 51 adds a Block and id 52 adds a ChipModifier. Both
                            // default to a layer count of 1 and read any override from a marker
                            // whose type is layer2, not layer1. Other ids add nothing.
                            if (confId == 51)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Block);
                                LevelParameter lp = new LevelParameter("layer");
                                cont.parameters.Add(lp);
                                lp.Float = 1;
                                int2 key = new int2(xpos, ypos);
                                if (numsInfo.ContainsKey(key))
                                {
                                    for (int m = 0; m < numsInfo[key].Count; m++)
                                    {
                                        if (numsInfo[key][m].layer.Equals("layer2"))
                                        {
                                            lp.Float = numsInfo[key][m].count;
                                        }
                                    }
                                }
                                setting.content.Add(cont);
                            }else if (confId == 52)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.ChipModifier);
                                LevelParameter lp = new LevelParameter("layer");
                                cont.parameters.Add(lp);
                                lp.Float = 1;
                                int2 key = new int2(xpos, ypos);
                                if (numsInfo.ContainsKey(key))
                                {
                                    for (int m = 0; m < numsInfo[key].Count; m++)
                                    {
                                        if (numsInfo[key][m].layer.Equals("layer2"))
                                        {
                                            lp.Float = numsInfo[key][m].count;
                                        }
                                    }
                                }
                                setting.content.Add(cont);
                            }
                        }
                        else if (layer["layers"][j]["name"].Equals("lock"))
                        {
                            // In lock, ids 61 and 62 each add Cage content whose layer count comes
                            // only from a marker of type lock, with no default set. Other ids add
                            // nothing.
                            if (confId == 61)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Cage);
                                LevelParameter lp = new LevelParameter("layer");
                                int2 key = new int2(xpos, ypos);
                                if (numsInfo.ContainsKey(key))
                                {
                                    for (int m = 0; m < numsInfo[key].Count; m++)
                                    {
                                        if (numsInfo[key][m].layer.Equals("lock"))
                                        {
                                            lp.Float = numsInfo[key][m].count;
                                        }
                                    }
                                }
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }
                            else if (confId == 62)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Cage);
                                LevelParameter lp = new LevelParameter("layer");
                                int2 key = new int2(xpos, ypos);
                                if (numsInfo.ContainsKey(key))
                                {
                                    for (int m = 0; m < numsInfo[key].Count; m++)
                                    {
                                        if (numsInfo[key][m].layer.Equals("lock"))
                                        {
                                            lp.Float = numsInfo[key][m].count;
                                        }
                                    }
                                }
                                cont.parameters.Add(lp);
                                setting.content.Add(cont);
                            }
                        }
                        else if (layer["layers"][j]["name"].Equals("bubble"))
                        {
                            // In bubble, only id 91 adds anything: Modifier content with no
                            // parameters.
                            if (confId == 91)
                            {
                                confColor = ConfColor.Get(confId);
                                SlotContent cont = new SlotContent(confColor.prefabName, SlotContent.Type.Modifier);
                                setting.content.Add(cont);
                            }
                        }
                    }
                    // Cells are added in flat-index order, so slots runs from the top row down and
                    // left to right within a row, without any cell that was marked with 29.
                    if (isEffectiveSlot)
                    {
                        _LevelDesign.slots.Add(setting);
                    }
                    else
                    {
                        continue;
                    }
                }
            }
        }
        // Goals come back in the order of the goal objects, without the unknown gids. Slots may
        // number fewer than width times height.
        return _LevelDesign;
    }

    

    /// <summary>
    /// One num marker: the sub-layer name it targets and its count. These are only read during
    /// LevelDesignParse.
    /// </summary>
    public class NumData
    {
        /// <summary>
        /// Compared with string Equals against layer1, layer2 or lock, so the match is
        /// case-sensitive.
        /// </summary>
        public string layer;

        public int count;

        public NumData(string _layer, int _count)
        {
            layer = _layer;
            count = _count;
        }
    }

    /// <summary>
    /// Turns a JSON array of parameter objects into LevelParameter values, one per element in array
    /// order. An empty array yields an empty list.
    /// </summary>
    public static List<LevelParameter> GetJsonArray2LevelParameter(SimpleJSON.JSONArray lpJsonArray)
    {
        List<LevelParameter> lpList = new List<LevelParameter>();
        int lpCount = lpJsonArray.Count;
        for (int j = 0; j < lpCount; j++)
        {
            SimpleJSON.JSONNode lpNode = lpJsonArray[j];
            // The name is passed to the constructor and is also assigned to name directly.
            LevelParameter lp = new LevelParameter((string)lpNode["name"]);
            lp.name = (string)lpNode["name"];
            lp.Float = (float)lpNode["Float"];
            // ItemColor is stored as integer text and is cast to the enum after int.Parse, so the
            // JSON must hold the enum's numeric value. Text that is not an integer throws
            // FormatException.
            lp.ItemColor = (ItemColor)(int.Parse((string)lpNode["ItemColor"]));
            // Coordinate, Float and Text are converted straight from the node rather than parsed
            // from text.
            lp.Coordinate.x = (int)lpNode["Coordinate_x"];
            lp.Coordinate.y = (int)lpNode["Coordinate_y"];
            lp.Text = (string)lpNode["Text"];
            lpList.Add(lp);
        }
        return lpList;
    }

    /// <summary>
    /// Reads slot extensions. Each one has a coordinate given as coord_x and coord_y integer text,
    /// passed through SlotExtension.GetInt2, and a nested parameters array.
    /// </summary>
    public static List<SlotExtension> GetJsonArray2LevelSlotExtension(SimpleJSON.JSONArray slotJsonArray)
    {
        List<SlotExtension> seList = new List<SlotExtension>();
        int seCount = slotJsonArray.Count;
        for (int i = 0; i < seCount; i++)
        {
            SimpleJSON.JSONNode seNode = slotJsonArray[i];
            int coord_x = int.Parse((string)seNode["coord_x"]);
            int coord_y = int.Parse((string)seNode["coord_y"]);
            SlotExtension se = new SlotExtension(SlotExtension.GetInt2(coord_x, coord_y));
            // The parsed list replaces whatever parameter list the constructor set.
            se.parameters = GetJsonArray2LevelParameter((SimpleJSON.JSONArray)seNode["parameters"]);
            seList.Add(se);
        }
        return seList;
    }

    /// <summary>
    /// Reads slot contents in array order. name becomes the prefab name argument, and type is
    /// integer text cast to SlotContent.Type, so the JSON must hold the enum's numeric values
    /// rather than its names.
    /// </summary>
    public static List<SlotContent> GetJsonArray2LevelSlotContent(SimpleJSON.JSONArray slotJsonArray)
    {
        List<SlotContent> contentList = new List<SlotContent>();
        int contentCount = slotJsonArray.Count;
        for (int i = 0; i < contentCount; i++)
        {
            SimpleJSON.JSONNode contentNode = slotJsonArray[i];
            SlotContent content = new SlotContent((string)contentNode["name"],(SlotContent.Type)(int.Parse((string)contentNode["type"])));
            // Parameters are read by GetJsonArray2LevelParameter, and the result replaces the list
            // the constructor created.
            content.parameters = GetJsonArray2LevelParameter((SimpleJSON.JSONArray)contentNode["parameters"]);
            contentList.Add(content);
        }
        return contentList;
    }

    /// <summary>
    /// Records the given design both as LevelDesign.selected, a static field, and as the current
    /// design. Both assignments happen before GameBase is asked to switch to the Game scene.
    /// </summary>
    public void StartLevel(LevelDesign levelSesign)
    {
        LevelDesign.selected = levelSesign;
        currLevelDesign = levelSesign;

        if (SceneManager.GetActiveScene().buildIndex != 3)
        {
            MonoSingleton<GameBase>.Instance.SwitchScene(GameBase.Scenes.Game, true);
        }
        else
        {
            MonoSingleton<GameBase>.Instance.SwitchScene(GameBase.Scenes.Game, true);
        }
    }

    /// <summary>
    /// Starts a cached level by number. This overload reads designs directly and does not call
    /// loadLevel, so the level must have been loaded first or the dictionary indexer throws
    /// KeyNotFoundException.
    /// </summary>
    public void StartLevel(int levelNumber)
    {
        StartLevel(designs[levelNumber]);

        // Runs after the scene switch has been requested, and only on this path. NextLevel and
        // StartLevel(LevelDesign) do not make this call.
        ObdetecSDK.LogQuestBegin(levelNumber); //关卡数据打点
    }

    /// <summary>
    /// Loads the level number that the user info holds at call time and starts it. This method only
    /// reads that number and does not change it.
    /// </summary>
    public void NextLevel()
    {
        loadLevel(BaseManager<MUserInfoManager>.Instance.userInfo.Level);
        // currLevelDesign is read after loadLevel has set it, so the getter's lazy loading branch
        // is not taken here.
        StartLevel(currLevelDesign);
    }
}
