/// <summary>
/// Groups shared game enums: event identifiers, quest kinds, gender, rating-panel kinds, URL
/// environments and game states. All are numbered implicitly except GameState, whose values are
/// fixed.
/// </summary>
public enum EventManagerType {
    WebSocketOnOpen,
    WebSocketOnError,
    WebSocketOnClose,
    WebSocketConnect,
    WebSocketDisconnect,
    HttpOrNetworkError,
    HttpUnknownResponseCode,
    UserItemChange,
    LifeCountdown,
    UserInfoReset,
    HomePageRefresh,
    AddMove,
    PopShowTargetViewClose,
    StartTalk,
    PassOneSecond,
    MapCreated,
    ShowProductClock,
    TokenExpired,
    CoinChange,
    LevelChange,
    BoosterChange,
    BubbleFishDie,
    ShovelChange,
    CrystalChange,
    TreasureBoxDataChange,
    ChestDataChange,
    TaskDataChange,
    SuperChestTaskDataChange,
    MoveCountChange,
    LevelBonus,
    LevelBonusStep,
    BoosterOver,
    BoosterSelected,
    BoosterLaunch,
    BoosterCancle,
    GameWin,
    DiggingTreasure,
    ShowGetCoinAnim,

    UseAddThreeMove,
    UseFrontBoosterForStartGame,
    UseGameBooster,
    UseAddFiveMove,
    OpenOnceTreasureMapBox,
    OpenOnceCrystalChest,
    SuperChestDataChange,

}

public enum QuestType {
    NEW,
    MAIN,
    SUB
}

public enum Gender {
    MALE,
    FEMALE,
    OTHER
}

public enum RatePanelType {
    RatePanel,
    Suggestion
}

/// <summary>
/// Implicit numbering gives Test 0, PreRelease 1 and Release 2, so an unset UrlType reads as Test.
/// </summary>
public enum UrlType {
    Test,
    PreRelease,
    Release
}

/// <summary>
/// Explicit values keep each state's number fixed even if members are reordered; for example, game
/// stays 4.
/// </summary>
public enum GameState {
    start = 0,
    version = 1,
    load = 2,
    home = 3,
    game = 4
}
