using System.Collections.Generic;
using UnityEngine;

namespace AI.Goap
{
    /// <summary>
    /// Goal-driven agent: it runs a copy of the action that best serves its goals (the goal with the highest
    /// multiplier first, then the cheapest runnable action) and chooses again when that action's time is up.
    /// </summary>
    public class GoapAgent : MonoBehaviour
    {
        public DataSet dataSet;
        public Dictionary<string, GoapGoal> goals;
        public List<GoapAction> possibleActions;

        private GoapAction _currentAction;

        public virtual void Awake()
        {
            dataSet = new DataSet();
            goals = new Dictionary<string, GoapGoal>();
            possibleActions = new List<GoapAction>();
        }

        // Enemy keeps Update for itself, so the agent thinks after it, on every frame it is enabled.
        private void LateUpdate()
        {
            Tick(Time.deltaTime);
        }

        private void Tick(float deltaTime)
        {
            if (_currentAction != null)
            {
                _currentAction.Run(deltaTime);
                if (!_currentAction.IsDone)
                    return;
                _currentAction.OnStop();
                _currentAction = null;
            }

            GoapAction next = ChooseAction();
            if (next == null)
                return;
            _currentAction = next.Clone();
            _currentAction.OnStart();
        }

        private GoapAction ChooseAction()
        {
            foreach (GoapGoal goal in goals.Values)
            {
                goal.UpdateMultiplier(dataSet);
            }

            GoapAction best = null;
            float bestMultiplier = 0;
            foreach (GoapAction action in possibleActions)
            {
                if (!action.CanRun())
                    continue;
                foreach (GoapGoal goal in goals.Values)
                {
                    if (!Serves(action, goal.key))
                        continue;
                    if (best == null || goal.multiplier > bestMultiplier
                        || goal.multiplier == bestMultiplier && action.cost < best.cost)
                    {
                        best = action;
                        bestMultiplier = goal.multiplier;
                    }
                }
            }
            return best;
        }

        // An action serves a goal when it has that goal, or when it readies an action that has it.
        private bool Serves(GoapAction action, string goalKey)
        {
            if (action.goal == goalKey)
                return true;
            foreach (GoapAction other in possibleActions)
            {
                if (other != action && other.goal == goalKey && other.IsReadiedBy(action))
                    return true;
            }
            return false;
        }
    }
}
