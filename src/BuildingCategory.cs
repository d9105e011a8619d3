/// <summary>
/// Kind of building; the house is registered as Home.
/// </summary>
public enum BuildingCategory
{
    Home,
    Production,
    Military
}
