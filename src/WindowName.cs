/// <summary>
/// Names each window; UIManager loads the prefab at Prefabs/UI/ plus this name.
/// </summary>
public enum WindowName
{
    StartUI,
    InputMessageUI,
    EndUI,
    PlayGameUI,
    StopUI,
    NoticeUI,
    RankingUI,
    HealthGameUI
}
