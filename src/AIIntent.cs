using UnityEngine;

/// <summary>
/// What an actor means to do: where (target, or targetActor's position when set) and how urgently.
/// </summary>
public struct AIIntent
{
    public AIIntentType type;
    public Vector3 target;
    public Actor targetActor;
    public float priority;
}
