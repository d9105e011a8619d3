/// <summary>
/// The short text describing what an actor is doing, kept on its blackboard.
/// </summary>
public static class AIActivity
{
    private const string Key = "activity";

    public static void Set(Actor actor, string text)
    {
        actor.blackboard.Set(Key, text);
    }

    /// <summary>
    /// "idle" when nothing has been set.
    /// </summary>
    public static string Get(Actor actor)
    {
        return actor.blackboard.TryGet(Key, out string text) ? text : "idle";
    }
}
