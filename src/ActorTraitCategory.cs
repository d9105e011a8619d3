/// <summary>
/// Category of an actor trait, set on each ActorTraitAsset.
/// </summary>
public enum ActorTraitCategory
{
    Body,
    Mind
}
