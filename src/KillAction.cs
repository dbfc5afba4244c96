/*
 * A "KillPlayer" GOAP action that costs 30, more than AttackPlayerAction's 5, and needs the player
 * alive and the agent in the player zone. It deals no damage. On start and on each Perform it
 * checks whether the bird is within 3 units of the target and clears "InPlayerZone" if not, so the
 * movement action can run again.
 */
using AI.Goap;
using UnityEngine;

public class KillAction : GoapAction
{
    private Bird _pawn;

    public KillAction(GoapAgent agent, float delay = 1) : base(agent, delay)
    {
        goal = "KillPlayer";
        cost = 30;
        maxRunTime = 2;
        preconditions.Add("isPlayerDied", false);
        preconditions.Add("InPlayerZone", true);
        targetString = "PlayerModel";
    }

    public override void OnStart()
     {
        base.OnStart();
        _pawn = agent.GetComponent<Bird>();
        if (!_pawn.IsNear(_pawn.transform.position, target.transform.position, 3))
        {
            agent.dataSet.SetData("InPlayerZone", false);
        }
        Debug.Log("On start Kill action");
    }
    public override GoapAction Clone()
    {
        return new KillAction(agent, 1).SetClone(originalObjectGUID);
    }
    public override void Perform()
    {
        if (!_pawn.IsNear(_pawn.transform.position, target.transform.position,3))
        {
            agent.dataSet.SetData("InPlayerZone", false);
        }
    }
}
