// Stand-in for the Unity engine: clips and sources. Nothing is heard: what plays is printed,
// and a clip that doesn't loop stops after its length. Not Unity's code.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;	// seconds
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		int from = -1;

		public bool isPlaying { get { return from >= 0 && (loop || Engine.frame - from < clip.length * 60f); } }
		public void Play()
		{
			from = Engine.frame;
			System.Console.WriteLine("sound: " + clip.name);
		}
		public void Stop()
		{
			if (isPlaying) System.Console.WriteLine("sound: stop " + clip.name);
			from = -1;
		}
		public void PlayOneShot(AudioClip c, float volumeScale) { System.Console.WriteLine("sound: " + c.name); }
	}
}
