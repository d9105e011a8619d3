/// <summary>
/// Intent kinds; None does nothing, Wander and CutTree only move.
/// </summary>
public enum AIIntentType
{
    None,
    Wander,
    Attack,
    CutTree,
    Sleep,
    Eat,
    Relax,
    Talk,
    Play
}
