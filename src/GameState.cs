/// <summary>
/// Game state; MapBox sets Active once the planet is built.
/// </summary>
public enum GameState
{
    Menu,
    Active
}
