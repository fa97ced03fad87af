/*
 * Fades the splash texture in from OnGUI at 0.4 alpha per second (Awake overrides the 0.2
 * default), then waits 0.2 seconds and loads the level held in the static next_screen_num.
 */
using UnityEngine;
using System.Collections;

public class FadeOut : MonoBehaviour {
	
	Texture2D fadeTexture;
	int drawDepth ;
	private float alpha;
	private float fadeSpeed = 0.2f;
	bool flag=true;
	public static int next_screen_num ;
 	void Awake(){
		flag = false;
		fadeTexture = Game.get_sp("splash_bg");
		fadeSpeed = 0.4f;
		drawDepth = 0;
		alpha = 0f;
		flag=true;
	}
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnGUI(){
		if(flag){
			if (alpha < 1){
				alpha += fadeSpeed * Time.deltaTime;
				alpha = Mathf.Clamp01(alpha);
				if(alpha>=1f){
					alpha=1f;
					flag = false;
					StartCoroutine(DelayToExit());
				}
				Color _c = GUI.color;
				_c.a = alpha;
				GUI.color = _c;
				GUI.depth = drawDepth;
			}
		}
		// Outside the flag check, so the opaque texture keeps covering the screen during the wait
		// before loading.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
	}
	IEnumerator  DelayToExit()
	{
		yield return new WaitForSeconds(0.2f);
			Application.LoadLevel(next_screen_num);
	}

	
	public void setScreenNum(int num){
		next_screen_num = num;
	}

}
