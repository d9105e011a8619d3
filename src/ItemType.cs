/// <summary>
/// Resources are handed to the province at the campfire; currency (gold) stays with the actor.
/// </summary>
public enum ItemType
{
    Resource,
    Currency
}
