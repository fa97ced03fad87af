/*
 * Spins its object about the z axis at 100 degrees per second, scaled by frame time.
 */
using UnityEngine;

public class DemoTestLoadingRotate : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
		gameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, gameObject.transform.localEulerAngles.z + 100.0f * Time.deltaTime);
	}
}
