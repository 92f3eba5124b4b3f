/*
 * Adds four AudioSources to its own object on Awake: one for music, one shared by one-shot
 * effects, one for combo effects and a looping one for loop effects. Every call loads its clip by
 * name from Resources, music under Sounds/BGM and effects under Sounds/SE. Muting only sets the
 * sources' mute flags, and the effect toggles change all three effect sources together.
 */
using UnityEngine;

namespace MiviTra
{
    /// <summary>
    /// Music and sound effects, kept across scenes. Muting lasts for the session only.
    /// </summary>
    public class SoundManager : SingletonMonoBehaviour<SoundManager>
    {
        public AudioSource AttachBGMSource { get; private set; }

        public AudioSource AttachSESource { get; private set; }

        /// <summary>
        /// Combo sounds have their own source so they do not cut the other effects.
        /// </summary>
        private AudioSource _comboSESource;

        private AudioSource _loopSESource;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            AttachBGMSource = gameObject.AddComponent<AudioSource>();
            AttachSESource = gameObject.AddComponent<AudioSource>();
            _comboSESource = gameObject.AddComponent<AudioSource>();
            _loopSESource = gameObject.AddComponent<AudioSource>();
            // Only the loop source is set to loop here; PlayBGM sets looping on the music source
            // each time it starts a clip.
            _loopSESource.loop = true;
        }

        /// <summary>
        /// Loops the music; the same music already playing goes on without restarting.
        /// </summary>
        public void PlayBGM(string name, float volume)
        {
            var clip = Resources.Load<AudioClip>("Sounds/BGM/" + name);
            // Volume is set before the same-clip check, so calling again with the clip already
            // playing changes its volume without a restart.
            AttachBGMSource.volume = volume;
            if (AttachBGMSource.isPlaying && AttachBGMSource.clip == clip)
            {
                return;
            }
            AttachBGMSource.clip = clip;
            AttachBGMSource.loop = true;
            AttachBGMSource.Play();
        }

        public void PlaySE(string name, float delay = 0f)
        {
            // Each call replaces the clip and restarts the shared source, so a new effect cuts off
            // one still playing there.
            AttachSESource.clip = Resources.Load<AudioClip>("Sounds/SE/" + name);
            if (delay > 0f)
            {
                AttachSESource.PlayDelayed(delay);
            }
            else
            {
                AttachSESource.Play();
            }
        }

        public void PlayComboSE(string name)
        {
            _comboSESource.clip = Resources.Load<AudioClip>("Sounds/SE/" + name);
            _comboSESource.Play();
        }

        public void InitLoopSE()
        {
            _loopSESource.Stop();
        }

        public void StopLoopSE()
        {
            _loopSESource.Stop();
        }

        public bool IsPlayBGM()
        {
            // Reports the mute flag, not playback: it is true while music is stopped but unmuted.
            return !AttachBGMSource.mute;
        }

        public bool IsPlaySE()
        {
            // Only the shared source is read; SetSEMute keeps the mute flags of all three effect
            // sources equal.
            return !AttachSESource.mute;
        }

        public void BgmOn()
        {
            AttachBGMSource.mute = false;
        }

        public void BgmOff()
        {
            AttachBGMSource.mute = true;
        }

        public void SeOn()
        {
            SetSEMute(false);
        }

        public void SeOff()
        {
            SetSEMute(true);
        }

        private void SetSEMute(bool mute)
        {
            AttachSESource.mute = mute;
            _comboSESource.mute = mute;
            _loopSESource.mute = mute;
        }
    }
}
