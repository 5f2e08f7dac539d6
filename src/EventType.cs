/// <summary>
/// Names game event kinds as plain enum values with no attached data.
/// </summary>
public enum EventType
{
    test,
    StartGame,
    PlayingGame,
    WaitGame,
    StopGame,
    EndGame,
    GetCar,
    SetSpeed,
    UpdateLevelItem,
    HideMainButton,
    InstanceObstacle,
    AddObstacle
}
