/*
 * A GOAP action that sends the bird toward the player and sets "InPlayerZone" true once it is
 * within 3 units. That flag is the precondition the attack and kill actions need. It also lists
 * "isPlayerDied" false as its effect, which matches KillAction's precondition.
 */
using AI.Goap;
using UnityEngine;

public class MoveToPlayerAction : GoapAction
{
    private Bird _pawn;
    private bool _isDestinationSet;

    public MoveToPlayerAction(GoapAgent agent, float delay = 1) : base(agent, delay)
    {
        requiredRange = 10;
        cost = 2;
        targetString = "PlayerModel";
        maxRunTime = 2;
        preconditions.Add("InPlayerZone", false);
        effects.Add("isPlayerDied", false);
        
    }

    public override void OnStart()
    {
        base.OnStart();
        _pawn = agent.GetComponent<Bird>();
        _isDestinationSet = false;
    }

    public override void OnStop()
    {
        base.OnStop();
    }
    public override GoapAction Clone()
    {
        return new MoveToPlayerAction(agent, 1).SetClone(originalObjectGUID);
    }

    public override void Perform()
    {
        // The destination is read from the target only once per run. Resetting the flag in OnStart
        // is what lets a new run aim at where the player has moved.
        if (!_isDestinationSet)
        {
            _pawn.SetDestination(target.transform.position);
            _isDestinationSet = true;
        }

        if (_pawn.IsNear(_pawn.transform.position, target.transform.position, 3))
        {
            agent.dataSet.SetData("InPlayerZone", true);
        }
    }
}
