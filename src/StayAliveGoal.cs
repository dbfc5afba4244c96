/*
 * Defines a GOAP goal under the given key whose UpdateMultiplier override does nothing.
 */
using AI.Goap;
using UnityEngine;

public class StayAliveGoal : GoapGoal
    {
        public StayAliveGoal(string key, float multiplier = 1f) : base(key, multiplier)
        {
            
        }
        public override void UpdateMultiplier(DataSet data)
        {
        }
    }
