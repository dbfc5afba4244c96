/*
 * Defines a kill-player action that needs the player alive and the agent inside the player zone.
 * In OnStart and Perform it sets the zone flag to false whenever IsNear reports the target outside
 * 3 units, which breaks this action's own precondition.
 */
using AI.Goap;
using UnityEngine;

public class YoungBirdKill : GoapAction
{
    Enemy _pawn;

    public YoungBirdKill(GoapAgent agent, float delay = 1f) : base(agent, delay)
    {
        goal = "KillPlayer";
        cost = 30;
        maxRunTime = 2f;
        preconditions.Add("isPlayerDied", false);
        preconditions.Add("InPlayerZone", true);
        targetString = "PlayerModel";
    }

    public override void OnStart()
    {
        base.OnStart();
        // Perform reads _pawn, so OnStart must run before it.
        _pawn = agent.GetComponent<Enemy>();
        if(!_pawn.IsNear(_pawn.transform.position, target.transform.position, 3f))
        {
            agent.dataSet.SetData("InPlayerZone", false);
        }
        Debug.Log("On start Kill action");
    }

    public override GoapAction Clone()
    {
        // The copy is built with the default delay and linked to its source through the GUID.
        return new YoungBirdKill(agent, 1f).SetClone(this.originalObjectGUID);
    }

    public override void Perform()    
    {
        if(!_pawn.IsNear(_pawn.transform.position, target.transform.position, 3f))
        {
            agent.dataSet.SetData("InPlayerZone", false);
        }
    }
    
}
