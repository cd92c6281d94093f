/// <summary>
/// Declares a compatibility check between an implementer and a given LevelRule.
/// </summary>
public interface ILevelRuleExclusive {
    bool IsCompatibleWith(LevelRule rule);
}
