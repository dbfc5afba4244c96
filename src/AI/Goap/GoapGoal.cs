namespace AI.Goap
{
    /// <summary>
    /// A goal the agent's actions name by key; the higher its multiplier, the more it matters.
    /// </summary>
    public abstract class GoapGoal
    {
        public string key;
        public float multiplier;

        protected GoapGoal(string key, float multiplier)
        {
            this.key = key;
            this.multiplier = multiplier;
        }

        // Re-weighs the goal from the agent's data before each choice.
        public abstract void UpdateMultiplier(DataSet data);
    }
}
