// Stand-in for Unity's animation, audio, particles and legacy GUI (not Unity's code): nothing is
// drawn or heard; each component keeps what it was told so that a caller can read it back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public List<string> triggers = new List<string> ();
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		Dictionary<int, float> layerWeights = new Dictionary<int, float> ();

		internal override void Cloned ()
		{
			triggers = new List<string> ();
			bools = new Dictionary<string, bool> ();
			layerWeights = new Dictionary<int, float> ();
		}

		public void SetTrigger (string name) { triggers.Add (name); }
		public void SetBool (string name, bool value) { bools [name] = value; }
		public bool GetBool (string name) { return bools.TryGetValue (name, out bool v) && v; }
		public void SetLayerWeight (int layerIndex, float weight) { layerWeights [layerIndex] = weight; }
		public float GetLayerWeight (int layerIndex) { return layerWeights.TryGetValue (layerIndex, out float w) ? w : 0f; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool mute;
		public bool isPlaying;

		// Every clip started, in order: clip for Play, the given clip for PlayOneShot.
		public List<AudioClip> played = new List<AudioClip> ();

		internal override void Cloned () { played = new List<AudioClip> (); }

		public void Play ()
		{
			isPlaying = true;
			played.Add (clip);
		}

		public void PlayOneShot (AudioClip oneShot) { played.Add (oneShot); }
	}

	public struct ParticleCollisionEvent
	{
		public Vector3 intersection;
	}

	public class ParticleSystem : Component
	{
		public struct EmissionModule { }

		public bool isPlaying;

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }

		// One event at the other object's position; the host's part sends OnParticleCollision.
		public int GetCollisionEvents (GameObject go, List<ParticleCollisionEvent> collisionEvents)
		{
			collisionEvents.Clear ();
			collisionEvents.Add (new ParticleCollisionEvent { intersection = go.transform.position });
			return 1;
		}
	}

	public class Sprite : Object { }

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUITexture : Behaviour { }
}
