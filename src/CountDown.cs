/*
 * A plain timer rather than a component: set getSetCountDownSeconds, call Start, and Counter then
 * gives the seconds left, which turn negative once time has run out.
 */
using UnityEngine;


public class CountDown
{
	
	private	float	StartTime;
	private	float	RestSeconds;
	private	float	CountDownSeconds;
	private	float	Timeleft;

	public void Start ()
	{
		StartTime = Time.time;
	}

	public	float Counter ()
	{
		Timeleft = Time.time - StartTime;
		RestSeconds = CountDownSeconds - Timeleft;
		return RestSeconds;
	}

	public	void ResetCountDown ()
	{
		StartTime = Time.time;
	}

	public float getSetCountDownSeconds {
		get { return CountDownSeconds; }
		set { CountDownSeconds = value; }
	}
			
	public bool CountDownDone ()
	{
		if (Counter () > 0) {
			return false;
		} else {
			return true;
		}
						
	}
	//	use in Start() or Awake()	
	public void setCountToZero ()
	{
		// Backdating the start by the full duration makes Counter return 0 at once, so
		// CountDownDone is true.
		StartTime = Time.time - CountDownSeconds;
	}
}
