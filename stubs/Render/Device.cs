// Stand-ins for Unity's Animation, ParticleSystem, Material and audio: they keep state only.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        // 最近播放的动画名
        public string m_strClip;

        /// <summary>
        /// Only stores the name, unlike Unity, which fades to that clip and fades the others out.
        /// </summary>
        public void CrossFade(string animation)
        {
            m_strClip = animation;
        }
    }

    public class ParticleSystem : Component
    {
        private bool m_bPlaying;

        public bool isPlaying
        {
            get { return m_bPlaying; }
        }

        public void Play()
        {
            m_bPlaying = true;
        }

        public void Stop()
        {
            m_bPlaying = false;
        }
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        private bool m_bPlaying;

        public bool isPlaying
        {
            get { return m_bPlaying; }
        }

        // 没有声音：空的 clip 什么也不放
        public void Play()
        {
            m_bPlaying = clip != null;
        }

        public void Pause()
        {
            m_bPlaying = false;
        }

        public void Stop()
        {
            m_bPlaying = false;
        }

        /// <summary>
        /// Both overloads are empty, so no clip plays here, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
