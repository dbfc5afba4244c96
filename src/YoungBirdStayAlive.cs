/*
 * GOAP action serving the STAY_ALIVE goal at a high cost of 40. It does all its work on start by
 * sending the enemy to a random destination.
 */
using AI.Goap;
using UnityEngine;

public class YoungBirdStayAlive : GoapAction
{
    public YoungBirdStayAlive(GoapAgent agent, float delay = 1f) : base(agent, delay)
    {
        goal = "STAY_ALIVE";
        cost = 40f;
        targetString = "PlayerModel";
    }

    public override void OnStart()
    {
        base.OnStart();
        // Agents without an Enemy component still run the action, but nothing moves.
        Enemy pawn = agent.GetComponent<Enemy>();
        if (pawn != null)
        {
            pawn.SetRandomDestination(new Vector2(-5f, 5f));
        }
    }
    public override void OnStop()
    {
        base.OnStop();
    }
    /// <summary>
    /// Nothing runs per frame; movement comes only from the destination set in OnStart.
    /// </summary>
    public override void Perform()
    {

    }

    public override GoapAction Clone()
    {
        return new YoungBirdStayAlive(agent).SetClone(originalObjectGUID);
    }
}
