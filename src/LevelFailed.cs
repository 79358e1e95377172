/// <summary>
/// timeflag is true while the level runs, and false once it is paused or finished.
/// </summary>
public class LevelFailed
{
    public static bool timeflag = true;
}
