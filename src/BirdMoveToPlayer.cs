/*
 * GOAP action that sends the enemy toward the player. Once the enemy is within 3 units, it sets
 * the zone flag that the attack and kill actions list as a precondition. It runs only while that
 * flag is false.
 */
using AI.Goap;
using UnityEngine;

public class BirdMoveToPlayer : GoapAction
{
    private Enemy _pawn;
    private bool _isDestinationSet;

    public BirdMoveToPlayer(GoapAgent agent, float delay = 1f) : base(agent, delay)
    {
        requiredRange = 10f;
        cost = 2f;
        targetString = "PlayerModel";
        maxRunTime = 2f;

        preconditions.Add("InPlayerZone", false);
        effects.Add("isPlayerDied", false);
    }

    public override void OnStart()
    {
        base.OnStart();
        _pawn = agent.GetComponent<Enemy>();
        _isDestinationSet = false;
    }
    public override void OnStop()
    {
        base.OnStop();
    }
    public override GoapAction Clone()
    {
        return new BirdMoveToPlayer(agent).SetClone(originalObjectGUID);
    }

    public override void Perform()
    {
        // The destination is the player's position at the first Perform only; later player
        // movement is not followed until the action starts again.
        if (!_isDestinationSet)
        {
            _pawn.SetDestination(target.transform.position);
            _isDestinationSet = true;
        }

        // The 3-unit test matches the distance BirdKill uses to clear the flag.
        if (_pawn.IsNear(_pawn.transform.position, target.transform.position, 3f))
        {
            agent.dataSet.SetData("InPlayerZone", true);
        }
    }
}
