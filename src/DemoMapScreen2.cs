/*
 * Runs a self-driving demo on the control-05 screen: after a 3-second wait it keeps picking a
 * random move, animates the robot sprite with iTween and sends matching commands through
 * demo_send_command. Update and the coroutines share AutoControlFlow. RunPlayControl starts one
 * coroutine and parks the state at 99, and that coroutine sets the state back to 0, or to the next
 * move, when it is done. The back button requests screen 8 and destroys this component.
 */
using UnityEngine;
using System.Collections;

public class DemoMapScreen2 : MonoBehaviour
{
	int flow;
	float time;

	int AutoControlFlow;
	int AutoControlLastFlow;

	void Start ()
	{
		flow = 0;
		time = 0;
		AutoControlFlow = 0;
		AutoControlLastFlow = 0;

		Game.obj ("Main Camera").transform.localPosition = new Vector3 (0, 3000, 0);
		Game.obj ("BT status").transform.localPosition = new Vector3 (0, 0, 0);
	}

	void Update ()
	{
		switch (flow) {
		case 0:
			// Waits 3 seconds before touch checks and automatic moves begin.
			time += Time.deltaTime;
			if (time >= 3.0f) {
				time = 0;
				flow = 1;
			}
			break;
		case 1:
			CheckTouch ();
			RunPlayControl ();
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			break;
		case 99:
			flow++;

			Destroy (this);
			break;
		}
	}

	void OnDestroy ()
	{
		// Returns the screen to y 3000 and sends the same (9, 0) command that each move ends with,
		// including when the screen is left in the middle of a move.
		Game.obj ("Control 05 screen").transform.localPosition = new Vector3 (0, 3000, 0);
		demo_send_command.send (9, 0);
	}

	void CheckTouch ()
	{
		string vTouch = Game.get_touch ();
		if (vTouch == "Control 05 BackMenu") {
			flow = 99;
			DemoVar.ScreenStatus = 8;
			gameObject.AddComponent ("DemoChangeScreen");
			return;
		}
	}

	/// <summary>
	/// State 0 picks a move from 0 to 2 (Random.Range with ints excludes 3) that differs from the
	/// last one, then waits 1 to 2 seconds. States 1, 2 and 3 then run forward, left and right.
	/// Since AutoControlLastFlow starts at 0, the first move is never forward.
	/// </summary>
	void RunPlayControl ()
	{
		switch (AutoControlFlow) {
		case 0:
			AutoControlFlow = 99;
			float wait = Random.Range (1f, 2f);
			int new_flow = Random.Range (0, 3);
			while (new_flow == AutoControlLastFlow) {
				new_flow = Random.Range (0, 3);
			}
			AutoControlLastFlow = new_flow;
			StartCoroutine (AutoDelay (wait, new_flow));
			break;
		case 1:
			AutoControlFlow = 99;
			StartCoroutine (AutoForward ());
			break;
		case 2:
			AutoControlFlow = 99;
			StartCoroutine (AutoLeft ());
			break;
		case 3:
			AutoControlFlow = 99;
			StartCoroutine (AutoRight ());
			break;
		case 4:
			break;
		case 5:
			break;
		case 99:
			break;
		}
	}

	IEnumerator AutoDelay (float time, int NextFlow)
	{
		yield return new WaitForSeconds (time);
		// Maps the chosen move to its state by adding 1; for example, move 2 becomes state 3,
		// AutoRight.
		AutoControlFlow = NextFlow + 1;
	}

	/// <summary>
	/// Drives forward for 0.7 s, pauses 0.7 s, backs up for 0.7 s, then sends (9, 0) and returns to
	/// state 0.
	/// </summary>
	IEnumerator AutoForward ()
	{
		RunForward (0.7f);
		demo_send_command.send_a_command (1, 0);

		yield return new WaitForSeconds (0.7f);
	
		demo_send_command.send_a_command (9, 0);

		yield return new WaitForSeconds (0.7f);
	
		RunBackward (0.7f);
		demo_send_command.send_a_command (2, 0);

		yield return new WaitForSeconds (0.7f);
	
		demo_send_command.send_a_command (9, 0);

		AutoControlFlow = 0;
	}

