/*
 * GOAP action that walks the enemy toward the player while the zone flag is false. Once the enemy
 * is within 3 units, it sets the flag that the attack action needs. It declares a false
 * player-death flag as its effect.
 */
using AI.Goap;
using UnityEngine;

public class YoungBirdMoveToPlayer : GoapAction
{
    private Enemy _pawn;
    private bool _isDestinationSet;

    public YoungBirdMoveToPlayer(GoapAgent agent, float delay = 1f) : base(agent, delay)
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
        return new YoungBirdMoveToPlayer(agent).SetClone(originalObjectGUID);
    }

    public override void Perform()
    {
        // The target is captured at the first Perform only; a moving player is not re-targeted
        // until OnStart resets the flag.
        if (!_isDestinationSet)
        {
            _pawn.SetDestination(target.transform.position);
            _isDestinationSet = true;
        }

        // Being within 3 units, such as 2.9, flips the zone flag, even though the attack itself
        // requires 1.5.
        if (_pawn.IsNear(_pawn.transform.position, target.transform.position, 3f))
        {
            agent.dataSet.SetData("InPlayerZone", true);
        }
    }
}
