/*
 * Plain id, name and behavior-list record, not derived from Asset.
 */
using System.Collections.Generic;

public class ProfessionAsset
{
    public string id;
    public string name;
    public List<AIBehavior> behaviors = new List<AIBehavior>();
}
