using System;

/// <summary>
/// A Panel of the game scene's GameManager.
/// </summary>
[Serializable]
public class GamePanel : Panel
{
}
