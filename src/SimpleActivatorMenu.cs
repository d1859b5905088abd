/*
 * Toggles the attached follow camera between a near and a far preset on each "NextCamera" press,
 * recording the active preset number.
 */
using UnityEngine;

public class SimpleActivatorMenu : BP_Singleton<SimpleActivatorMenu>
{
	public int activeCamera;

	BP_SmoothFollow followScript;

	void OnEnable()
	{
		followScript = gameObject.GetComponent<BP_SmoothFollow>();
	}

	void Update()
	{
		if(CrossPlatformInput.GetButtonDown("NextCamera"))
		{
			// Only the exact 3.0 set by ChangeCamera1 counts as near, so any other starting
			// distance switches to the near preset first.
			if(followScript.distance == 3.0f)
			{
				ChangeCamera2();
			} else {
                ChangeCamera1();
            }
		}
	}

	public void ChangeCamera1()
	{
		followScript.distance = 3.0f;
		followScript.height = 2.1f;
		activeCamera = 1;
	}

	public void ChangeCamera2()
	{
		followScript.distance = 4.0f;
		followScript.height = 3.0f;
		activeCamera = 2;
	}
}
