/*
 * A slot modifier tagged 'I'. Its tag shows when a slot's content includes an entry named
 * IngredientHolder.
 */
using System;
using UnityEngine;
using Solsalor.GameCore;

[SlotTagRenderer('I', ConsoleColor.Yellow, ConsoleColor.Black, 0)]
public class IngredientHolder : ISlotModifier, IGoalExclusive {
    public static bool IsTagVisible(SlotSettings slot) {
        return slot.content.Contains(x => x.name == "IngredientHolder");
    }

    public bool IsCompatibleWithGoal(ILevelGoal goal) {
        // It is compatible only with ingredient goals.
        return goal is IngredientsGoal;
    }
}
