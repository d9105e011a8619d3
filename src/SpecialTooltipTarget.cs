using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tooltip data of one object: a title and matching lists of field names and values.
/// </summary>
public class SpecialTooltipTarget : MonoBehaviour
{
    public string title;
    public List<string> fieldNames;
    public List<string> fieldValues;
}
