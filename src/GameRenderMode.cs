/// <summary>
/// Two render modes, far view and short view.
/// </summary>
public enum GameRenderMode
{
    FarMode,
    ShortMode
}
