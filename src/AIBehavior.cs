/// <summary>
/// One rule of an actor's thinking. Not a MonoBehaviour: one instance is created per asset and
/// shared by every actor of that asset.
/// </summary>
public abstract class AIBehavior
{
    /// <summary>
    /// Babies do not get this behaviour until they grow up.
    /// </summary>
    public bool AdultOnly;

    /// <summary>
    /// Returns what this behaviour wants the actor to do now, or null for nothing.
    /// </summary>
    public abstract AIIntent? ProposeIntent(Actor actor, float dt);
}
