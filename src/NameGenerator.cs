/*
 * Builds a name from one random entry of each of up to three word groups, in order. Null or empty
 * groups are skipped, and parts are separated by spaces only when the asset's useSpaces is set.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NameGenerator
{
    public static string Generate(NameAsset asset)
    {
        if (asset == null) return "UNKNOWN";

        StringBuilder name = new StringBuilder();

        void AppendGroup(List<string> group)
        {
            if (group == null || group.Count == 0) return;
            string selected = group[Random.Range(0, group.Count)];
            if (asset.useSpaces && name.Length > 0) name.Append(" ");
            name.Append(selected);
        }

        AppendGroup(asset.group1);
        AppendGroup(asset.group2);
        AppendGroup(asset.group3);

        return name.ToString();
    }
}
