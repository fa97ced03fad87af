/*
 * Animates three level bars as a random bouncing meter on the music screen. The static flow waits
 * for DemoMusicControl.music_on, then steps each bar's own rise-and-fall state machine every
 * frame, and when all three are back at zero starts a new round. Setting flow to 99 zeroes the
 * bars and removes the component.
 */
using UnityEngine;

public class MusicEffectBarAction : MonoBehaviour {
public static int flow = 0;
	GameObject line01;
	GameObject line02;
	GameObject line03;


	float Line01ScaleVal;
	float Line02ScaleVal;
	float Line03ScaleVal;

	float Line01ScaleNextVal;
	float Line02ScaleNextVal;
	float Line03ScaleNextVal;

	int Line01ActinFlow;
	int Line02ActinFlow;
	int Line03ActinFlow;

	/// <summary>
	/// Speeds in scale units per second; they accelerate while rising and decelerate while falling.
	/// </summary>
	int Line01ActinSpeed=300;
	int Line02ActinSpeed=300;
	int Line03ActinSpeed=300;
	void Start(){
		flow = 0;
		line01 = Game.obj("Music screen/music valume effect 01");
		line02 = Game.obj("Music screen/music valume effect 02");
		line03 = Game.obj("Music screen/music valume effect 03");

		Line01ScaleVal=0;
		Line02ScaleVal=0;
		Line03ScaleVal=0;
		Line01ScaleNextVal=0;
		Line02ScaleNextVal=0;
		Line03ScaleNextVal=0;
		Line01ActinFlow=0;
		Line02ActinFlow=0;
		Line03ActinFlow=0;
		SetLineScale(0,Line01ScaleVal);
		SetLineScale(1,Line02ScaleVal);
		SetLineScale(2,Line03ScaleVal);
	}
	
