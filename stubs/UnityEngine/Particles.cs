// Stand-in for UnityEngine.ParticleSystem: nothing is simulated or drawn; the system keeps its
// playing state, simulation speed and shape scale. Play/Stop act on child systems too (withChildren).
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        private bool _playing;
        [SerializeField] private float _simulationSpeed = 1f;
        [SerializeField] private Vector3 _shapeScale = new Vector3(1f, 1f, 1f);

        public bool isPlaying { get { return _playing; } }

        public MainModule main { get { return new MainModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public void Play() { SetPlaying(true, true); }
        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { SetPlaying(false, withChildren); }

        private void SetPlaying(bool playing, bool withChildren)
        {
            _playing = playing;
            if (withChildren) SetPlayingUnder(transform, playing);
        }

        // The nearest ParticleSystem on each branch below t (which handles its own children).
        private static void SetPlayingUnder(Transform t, bool playing)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                var child = t.GetChild(i).GetComponent<ParticleSystem>();
                if (child != null) child.SetPlaying(playing, true);
                else SetPlayingUnder(t.GetChild(i), playing);
            }
        }

        // As in Unity, the modules are structs that hold a reference to their system, so writing a
        // property through a copy changes the system.
        public struct MainModule
        {
            private readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }
            public float simulationSpeed
            {
                get { return _system._simulationSpeed; }
                set { _system._simulationSpeed = value; }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem _system;
            internal ShapeModule(ParticleSystem system) { _system = system; }
            public Vector3 scale
            {
                get { return _system._shapeScale; }
                set { _system._shapeScale = value; }
            }
        }
    }
}
