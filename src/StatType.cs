/// <summary>
/// A Stat's value kind; Stats adds and subtracts only Int and Float.
/// </summary>
public enum StatType
{
    Int,
    Float,
    String
}
