using UnityEngine;

/**
 * Class responsible for the rotation of the Loading visual
 **/
public class LoaderRotation : MonoBehaviour
{
	public float speed = 1.0f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Turns speed degrees about -Z each frame, so spin follows frame rate.
		transform.Rotate(Vector3.back * speed, Space.Self);
	}
}
