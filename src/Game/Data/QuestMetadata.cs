/*
 * Records a quest message as three strings and moves them to and from a dictionary under matching
 * keys, so Serialize's output can be handed straight back to Deserialize.
 */
using System.Collections.Generic;
using PixelCrushers;

namespace Game.Data
{
    /// <summary>
    /// A recorded quest message: its name, parameter and first value, which is all a replay sends.
    /// </summary>
    public class QuestMetadata
    {
        public string message;
        public string parameter;
        public string nodeArg;

        public void CopyFromMessageArgs(MessageArgs messageArgs)
        {
            message = messageArgs.message;
            parameter = messageArgs.parameter;
            // No values or a null first value give null; otherwise the first value's text is kept,
            // e.g. 3 becomes "3".
            nodeArg = messageArgs.values != null && messageArgs.values.Length > 0 ? messageArgs.values[0]?.ToString() : null;
        }

        public Dictionary<string, object> Serialize()
        {
            var data = new Dictionary<string, object>();
            data["message"] = message;
            data["parameter"] = parameter;
            data["nodeArg"] = nodeArg;
            return data;
        }

        public void Deserialize(Dictionary<string, object> data)
        {
            // A missing key throws; a stored null casts back to null.
            message = (string) data["message"];
            parameter = (string) data["parameter"];
            nodeArg = (string) data["nodeArg"];
        }
    }
}
