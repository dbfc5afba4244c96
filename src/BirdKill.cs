/*
 * GOAP action for the KillPlayer goal at cost 30, well above the attack action's 5. It requires
 * the player to be alive and the agent to be in the zone. While running, it only checks that the
 * enemy is still within 3 units of the player and clears the zone flag once it is not.
 */
using AI.Goap;
using UnityEngine;

public class BirdKill : GoapAction
{
    private Enemy _pawn;

    public BirdKill(GoapAgent agent, float delay = 1f) : base(agent, delay)
    {
        goal = "KillPlayer";
        cost = 30f;
        maxRunTime = 2f;

        preconditions.Add("isPlayerDied", false);
        preconditions.Add("InPlayerZone", true);
        targetString = "PlayerModel";
    }

    public override void OnStart()
    {
        base.OnStart();
        _pawn = agent.GetComponent<Enemy>();

        // The distance is checked once on start too, covering a player who left before the first
        // Perform.
        if (!_pawn.IsNear(_pawn.transform.position, target.transform.position, 3f))
        {
            agent.dataSet.SetData("InPlayerZone", false);
        }
        Debug.Log("On start Kill action");
    }
    public override GoapAction Clone()
    {

        return new BirdKill(agent).SetClone(originalObjectGUID);
    }

    public override void Perform()
    {
        if (!_pawn.IsNear(_pawn.transform.position, target.transform.position, 3f))
        {
            agent.dataSet.SetData("InPlayerZone", false);
        }
    }
}
