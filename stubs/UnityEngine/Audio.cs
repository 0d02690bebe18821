// Stand-in for Unity's audio components: they keep the state the scripts set and read and make no
// sound. A source plays in real time: a one-shot stops by itself when its clip's length has passed.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool ignoreListenerVolume;
		public bool ignoreListenerPause;
		public float maxDistance = 500f;
		public float spatialBlend;

		bool m_playing;
		float m_startTime;

		float Elapsed { get { return (Time.unscaledTime - m_startTime) * pitch; } }

		public bool isPlaying
		{
			get
			{
				if (m_playing && !loop && (clip == null || Elapsed >= clip.length))
					m_playing = false;
				return m_playing;
			}
		}

		public float time
		{
			get
			{
				if (!isPlaying)
					return 0f;
				return clip != null && clip.length > 0 ? Elapsed % clip.length : Elapsed;
			}
			set { m_startTime = Time.unscaledTime - (pitch != 0 ? value / pitch : 0f); }
		}

		public void Play()
		{
			m_playing = true;
			m_startTime = Time.unscaledTime;
		}
		public void Stop() { m_playing = false; }
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
	}
}
