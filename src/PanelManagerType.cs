/// <summary>
/// ui更新菜单类型枚举
/// </summary>
public enum Panel
{
	//首页
	PanelMain,
	//主页
	PanelMap,
	/// <summary>
	/// Members are numbered implicitly, so PanelMain is 0, PanelMap 1, PanelBuildEditor 2 and
	/// PanelVisitHome 3.
	/// </summary>
	PanelBuildEditor,
    PanelVisitHome,
}

/// <summary>
/// Values are implicit from PopSetting as 0, so inserting or removing a member renumbers every
/// later one. Popups, top tabs, team views and game panels all share this one enum, so their
/// numbers run on in a single sequence.
/// </summary>
public enum Pop
{
    PopSetting,
    BuyLives,
    PopBuyProp,
    BuyResult,
    LevelOver,
    LevelPass,
    BuyCoins,
    PopAddMoves,
    PopCantOpenBox,
    PopFrontProp,
    PopOpenBox,
    PopOutOfLives,
    PopQuitCurrentLevel,
    PopFBConnect,
    PopQuitGame,
    PopLevelClear,
    PopShowTarget,
    PopFinishTarget,
    PopComingSoon,
    PopGamingMenu,
    PopNewBooster,
    PopPayFail,
    PopUpdateVersion,
    PopTask,
    PopGetStars,
    PopTaskReward,
    PopDailyBonus,
    PopWinningStreak,
    PopOutOfMoves,
    PopBuildingInfo,
    PopNameIsland,
    PopRenameIsland1,
    PopLanguageSetting,
    //Top Tabs
    PanelShop,
    PanelHome,
    PanelRank,
    PanelBag,
    PanelTeam,
    PanelHide,
    //Badge view
    SelectBadgeView,
    //Team info view
    TeamInfoView,
    //Join team dialog
    TeamInfoView_Join,
    CreateMyName,
    TestPop1,
    TestPop2,
    //Pops
    GameStartPanel,
    GameFailPanel,
    GameQuitPanel,
    GameTargetPanel,
    GameTasPanel,
    GameWinPanel,
    GameLifePanel,
    GameBuyItemPanel,
    GameRateUsPanel,
    GameSettingPanel,
    GameLanguagePanel,
    GameShopPanel,
    GameConnectPromptPanel,
    GameConnectFacebookPrompt,
    GameExcavateTreasurePanel,
    GameChestPanel,
    GameTaskPanel,
    GameSuperChestTaskPanel,
    GameRewardCardPanel,
    GameAwardPanel,
    AllGoalCompletePanel,
    VersionUpdatePanel,
    GameRewardPanel,
    GameUnlockTipPanel,
    GameSuperChestRewardPanel,
}

/// <summary>
/// Four display states of a pop; Hided is 0, so an unset PopAct reads as Hided.
/// </summary>
public enum PopAct {
    Hided,
    ToShow,
    Showed,
    ToHide
}
