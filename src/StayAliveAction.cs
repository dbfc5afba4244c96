/*
 * A "STAY_ALIVE" GOAP action with cost 40, the highest cost here. On start it sends the bird to a
 * random destination using (-5, 5), and its Perform does nothing.
 */
using AI.Goap;
using UnityEngine;

public class StayAliveAction : GoapAction
{
    public StayAliveAction(GoapAgent agent, float delay = 1) : base(agent, delay)
    {
        goal = "STAY_ALIVE";
        cost = 40;
        targetString = "PlayerModel";
    }

    public override void OnStart()
    {
        base.OnStart();
        Bird pawn = agent.GetComponent<Bird>();
        pawn.SetRandomDestination(new Vector2(-5, 5));

    }

    public override void OnStop()
    {
        base.OnStop();
    }

    public override void Perform()
    {
    }

    public override GoapAction Clone()
    {
        return new StayAliveAction(agent, 1).SetClone(originalObjectGUID);
    }
}
