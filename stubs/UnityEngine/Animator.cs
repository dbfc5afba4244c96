// Plain stand-in for the engine (UnityEngine): Animator keeps its parameters (triggers as bools, as the
// engine reports them) and layer weights by the layer names set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string[] layerNames = new string[0];

        [NonSerialized] private Dictionary<string, float> _floats = new Dictionary<string, float>();
        [NonSerialized] private Dictionary<string, int> _ints = new Dictionary<string, int>();
        [NonSerialized] private Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        [NonSerialized] private Dictionary<int, float> _weights = new Dictionary<int, float>();

        public void SetFloat(string name, float value) { _floats[name] = value; }
        public void SetInteger(string name, int value) { _ints[name] = value; }
        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { bool v; return _bools.TryGetValue(name, out v) && v; }
        public void SetTrigger(string name) { _bools[name] = true; }

        public int GetLayerIndex(string layerName)
        {
            return Array.IndexOf(layerNames, layerName);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            _weights[layerIndex] = weight;
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1)
        {
        }
    }
}
