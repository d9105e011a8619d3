/// <summary>
/// Species start in the first era and advance one step at a time up to Mythic.
/// </summary>
public enum Era
{
    Primitive,
    Tribal,
    Medieval,
    Industrial,
    Mythic
}
