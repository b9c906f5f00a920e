/// <summary>
/// Build indexes of the scenes.
/// </summary>
public static class SceneIndex
{
    public const int MainScene = 0;
    public const int Battle = 1;
}
