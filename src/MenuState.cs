/// <summary>
/// The menu screens; each has its Panel in MenuManager and GameManager.
/// </summary>
public enum MenuState
{
    FirstScreen,
    Game,
    Shop,
    Pause,
    Quest,
    WinLose
}
