/*
 * Lets the user draw a path with one finger inside a fixed rectangle, storing each point in the
 * static record_xy and showing it with a LineRenderer. After the finger lifts it waits 1 second
 * and adds page05_move_robot to the robot, which sets flow to 96 when done. States 96 to 98 clear
 * the path, move the robot to x 2000, wait 0.5 seconds and rebuild an empty line for the next
 * drawing.
 */
using UnityEngine;
using System.Collections.Generic;

public class page05_test_draw : MonoBehaviour {
public static int flow = 0;
	/// <summary>
	/// Drawing bounds as min x, min y, max x, max y; points on or outside them are dropped.
	/// </summary>
	private float[] draw_size ={-471.5f,-316,463.5f,151.5f};

	int line_cnt = 0;
	public static List <Vector3> record_xy;
	bool first_record = true;


	float time=0;

	string LineMaterials = "Materials/LineColor";
	Color LineColor =Color.white;

	LineRenderer line;


	GameObject LineObj;
	bool DEBUG=false;
	int debug_test=0;
	void Start(){
		line_cnt = 0;
		flow =0;
		time=0;
		first_record = true;
		record_xy = new List <Vector3>();

		LineObj= Game.obj("Control 05 screen/Control 05 line");
		line = LineObj.AddComponent<LineRenderer>();
		// A new Material copy per line, which case 96 destroys along with the renderer.
		line.material = new Material(Resources.Load<Material>(LineMaterials));
		line.SetColors(LineColor,LineColor);
		line.SetWidth(7.0f,7.0f);
		line.SetVertexCount(1);

	}
	
	void Update(){
		switch(flow){
		case 0:
			test_draw_line();
			break;
		case 1:
			time+=Time.deltaTime;
			if(time>=1f)
			{
				time=0;
				flow=2;
			}
			break;
		case 2:
			Game.obj("Control 05 screen/Control 05 robot").AddComponent("page05_move_robot");
			flow=3;
			break;
		case 3:
			break;
		case 96:
			record_xy.Clear();
			record_xy = null;
			Game.obj("Control 05 screen/Control 05 robot").transform.localPosition =  new Vector3(2000,0,990);
			Destroy(line.material);
			Game.destroy_component(LineObj,"LineRenderer");
			flow++;
			break;
		case 97:
			time+=Time.deltaTime;
			if(time>=0.5f)
			{
				time=0;
				flow++;
			}
			break;
		case 98:
			line_cnt = 0;
			flow =0;
			time=0;
			first_record = true;
			record_xy = new List <Vector3>();
			line = LineObj.AddComponent<LineRenderer>();
			line.material = new Material(Resources.Load<Material>(LineMaterials));
			line.SetColors(LineColor,LineColor);
			line.SetWidth(7.0f,7.0f);
			line.SetVertexCount(1);
			break;
		// Set from outside to tear everything down; the robot component is removed first so it
		// stops following the path.
		case 99:
			iTween.Stop();
			Game.destroy_component(Game.obj("Control 05 screen/Control 05 robot"),"page05_move_robot");
			line = null;
			record_xy.Clear();
			record_xy = null;
			Game.obj("Control 05 screen/Control 05 robot").transform.localPosition =  new Vector3(2000,0,990);
			Game.destroy_component(LineObj,"LineRenderer");
			Destroy(this);
			flow++;
			break;
		}
		// Debug input, off by default: each mouse click adds a point with no bounds check, and the
		// sixth click starts the robot.
		if(DEBUG){
			if(debug_test>5)
			{
				debug_test=0;
			}
			if(Input.GetMouseButtonDown(0)){
				Vector3 p1=new Vector3(Input.mousePosition.x ,Input.mousePosition.y,0);
				Vector3 pos =  Camera.main.ScreenToWorldPoint(p1);
				pos.z = 995;
				test_draw(pos);
				debug_test++;

				if(debug_test>5)
					flow=1;
			}
		}
	}
	public void end()
	{
		iTween.Stop();
		Game.destroy_component(Game.obj("Control 05 screen/Control 05 robot"),"page05_move_robot");
		line = null;
		Game.destroy_component(LineObj,"LineRenderer");

		Game.obj("Control 05 screen/Control 05 robot").transform.localPosition = new Vector3(2000,0,990);
		record_xy.Clear();
		record_xy = null;
		flow=100;
		Destroy(this);
	}
	void test_draw_line(){
		if(Input.touches.Length>0){
			if(Input.touches[0].phase==TouchPhase.Began){
				
				Vector3 p1=new Vector3(Input.touches[0].position.x,Input.touches[0].position.y,0);
				Vector3 pos =  Camera.main.ScreenToWorldPoint(p1);
				pos.z = 995;
				// Only the first touch is used; points outside the bounds are skipped, but lifting
				// the finger still starts the robot.
				if(pos.x > draw_size[0] && pos.x<draw_size[2] && pos.y > draw_size[1] && pos.y<draw_size[3])
					test_draw(pos);
			}
			if(Input.touches[0].phase==TouchPhase.Moved){
				
				
				Vector3 p1=new Vector3(Input.touches[0].position.x,Input.touches[0].position.y,0);
				Vector3 pos =  Camera.main.ScreenToWorldPoint(p1);
				pos.z = 995;
				if(pos.x > draw_size[0] && pos.x<draw_size[2] && pos.y > draw_size[1] && pos.y<draw_size[3])
					test_draw(pos);
			}

			if(Input.touches[0].phase==TouchPhase.Ended){
				
				flow=1;
			}
		}

	}
	void test_draw(Vector3 pos)
	{
		// Adds the new point, then for every point after the first also adds the previous point
		// and the new one again; points A, B, C give vertices A, B, A, B, C, B, C, so n points use
		// 3n-2 vertices.
		line.SetVertexCount(1+line_cnt);
		line.SetPosition(line_cnt,pos);
		line_cnt++;


		record_xy.Add(pos);
		if(first_record==false)
		{
			line.SetVertexCount(1+line_cnt);
			line.SetPosition(line_cnt,record_xy[record_xy.Count-2]);
			line_cnt++;

			line.SetVertexCount(1+line_cnt);
			line.SetPosition(line_cnt,pos);
			line_cnt++;

		}

		first_record=false;



	}
}
