/*
 * Plays music and sound effects by clip name from two serialized clip lists and keeps lists of
 * what it started, so they can be stopped by name. Music is exclusive: starting a track that is
 * not already playing stops and forgets every tracked track first. Sound effects share a default
 * source, and each new effect drops earlier default-source entries from tracking. Lookup takes the
 * first clip with a matching name; a missing name logs a warning and leaves the source with a null
 * clip.
 */
using System.Collections.Generic;
using Garmerel.Utils;
using UnityEngine;

namespace Game.Managers
{
    public class AudioManager : Singleton<AudioManager>
    {
        /// <summary>
        /// Pairs a clip with the source it was played on, so entries can be matched by name and
        /// stopped.
        /// </summary>
        private struct AudioData
        {
            public AudioSource source;
            public AudioClip clip;
        }

        [Header("Non destroyable sources")]
        public AudioSource mainMusicSource;
        public AudioSource sfxSource;

        [Header("Resources")]
        [SerializeField]
        private List<AudioClip> _sfxClips;
        [SerializeField]
        private List<AudioClip> _musicClips;

        /// <summary>
        /// Entries stay here until replaced or stopped by name; a non-looping clip that ends on its
        /// own is not removed.
        /// </summary>
        private readonly List<AudioData> _musicPlaying = new List<AudioData>();
        private readonly List<AudioData> _sfxPlaying = new List<AudioData>();

        public void PlayMusic(string audioId, bool isLooping = true, AudioSource audioSource = null, float volume = 0.8f)
        {
            // A call with the clip that is still playing is ignored, so the track does not
            // restart.
            if (IsMusicPlaying(audioId))
            {
                return;
            }

            if (_musicPlaying.Count > 0)
            {
                // Each entry is stopped and removed; the index steps back after each removal.
                for (int i = 0; i < _musicPlaying.Count; i++)
                {
                    _musicPlaying[i].source.Stop();
                    _musicPlaying.RemoveAt(i);
                    i--;
                }
            }

            var clip = FindClip(audioId, _musicClips);
            AudioData data = new AudioData { clip = clip };

            // Without a caller source, music goes to mainMusicSource; the chosen source gets its
            // clip, volume and loop before Play.
            if (audioSource == null)
            {
                audioSource = mainMusicSource;               
            }

            data.source = audioSource;
            data.source.clip = data.clip;
            data.source.volume = volume;
            data.source.loop = isLooping;
            data.source.Play();

            // Added even when the clip was not found, so the list can hold an entry with a null
            // clip.
            _musicPlaying.Add(data);
        }

        public bool StopMusic(string audioId)
        {
            // Becomes true when at least one entry matched and was stopped; entries with a null
            // source are skipped and stay in the list.
            bool isStopEnabled = false;
            for (int i = 0; i < _musicPlaying.Count; i++)
            {
                if (_musicPlaying[i].source != null)
                {
                    // Matching is by clip name, so every entry with that name is stopped; an entry
                    // whose clip was not found matches none.
                    if (_musicPlaying[i].clip != null && _musicPlaying[i].clip.name == audioId)
                    {
                        _musicPlaying[i].source.Stop();
                        _musicPlaying.RemoveAt(i);
                        i--;
                        isStopEnabled = true;
                    }
                }
            }

            return isStopEnabled;
        }

        public void PlaySfx(string audioId, bool isLooping = false, AudioSource audioSource = null, float volume = 0.75f)
        {
            // Entries on the default sfxSource are dropped from tracking without a Stop call, so
            // at most one default-source entry remains after this call; entries on caller sources
            // remain until StopSfx removes them.
            if (_sfxPlaying.Count > 0)
            {
                for (int i = 0; i < _sfxPlaying.Count; i++)
                {
                    if (_sfxPlaying[i].source == sfxSource)
                    {
                        _sfxPlaying.RemoveAt(i);
                        i--;
                    }
                }
            }

            var clip = FindClip(audioId, _sfxClips);
            AudioData data = new AudioData { clip = clip };

            if (audioSource == null)
            {
                audioSource = sfxSource;
            }

            data.source = audioSource;
            data.source.clip = data.clip;
            data.source.volume = volume;
            data.source.loop = isLooping;
            data.source.Play();

            _sfxPlaying.Add(data);
        }

        public bool StopSfx(string audioId)
        {
            bool isStopEnabled = false;
            for (int i = 0; i < _sfxPlaying.Count; i++)
            {
                if (_sfxPlaying[i].source != null)
                {
                    if (_sfxPlaying[i].clip != null && _sfxPlaying[i].clip.name == audioId)
                    {
                        _sfxPlaying[i].source.Stop();
                        _sfxPlaying.RemoveAt(i);
                        i--;
                        isStopEnabled = true;
                    }
                }
            }

            return isStopEnabled;
        }

        /// <summary>
        /// Looks up a music clip by name without playing it; unlike FindClip it returns null when
        /// the music list is unset.
        /// </summary>
        public AudioClip FindMusic(string audioId)
        {
            if (_musicClips == null)
            {
                return null;
            }

            for (int i = 0; i < _musicClips.Count; i++)
            {
                if (_musicClips[i].name == audioId)
                {
                    return _musicClips[i];
                }
            }

            Debug.LogWarningFormat("Clip {0} not found ", audioId);

            return null;
        }

        /// <summary>
        /// Linear search for the first clip with the given name; the list passed in must not be
        /// null.
        /// </summary>
        private AudioClip FindClip(string audioId, List<AudioClip> clips)
        {
            for (int i = 0; i < clips.Count; i++)
            {
                if (clips[i].name == audioId)
                {
                    return clips[i];
                }
            }

            Debug.LogWarningFormat("Clip {0} not found ", audioId);

            return null;
        }

        private bool IsMusicPlaying(string audioId)
        {
            for (int i = 0; i < _musicPlaying.Count; i++)
            {
                // A failed FindClip in PlayMusic can leave an entry with a null clip; a
                // non-looping track that has ended no longer counts.
                if (_musicPlaying[i].clip != null && _musicPlaying[i].clip.name == audioId && _musicPlaying[i].source.isPlaying)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
