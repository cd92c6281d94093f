/// <summary>
/// Defines Down (0) and Up (1), and a goal that reports its direction and deep index change.
/// </summary>
public enum DeepLevelDirection {
    Down,
    Up
}

public interface IDeepLevelGoal {
    DeepLevelDirection GetDirection ();

    int ChangeDeepIndex ();
}
