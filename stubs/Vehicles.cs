// Stand-ins for the car and bike controller packages (not their code): RCC_CarControllerV3 gives
// its speed in km/h from its Rigidbody and whether it takes input; nothing is driven here.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public bool canControl = true;

	public float speed { get { return GetComponent<Rigidbody> ().velocity.magnitude * 3.6f; } }
}

public class BikeControl : MonoBehaviour { }