	void Update(){
		switch(flow){
			case 0:
				if(DemoMusicControl.music_on) flow = 1;
				break;
			case 1:
				Line01ActinFlow=0;
				Line02ActinFlow=0;
				Line03ActinFlow=0;
				flow++;
				break;
			case 2:
				RunLine01Action();
				RunLine02Action();
				RunLine03Action();

				// A round ends only when all three bars reach state 3, so faster bars wait at zero
				// for the slowest.
				if(Line01ActinFlow == 3 && Line02ActinFlow == 3 && Line03ActinFlow == 3) flow = 1;
				break;
				case 3:
				break;
			case 99:
				Line01ScaleVal=0;
				Line02ScaleVal=0;
				Line03ScaleVal=0;
				SetLineScale(0,Line01ScaleVal);
				SetLineScale(1,Line02ScaleVal);
				SetLineScale(2,Line03ScaleVal);
				// Update stops after Destroy; the increment leaves the static flow at 100, which
				// matches no case.
				Destroy(this);
				flow++;
				break;
		}
	}
	void SetLineScale(int line,float ScaleY)
	{
		// Maps a scale of 0 to 100 to an x position: 0 gives 80, 50 gives -90, 100 gives -260, so
		// a larger value slides the bar further left.
		float x = 80 - 340*(ScaleY/100);
		SetLineX(line,x);
	}
	void RunLine01Action()
	{
		switch(Line01ActinFlow){
			case 0:
				// With int arguments Random.Range returns 10 to 99 inclusive.
				Line01ScaleNextVal = Random.Range(10,100);

				// A target below the current level skips the rise: the bar falls straight to 0 and
				// keeps its previous speed instead of resetting to 300.
				if(Line01ScaleNextVal<Line01ScaleVal)
				{
					Line01ScaleNextVal = 0;
					Line01ActinFlow = 2;
				}
				else{
					Line01ActinSpeed=300;
					Line01ActinFlow++;
				}

				break;
			case 1:
				// Speed grows by 40 each frame, so the rise accelerates; an overshoot is clamped
				// to the target, then the target becomes 0 for the fall.
				Line01ScaleVal += Line01ActinSpeed*Time.deltaTime;
				Line01ActinSpeed+=40;

					
				if(Line01ScaleVal > Line01ScaleNextVal)
				{
					Line01ScaleVal = Line01ScaleNextVal;
					Line01ScaleNextVal = 0;
					Line01ActinFlow++;
				}
				SetLineScale(0,Line01ScaleVal);
				break;
				case 2:
					Line01ScaleVal -= Line01ActinSpeed*Time.deltaTime;
					// Speed drops by 90 each frame down to a floor of 50, so the fall slows
					// quickly and finishes at 50 units per second.
					Line01ActinSpeed-=90;
					if(Line01ActinSpeed<50)
						Line01ActinSpeed=50;
					if(Line01ScaleVal < Line01ScaleNextVal)
					{
						Line01ScaleVal = Line01ScaleNextVal;
						Line01ActinFlow++;
					}
					SetLineScale(0,Line01ScaleVal);
				break;
				case 3:
				break;
		}
	}
	/// <summary>
	/// Same state machine as bar 1, using the bar 2 fields.
	/// </summary>
	void RunLine02Action()
	{
		switch(Line02ActinFlow){
		case 0:
			Line02ScaleNextVal = Random.Range(10,100);
			
			if(Line02ScaleNextVal<Line02ScaleVal)
			{
				Line02ScaleNextVal = 0;
				Line02ActinFlow = 2;
			}
			else{
				Line02ActinSpeed=300;
				Line02ActinFlow++;
			}
			
			break;
		case 1:
			Line02ScaleVal += Line02ActinSpeed*Time.deltaTime;
			Line02ActinSpeed+=40;
			
			
			if(Line02ScaleVal > Line02ScaleNextVal)
			{
				Line02ScaleVal = Line02ScaleNextVal;
				Line02ScaleNextVal = 0;
				Line02ActinFlow++;
			}
			SetLineScale(1,Line02ScaleVal);
			break;
		case 2:
			Line02ScaleVal -= Line02ActinSpeed*Time.deltaTime;
			Line02ActinSpeed-=90;
			if(Line02ActinSpeed<50)
					Line02ActinSpeed=50;
			if(Line02ScaleVal < Line02ScaleNextVal)
			{
				Line02ScaleVal = Line02ScaleNextVal;
				Line02ActinFlow++;
			}
			SetLineScale(1,Line02ScaleVal);
			break;
		case 3:
			break;
		}
	}
	void RunLine03Action()
	{
		switch(Line03ActinFlow){
		case 0:
			Line03ScaleNextVal = Random.Range(10,100);
			
			if(Line03ScaleNextVal<Line03ScaleVal)
			{
				Line03ScaleNextVal = 0;
				Line03ActinFlow = 2;
			}
			else{
				Line03ActinSpeed=300;
				Line03ActinFlow++;
			}
			
			break;
		case 1:
			Line03ScaleVal += Line03ActinSpeed*Time.deltaTime;
			Line03ActinSpeed+=40;
			
			
			if(Line03ScaleVal > Line03ScaleNextVal)
			{
				Line03ScaleVal = Line03ScaleNextVal;
				Line03ScaleNextVal = 0;
				Line03ActinFlow++;
			}
			SetLineScale(2,Line03ScaleVal);
			break;
		case 2:
			Line03ScaleVal -= Line03ActinSpeed*Time.deltaTime;
			Line03ActinSpeed-=90;
			if(Line03ActinSpeed<50)
					Line03ActinSpeed=50;
			if(Line03ScaleVal < Line03ScaleNextVal)
			{
				Line03ScaleVal = Line03ScaleNextVal;
				Line03ActinFlow++;
			}
			SetLineScale(2,Line03ScaleVal);
			break;
		case 3:
			break;
		}
	}
	/// <summary>
	/// Only x varies; each bar keeps its fixed y and the shared z of 996, and other type values do
	/// nothing.
	/// </summary>
	void SetLineX(int type,float x)
	{
		switch(type)
		{
		case 0:
			line01.transform.localPosition = new Vector3(x,99f,996);
			break;
		case 1:
			line02.transform.localPosition = new Vector3(x,-8,996);
			break;
		case 2:
			line03.transform.localPosition = new Vector3(x,-116,996);
			break;

		}
	}
}
