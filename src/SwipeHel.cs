/*
 * Turns Lean Touch gestures into game actions: any swipe sets join.upal, and a tap makes the
 * selected player jump.
 */
using UnityEngine;
using CnControls;
using Lean;

public class SwipeHel : MonoBehaviour {

 

	protected virtual void OnEnable()
	{
		// Handlers are added on enable and removed on disable, so a re-enabled object never
		// receives each event twice.
		LeanTouch.OnFingerSwipe += OnFingerSwipe;
		LeanTouch.OnFingerTap += OnFingerTap;
	}
	
	protected virtual void OnDisable()
	{
		LeanTouch.OnFingerSwipe -= OnFingerSwipe;
		LeanTouch.OnFingerTap -= OnFingerTap;
	}
	
	public void OnFingerSwipe(LeanFinger finger)
	{
		
		Vector2 v = finger.SwipeDelta;
		// A swipe counts in a direction only when that axis dominates, so an exact diagonal sets
		// nothing.
		if (v.x < -Mathf.Abs (v.y))
		{
			print("You swiped left!");
			join.upal = true;
			
		}

		if (v.x > Mathf.Abs (v.y))
		{
			print("You swiped right!");
			join.upal = true;
		}
		
		if (v.y < -Mathf.Abs (v.x))
		{
			print("You swiped down!");
			join.upal = true;
		}
		
		if (v.y > Mathf.Abs (v.x))
		{
			print("You swiped up!");
			join.upal = true;
		}
		
		
	}
	public void OnFingerTap(LeanFinger finger)
	{
		// Taps over UI, while paused with timeScale 0, or after death are ignored.
		if (!finger.IsOverGui & Time.timeScale > 0 & !GB.dead) {
            Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("JumpF");
		
		print("Tap");
        }
	}
}
