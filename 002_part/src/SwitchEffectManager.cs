/*
 * Animates a screen switch with iTween across two object lists. AddGameObject records an object's
 * rest position and scale in the current in list and moves it out of frame or flattens it. FrameIn
 * tweens the in list back to rest, and FrameOut tweens the out list away and then clears it.
 * SwitchArrayMode swaps the two roles, so objects added for one screen become the out list at the
 * next switch. comp_in_func and comp_out_func fire once every object of a pass has reported
 * completion.
 */
using UnityEngine;
using System.Collections;

public class SwitchEffectManager : MonoBehaviour
{
	/// <summary>
	/// The first four values index out_of_frame_pos, so Left, Right, Top and Bottom must keep their
	/// order.
	/// </summary>
	public enum MoveMode
	{
		Left = 0,
		Right,
		Top,
		Bottom,
		ScaleX,
		ScaleY,
		ScaleXY,
	}
	
	public struct SwObject
	{
		public GameObject gameobject;
		public Vector3 position;
		public Vector3 localposition;
		public Vector3 localscale;
		public MoveMode in_mode;
		public MoveMode out_mode;
		public float time;
	}
	
	/// <summary>
	/// Instance points at the last component to run Awake.
	/// </summary>
	static SwitchEffectManager instance; //自身を格納
	private const int OBJ_LIST_NUM = 2;
	public ArrayList[] obj_list = new ArrayList[OBJ_LIST_NUM];
	
	float[] out_of_frame_pos = new float[4]{800, -800, 1300, -1300};

	private int comp_counter_in;
	private int comp_counter_out;
	public System.Action comp_in_func = null;
	public System.Action comp_out_func = null;
	
	private const float OUT_XP = 800;
	private const float OUT_YP = 1300;
	
	private int array_in_mode;
	private int array_out_mode = 1;
	
	/// <summary>
	/// Scales every duration; a time of 1.0 becomes 0.7 seconds.
	/// </summary>
	private const float TIME_RATE = 0.7f;

	public static SwitchEffectManager Instance 
	{ 
		get {return instance;}
	}
	
	void Awake()
	{
		instance = this;

		for (int i = 0; i < OBJ_LIST_NUM; ++i)
		{
			obj_list[i] = new ArrayList();
		}

		array_in_mode = 0;
		array_out_mode = 1;
	}

	public void ResetObjects()
	{
		for (int i = 0; i < OBJ_LIST_NUM; ++i)
		{
			obj_list[i].Clear();
		}
	}
	
	// リストに対象ゲームオブジェクトを追加
	public void AddGameObject(GameObject go, MoveMode in_mode, MoveMode out_mode, float time)
	{
		SwObject so = new SwObject();
		so.gameobject = go;
		so.position = go.transform.position;
		so.localposition = go.transform.localPosition;
		so.localscale = go.transform.localScale;
		so.in_mode = in_mode;
		so.out_mode = out_mode;
		so.time = time * TIME_RATE;
		
		// オブジェクトリストに追加
		obj_list[array_in_mode].Add(so);
		
		Vector3 pos = go.transform.localPosition;
		Vector3 sc = go.transform.localScale;
		
		//座標を変更
		switch (in_mode)
		{
		case MoveMode.Left:
		case MoveMode.Right:
			// Offsets start from the rest position: Left with local x 0 starts at x 800 and tweens
			// back to 0.
			pos.x += out_of_frame_pos[(int)in_mode];
			break;
		case MoveMode.Top:
		case MoveMode.Bottom:
			pos.y += out_of_frame_pos[(int)in_mode];
			break;
		case MoveMode.ScaleX:
			sc.x = 0;
			break;
		case MoveMode.ScaleY:
			sc.y = 0;
			break;
		case MoveMode.ScaleXY:
			sc.x = 0;
			sc.y = 0;
			break;
		}
		
		go.transform.localPosition = pos;
		go.transform.localScale = sc;
	}
	
	// IN処理
	public void FrameIn()
	{
		// The smallest delay in the list is subtracted, so the earliest object starts at once.
		// Lower objects start later: y 0 and -400 give delays 0 and 0.2.
		double delay = getMinDelay(array_in_mode);
		comp_counter_in = 0;
		
		foreach (SwObject so in obj_list[array_in_mode])
		{
			double localdelay = 0;
			
			switch (so.in_mode)
			{
			case MoveMode.Left:
			case MoveMode.Right:
				localdelay = calcDelay(so.localposition.y) - delay;
				iTween.MoveTo(so.gameobject, iTween.Hash("x", so.localposition.x, "y", so.localposition.y, "islocal", true, "time", so.time, "delay", localdelay, "easetype", iTween.EaseType.easeOutQuint,
					"oncompletetarget", gameObject, "oncomplete", "comp_in"));
				break;
			// Top, Bottom and scale modes keep localdelay 0 and start immediately.
			case MoveMode.Top:
			case MoveMode.Bottom:
				iTween.MoveTo(so.gameobject, iTween.Hash("x", so.localposition.x, "y", so.localposition.y, "islocal", true, "time", so.time, "delay", localdelay, "easetype", iTween.EaseType.easeOutQuint,
					"oncompletetarget", gameObject, "oncomplete", "comp_in"));
				break;
			case MoveMode.ScaleX:
			case MoveMode.ScaleY:
			case MoveMode.ScaleXY:
				iTween.ScaleTo(so.gameobject, iTween.Hash("x", so.localscale.x, "y", so.localscale.y, "islocal", true, "time", so.time, "delay", localdelay, "easetype", iTween.EaseType.easeOutQuint,
					"oncompletetarget", gameObject, "oncomplete", "comp_in"));
				break;
			}
		}
	}
	
