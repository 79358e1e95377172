/// <summary>
/// Holds the level to play; GamePlay switches it on and LevelComplete advances it.
/// </summary>
public class LevelController
{
    public static int LevelLoaded;
}