	IEnumerator AutoRight ()
	{
		// The int overload gives 15 to 39, so the turn lasts 1.5 to 3.9 s. For example, n = 20
		// turns the robot 720 degrees over 2 s.
		float n = Random.Range (15, 40);
		RunRight (n / 10.0f);
		demo_send_command.send_a_command (3, 0);

		yield return new WaitForSeconds (n / 10.0f);

		demo_send_command.send_a_command (9, 0);
	
		AutoControlFlow = 0;

		// The tween has finished by now, since its time is 0.1 s shorter than the wait, so the z
		// angle can be folded into 0 to 360.
		Vector3 angles = Game.obj ("Control 05 screen/Control 05 robot").transform.localEulerAngles;
		while (angles.z > 360) {
			angles.z -= 360;
		}
		while (angles.z < 0) {
			angles.z += 360;
		}
		Game.obj ("Control 05 screen/Control 05 robot").transform.localEulerAngles = angles;
	}

	IEnumerator AutoLeft ()
	{
		float n = Random.Range (15, 40);
		RunLeft (n / 10.0f);
		demo_send_command.send_a_command (4, 0);

		yield return new WaitForSeconds (n / 10.0f);
	
		demo_send_command.send_a_command (9, 0);
	
		AutoControlFlow = 0;

		// Same folding of the z angle as in AutoRight, done after the turn tween has ended.
		Vector3 angles = Game.obj ("Control 05 screen/Control 05 robot").transform.localEulerAngles;
		while (angles.z > 360) {
			angles.z -= 360;
		}
		while (angles.z < 0) {
			angles.z += 360;
		}
		Game.obj ("Control 05 screen/Control 05 robot").transform.localEulerAngles = angles;
	}

	/// <summary>
	/// Targets a point 100 units ahead along the robot's z angle, with x from the sine and y from
	/// the cosine, so at 90 degrees the goal is 100 units along +x. The tween ends 0.1 s before the
	/// given time.
	/// </summary>
	void RunForward (float time)
	{
		Vector3 OrigPos = Game.obj ("Control 05 screen/Control 05 robot").transform.localPosition;
		float Ang = Game.obj ("Control 05 screen/Control 05 robot").transform.localEulerAngles.z;
		float Goal_X = OrigPos.x + 100 * Mathf.Sin (Mathf.Deg2Rad * Ang);
		float Goal_Y = OrigPos.y + 100 * Mathf.Cos (Mathf.Deg2Rad * Ang);
		Hashtable hash = new Hashtable ();
		hash.Add ("easeType", iTween.EaseType.linear);
		hash.Add ("time", time - 0.1f);
		hash.Add ("delay", 0.0f);
		hash.Add ("loopType", "none");
		hash.Add ("x", Goal_X);
		hash.Add ("y", Goal_Y);
		hash.Add ("z", 990);
		iTween.MoveTo (Game.obj ("Control 05 screen/Control 05 robot"), hash);
	}

	/// <summary>
	/// Always returns to the fixed point (0, -45) rather than retracing the forward distance.
	/// </summary>
	void RunBackward (float time)
	{
		Hashtable hash = new Hashtable ();
		hash.Add ("easeType", iTween.EaseType.linear);
		hash.Add ("time", time - 0.1f);
		hash.Add ("delay", 0.0f);
		hash.Add ("loopType", "none");
		hash.Add ("x", 0);
		hash.Add ("y", 0 - 45);
		hash.Add ("z", 990);
		iTween.MoveTo (Game.obj ("Control 05 screen/Control 05 robot"), hash);
	}

	/// <summary>
	/// Turns by 360 degrees per second of the given time and ends 0.1 s early; RunLeft mirrors this
	/// with a decreasing angle.
	/// </summary>
	void RunRight (float time)
	{
		iTween.RotateTo (Game.obj ("Control 05 screen/Control 05 robot"), 
			iTween.Hash ("z", Game.obj ("Control 05 screen/Control 05 robot").transform.localEulerAngles.z + time * 360.0f,
				"time", time - 0.1f,
				"easeType", iTween.EaseType.linear));
	}

	void RunLeft (float time)
	{
		iTween.RotateTo (Game.obj ("Control 05 screen/Control 05 robot"), 
			iTween.Hash ("z", Game.obj ("Control 05 screen/Control 05 robot").transform.localEulerAngles.z - time * 360.0f,
				"time", time - 0.1f,
				"easeType", iTween.EaseType.linear));
	}

}
