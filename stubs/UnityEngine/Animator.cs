// Stand-in for Unity's Animator (UnityEngine): plays no clips; records triggers and played states for the game and tests.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_State;
        public bool IsName(string name) => m_State == name;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, string> m_States = new Dictionary<int, string>();
        public readonly List<string> Triggers = new List<string>();      // every SetTrigger, in order
        public readonly List<string> PlayedStates = new List<string>();  // every Play, in order

        public string LastTrigger => Triggers.Count > 0 ? Triggers[Triggers.Count - 1] : null;
        public void SetTrigger(string name) => Triggers.Add(name);
        public void SetFloat(string name, float value) { }

        // Layer -1 (Unity: the layer that has the state) makes the state current on every layer.
        public void Play(string stateName) => Play(stateName, -1);
        public void Play(string stateName, int layer)
        {
            PlayedStates.Add(stateName);
            if (layer < 0) m_States.Clear();
            else m_States.Remove(-1);
            m_States[layer] = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { m_State = m_States.TryGetValue(layerIndex, out string s) ? s : m_States.TryGetValue(-1, out s) ? s : null };

        public bool IsInTransition(int layerIndex) => false;
    }
}
