/*
 * While demo_send_command.flow is 3, calls SendOpenCommand every 5 seconds; at any other flow, the
 * timer pauses but keeps its accumulated time.
 */
using UnityEngine;

public class DemoSendOpenCommand : MonoBehaviour
{
	private float time = 0.0f;
	private float next_time = 5.0f;

	void Start()
	{
		time = 0.0f;
		next_time = 5.0f;
	}

	void Update()
	{
		if(demo_send_command.flow == 3) {

			time += Time.deltaTime;

			if(time > next_time) {
				time = 0.0f;
				demo_send_command.SendOpenCommand();
			}
		}
	}
}