	// OUT処理
	public void FrameOut()
	{
		// Inactive objects are counted as finished before any tween starts.
		comp_counter_out = 0;
		
		foreach (SwObject so in obj_list[array_out_mode])
		{
			if (!so.gameobject.activeInHierarchy)
			{
				comp_counter_out++; //最初から非表示のものを処理
			}
		}

		// With nothing left to move, the completion callback fires straight away.
		if (comp_counter_out >= obj_list[array_out_mode].Count)
		{
			obj_list[array_out_mode].Clear();

			if (comp_out_func != null)
			{
				comp_out_func();
			}
		}
		else
		{
			double delay = getMinDelay(array_out_mode);
			
			foreach (SwObject so in obj_list[array_out_mode])
			{
				double localdelay = 0;
				
				// The stagger follows in_mode, so only objects that came in from Left or Right
				// leave staggered.
				switch (so.in_mode)
				{
				case MoveMode.Left:
					localdelay = calcDelay(so.localposition.y) - delay;
					break;
				case MoveMode.Right:
					localdelay = calcDelay(so.localposition.y) - delay;
					break;
				}
	
				float xp = so.localposition.x;
				float yp = so.localposition.y;
				float xs = so.localscale.x;
				float ys = so.localscale.y;
				bool changeposition = false;
				bool changescale = false;

				switch (so.out_mode)
				{
				case MoveMode.Left:
				case MoveMode.Right:
					// The target is the table value itself rather than an offset from rest: Right
					// leaves to x -800.
					xp = out_of_frame_pos[(int)so.out_mode];
					changeposition = true;
					break;
				case MoveMode.Top:
				case MoveMode.Bottom:
					yp = out_of_frame_pos[(int)so.out_mode];
					changeposition = true;
					break;
				case MoveMode.ScaleX:
					changescale = true;
					xs = 0;
					break;
				case MoveMode.ScaleY:
					changescale = true;
					ys = 0;
					break;
				case MoveMode.ScaleXY:
					changescale = true;
					xs = 0;
					ys = 0;
					break;
				}

				if (changeposition)
				{
					iTween.MoveTo(so.gameobject, iTween.Hash("x", xp, "y", yp, "islocal", true, "time", so.time, "delay", localdelay, "easetype", iTween.EaseType.linear,
					"oncompletetarget", gameObject, "oncomplete", "comp_out"));
				}

				if (changescale)
				{
					iTween.ScaleTo(so.gameobject, iTween.Hash("x", xs, "y", ys, "islocal", true, "time", so.time, "delay", localdelay, "easetype", iTween.EaseType.linear,
					"oncompletetarget", gameObject, "oncomplete", "comp_out"));
				}
			}
		}
	}
	
	// 配列を入れ替える
	public void SwitchArrayMode()
	{
		if (array_in_mode == 0)
		{
			array_in_mode = 1;
			array_out_mode = 0;
		}
		else
		{
			array_in_mode = 0;
			array_out_mode = 1;
		}
	}
	
	/// <summary>
	/// Needs an exact match with the list size, so FrameIn on an empty list never calls
	/// comp_in_func.
	/// </summary>
	private void comp_in()
	{
		comp_counter_in++;
		
		if (comp_counter_in == obj_list[array_in_mode].Count && comp_in_func != null)
		{
			comp_in_func();
		}
	}
	
	private void comp_out()
	{
		comp_counter_out++;
		
		// The list is cleared before the callback runs, so the callback sees an empty out list.
		if (comp_counter_out >= obj_list[array_out_mode].Count)
		{
			obj_list[array_out_mode].Clear();
			
			if (comp_out_func != null)
			{
				comp_out_func();
			}
		}
	}
	
	// 最低遅延時間を求める
	private double getMinDelay(int a_mode)
	{
		// An empty list returns 9999, but neither caller uses it then.
		double mindelay = 9999;
		
		foreach (SwObject so in obj_list[a_mode])
		{
			double ld = calcDelay(so.localposition.y);
			if (ld < mindelay)
			{
				mindelay = ld;
			}
		}
		
		return mindelay;
	}
	
	// 遅延時間を計算
	private double calcDelay(double yp)
	{
		// Delay grows as y falls: y 200 gives -0.1 and y -600 gives 0.3.
		return yp * (-0.0005);
	}
}
