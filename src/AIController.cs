using System.Collections.Generic;

/// <summary>
/// Asks an actor's behaviours in order and keeps their proposals on the actor's blackboard, where
/// IntentResolver reads them.
/// </summary>
public class AIController
{
    /// <summary>
    /// Blackboard key of the last proposals, a List of AIIntent in behaviour order.
    /// </summary>
    public const string ProposalsKey = "proposals";

    private readonly Actor _actor;
    private readonly List<AIBehavior> _behaviors;
    private readonly List<AIIntent> _proposals = new List<AIIntent>();

    public AIController(Actor actor, List<AIBehavior> behaviors)
    {
        _actor = actor;
        _behaviors = behaviors;
    }

    public void Tick(float dt)
    {
        _proposals.Clear();
        for (int i = 0; i < _behaviors.Count; i++)
        {
            AIIntent? proposal = _behaviors[i].ProposeIntent(_actor, dt);
            if (proposal.HasValue)
                _proposals.Add(proposal.Value);
        }

        _actor.blackboard.Set(ProposalsKey, _proposals);
    }

    /// <summary>
    /// Appends the behaviours not already held.
    /// </summary>
    public void AddBehaviors(List<AIBehavior> behaviors)
    {
        for (int i = 0; i < behaviors.Count; i++)
        {
            if (!_behaviors.Contains(behaviors[i]))
                _behaviors.Add(behaviors[i]);
        }
    }
}
