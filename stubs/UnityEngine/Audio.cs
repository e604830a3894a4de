// Stand-in for the Unity engine (AudioClip, AudioSource, AudioListener): not Unity's code. No sound
// is made; a playing source keeps its time and stops at the end of a clip that does not loop.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Samples a second of the blank clips that stand in for missing sound files.</summary>
		internal const int BlankFrequency = 44100;

		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length => frequency == 0 ? 0 : (float)samples / frequency;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float time { get; set; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			time = 0;
			isPlaying = clip != null;
		}

		public void Stop()
		{
			time = 0;
			isPlaying = false;
		}

		void Update()
		{
			if (!isPlaying) {
				return;
			}
			time += Time.deltaTime;
			if (time >= clip.length) {
				if (loop && clip.length > 0) {
					time -= clip.length;
				}
				else {
					Stop();
				}
			}
		}
	}

	public class AudioListener : Behaviour { }
}
