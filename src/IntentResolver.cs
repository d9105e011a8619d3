using System.Collections.Generic;

public static class IntentResolver
{
    /// <summary>
    /// Picks the highest priority among the actor's last proposals, the earlier one on a tie;
    /// false when there are none.
    /// </summary>
    public static bool Resolve(Actor actor, out AIIntent intent)
    {
        intent = default;
        if (!actor.blackboard.TryGet(AIController.ProposalsKey, out List<AIIntent> proposals) || proposals.Count == 0)
            return false;

        intent = proposals[0];
        for (int i = 1; i < proposals.Count; i++)
        {
            if (proposals[i].priority > intent.priority)
                intent = proposals[i];
        }
        return true;
    }
}
