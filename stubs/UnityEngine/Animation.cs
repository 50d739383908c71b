// Stand-in for UnityEngine.Animator and AnimatorStateInfo. There are no clips or controllers:
// SetTrigger(name) makes `name` the current state at once (no transitions), every state lasts 1 s,
// and the animation events the clips would raise are sent by the Player's `call` command.
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string _state = "";

        public void SetTrigger(string name) { _state = name ?? ""; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(_state); }

        public bool IsInTransition(int layerIndex) { return false; }

        // As in Unity (keepAnimatorStateOnDisable off): disabling the animator or its object
        // returns it to the entry state.
        private void OnDisable() { _state = ""; }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _state;
        internal AnimatorStateInfo(string state) { _state = state ?? ""; }

        public float length { get { return 1f; } }

        // The state is named after the trigger that entered it. A full or prefixed name matches
        // too: "Base Layer.Hide" and "LevelUp_Hide" both match the state entered by "Hide".
        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(_state)) return false;
            if (name == _state) return true;
            return name.EndsWith("." + _state, StringComparison.Ordinal) || name.EndsWith("_" + _state, StringComparison.Ordinal);
        }
    }
}
