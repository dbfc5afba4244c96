// Plain stand-in for the engine (UnityEngine): audio clips and sources; nothing is heard, a source keeps
// what it plays and stops by itself at the end of a clip that does not loop.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        [NonSerialized] private float _startTime = -1f;

        public bool isPlaying
        {
            get { return _startTime >= 0f && clip != null && (loop || Time.time - _startTime < clip.length); }
        }

        public void Play()
        {
            _startTime = Time.time;
        }

        public void Stop()
        {
            _startTime = -1f;
        }
    }
}
