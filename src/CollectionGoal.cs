using System.Collections.Generic;

/// <summary>
/// Collect an amount of some content: each one that is about to be destroyed counts. The goal's
/// name says which content; a colour goal counts only the chips of its colour.
/// </summary>
public class CollectionGoal : ILevelGoal
{
    /// <summary>
    /// What a goal collects: contents of one class (or a subclass), of one colour when given.
    /// </summary>
    public class Target
    {
        public string contentName;
        public ItemColor color;

        public bool EqualContent(ISlotContent content)
        {
            for (System.Type t = content.GetType(); t != null; t = t.BaseType)
            {
                if (t.Name == contentName)
                {
                    ItemColor own = content is IColored ? ((IColored)content).color : content is ColorBox ? ((ColorBox)content).color : ItemColor.Unknown;
                    return !color.IsPhysicalColor() || own == color;
                }
            }
            return false;
        }
    }

    static readonly Dictionary<string, string> contentOfGoal = new Dictionary<string, string>
    {
        { "ColorCollectionGoal", "SimpleChip" }, { "BoxGoal", "Box" }, { "IngredientsGoal", "IngredientChip" },
        { "BalloonGoal", "BalloonChip" }, { "TriggerGoal", "TriggerChip" }, { "SlimeGoal", "Slime" },
        { "BubbleGoal", "Bubble" }, { "ColorBalloonGoal", "ColorBalloon" }, { "RainbowHorseGoal", "RainbowHorseChip" },
        { "RainbowSheepGoal", "RainbowSheep" }, { "IronBoxGoal", "IronBox" }, { "ColorBoxGoal", "ColorBox" },
        { "CanTowerGoal", "CanTower" }, { "EggGoal", "Egg" }, { "ShellGoal", "Shell" },
        { "SodaBottleGoal", "SodaBottle" }, { "WatermelonGoal", "Watermelon" }, { "BulbGoal", "Bulb" },
        { "HoneyGoal", "Honey" }
    };

    public Target target = new Target();
    protected int remaining;

    /// <summary>
    /// The amount is in "color" for colour goals, "count" otherwise.
    /// </summary>
    public CollectionGoal(LevelGoalInfo info)
    {
        this.info = info;
        string content;
        target.contentName = contentOfGoal.TryGetValue(info.name, out content) ? content : info.name;
        if (info.name == "ColorCollectionGoal")
        {
            target.color = info["color"].ItemColor;
            remaining = info["color"].Int;
        }
        else if (info.name == "ColorBalloonGoal" || info.name == "ColorBoxGoal")
        {
            // Ids 101-106 and 111-116 are the balloons and boxes of one colour, Red to Orange; 107
            // and 117 are those of any colour.
            int index = info.goalId % 10;
            target.color = index <= 6 ? (ItemColor)index : ItemColor.Unknown;
            remaining = info["count"].Int;
        }
        else
        {
            remaining = info["count"].Int;
        }
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroy);
    }

    void OnContentDestroy(ISlotContent content)
    {
        if (remaining > 0 && target.EqualContent(content))
        {
            remaining--;
            ForceUpdateCounters();
        }
    }

    public override bool IsComplete()
    {
        return remaining <= 0;
    }

    public override int GetRemaining()
    {
        return remaining;
    }
}
