using System.Collections.Generic;

namespace AI.Goap
{
    /// <summary>
    /// What an agent knows about its world, by key.
    /// </summary>
    public class DataSet
    {
        private readonly Dictionary<string, object> _data = new Dictionary<string, object>();

        public void SetData(string key, object value)
        {
            _data[key] = value;
        }

        // True when every condition's value equals the one held here.
        public bool Meets(Dictionary<string, object> conditions)
        {
            foreach (KeyValuePair<string, object> condition in conditions)
            {
                object value;
                if (!_data.TryGetValue(condition.Key, out value) || !Equals(value, condition.Value))
                    return false;
            }
            return true;
        }
    }
}
