// Stand-in for UnityEngine.Animator (Unity engine): keeps parameters and layer weights; plays and animates nothing.
using System.Collections.Generic;

namespace UnityEngine {
    public class Animator : Behaviour {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        readonly Dictionary<int, float> _layerWeights = new Dictionary<int, float>();

        public void SetFloat(string name, float value) { _floats[name] = value; }
        public float GetFloat(string name) { return _floats.TryGetValue(name, out float v) ? v : 0; }
        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { return _bools.TryGetValue(name, out bool v) && v; }
        /// <summary>
        /// The trigger stays set here, whereas Unity clears a trigger once a transition has used
        /// it.
        /// </summary>
        public void SetTrigger(string name) { _bools[name] = true; }
        public void SetLayerWeight(int layerIndex, float weight) { _layerWeights[layerIndex] = weight; }
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
    }
}
