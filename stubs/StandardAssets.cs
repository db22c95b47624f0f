// Stand-ins for Unity Standard Assets' third-person character and aeroplane (not their code):
// they hold the members this project reads; the character and the plane are not simulated.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class ThirdPersonCharacter : MonoBehaviour { }

	public class ThirdPersonUserControl : MonoBehaviour
	{
		// Added to the asset by this project: whether the horizontal input turns the character.
		public bool takeHorizontalInput = true;
	}
}

namespace UnityStandardAssets.Vehicles.Aeroplane
{
	public class AeroplaneController : MonoBehaviour
	{
		// The speed along the plane's forward direction.
		public float ForwardSpeed { get { return Vector3.Dot (GetComponent<Rigidbody> ().velocity, transform.forward); } }
	}

	public class AeroplaneUserControl4Axis : MonoBehaviour { }

	public class AeroplaneAudio : MonoBehaviour
	{
		public AudioSource m_WindSoundSource;
		public AudioSource m_EngineSoundSource;
	}
}
