using System;
using System.Collections.Generic;
using UnityEngine;

namespace AI.Goap
{
    /// <summary>
    /// One thing an agent can do: it may run when its preconditions hold and its target is within
    /// requiredRange; it runs for maxRunTime seconds (the delay given, unless set), performing while
    /// the target stays in range.
    /// </summary>
    public abstract class GoapAction
    {
        protected GoapAgent agent;
        public string goal;
        public float requiredRange = float.MaxValue;
        public float cost;
        public string targetString;
        public float maxRunTime;
        public Dictionary<string, object> preconditions = new Dictionary<string, object>();
        public Dictionary<string, object> effects = new Dictionary<string, object>();
        public GameObject target;
        protected string originalObjectGUID = Guid.NewGuid().ToString();
        private float _runTime;

        protected GoapAction(GoapAgent agent, float delay)
        {
            this.agent = agent;
            maxRunTime = delay;
        }

        public bool IsDone
        {
            get { return _runTime >= maxRunTime; }
        }

        public bool CanRun()
        {
            return agent.dataSet.Meets(preconditions) && IsInRange(FindTarget());
        }

        // True when an effect of the given action meets one of this action's preconditions.
        public bool IsReadiedBy(GoapAction action)
        {
            foreach (KeyValuePair<string, object> effect in action.effects)
            {
                object value;
                if (preconditions.TryGetValue(effect.Key, out value) && Equals(value, effect.Value))
                    return true;
            }
            return false;
        }

        public virtual void OnStart()
        {
            _runTime = 0;
            target = FindTarget();
        }

        public virtual void Run(float deltaTime)
        {
            _runTime += deltaTime;
            if (IsInRange(target))
                Perform();
        }

        public abstract void Perform();

        public virtual void OnStop()
        {
            target = null;
        }

        // A fresh copy for one run; it keeps the original's GUID through SetClone.
        public abstract GoapAction Clone();

        public GoapAction SetClone(string originalGUID)
        {
            originalObjectGUID = originalGUID;
            return this;
        }

        // The target is the object of that name, or else the one with that tag.
        private GameObject FindTarget()
        {
            GameObject found = GameObject.Find(targetString);
            if (found == null)
                found = GameObject.FindGameObjectWithTag(targetString);
            return found;
        }

        private bool IsInRange(GameObject obj)
        {
            return obj != null && Vector3.Distance(obj.transform.position, agent.transform.position) <= requiredRange;
        }
    }
}
