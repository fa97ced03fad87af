/*
 * Covers the screen with the splash texture and fades it away from OnGUI, lowering alpha by
 * fadeSpeed per second, about 2.5 seconds at 0.4. At zero it attaches the component named by
 * script_name, if set, and removes itself.
 */
using UnityEngine;


public class FadeIn : MonoBehaviour {
	Texture2D fadeTexture;
	int drawDepth;
	public float fadeSpeed = 0.4f;
	public string script_name=string.Empty;
	float alpha = 1f;
	bool flag=true;
	void Awake(){
		fadeTexture = Game.get_sp("splash_bg");
		fadeSpeed = 0.4f;
		drawDepth = 0;
		alpha = 1f;
		flag=true;

	}

	


	void Start () {
	}
	void Update () {
		
	}
	void OnGUI(){
		if(flag)
		{

			Color _c = GUI.color;
			if (alpha > 0){
				alpha -= fadeSpeed * Time.deltaTime;
				alpha = Mathf.Clamp01(alpha);
				if (alpha <= 0f){
					flag=false;
					alpha=0f;
					_c.a = alpha;
					GUI.color = _c;
					GUI.depth = drawDepth;
					GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
					if(script_name!=string.Empty) 
					{
						this.gameObject.AddComponent(script_name); 
					}
					// Removing the component stops further OnGUI calls, so nothing is drawn after
					// this.
					Destroy(this);



					return;
				}
				else{
					_c.a = alpha;
					GUI.color = _c;
					GUI.depth = drawDepth;
					GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
				}

			}

		}
	}
}
