using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>One manager a game: reset() when the game starts, then getInstance(). Each added clip plays
    /// through an AudioSource of its own on the manager's object.</summary>
    public class SoundManager
    {
        static SoundManager instance;
        readonly GameObject speakers = new GameObject("SoundManager");

        public static void reset()
        {
            if (instance != null) Object.Destroy(instance.speakers);
            instance = null;
        }

        public static SoundManager getInstance() =>
            instance != null && instance.speakers != null ? instance : instance = new SoundManager();

        /// <summary>The channel ("SFX", "VOICE") names what kind of sound it is.</summary>
        public SoundClip addSound(AudioClip clip, string channel)
        {
            var source = speakers.AddComponent<AudioSource>();
            source.clip = clip;
            return new SoundClip(new AudibleSound(source));
        }

        public AudibleSound Play(SoundClip clip)
        {
            clip.sound.Play();
            return clip.sound;
        }
    }

    public class SoundClip
    {
        internal readonly AudibleSound sound;
        internal SoundClip(AudibleSound sound) { this.sound = sound; }
    }

    public class AudibleSound
    {
        readonly AudioSource source;
        internal AudibleSound(AudioSource source) { this.source = source; }
        public bool isPlaying => source.isPlaying;
        public float Length => source.clip.length;
        public void Play() => source.Play();
    }
}
