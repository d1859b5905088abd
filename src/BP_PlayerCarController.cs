/*
 * Drives the player car every frame from the horizontal and vertical input axes. It moves the car
 * forward, turns it, and stores the per-frame distance in velo. CalculateGear maps velo to a gear
 * and engine pitch. ChangeGear sets isGearChanging and clears it 0.15 s later.
 */
using UnityEngine;
using UnityEngine.UI;

public class BP_PlayerCarController : BP_Singleton<BP_PlayerCarController>
{
	Vector3 carRotation;
	float steerInput, accelBrakeInput;

	public float MaxSpeed;
	public float MaxSteer;

	public Transform carModel;

	public bool isBraking;
	public int gear;
	public float velo;
	public float[] gearValues;
	public AudioSource sounds;
	public AudioSource brakeSound;

	public bool isGearChanging;

	float diffSpeed;

    /// <summary>
    /// Returns the first lane-2 road point within 3 units of the car, or Vector3.zero if none is
    /// that close.
    /// </summary>
    public Vector3 ApproximatePoint
    {
        get
        {
			foreach (var item in BP_RoadBuilder.Instance.pointsLane2)
			{
				if (Vector3.Distance(transform.position, item) < 3)
				{
					return item;
				}
			}
			return Vector3.zero;
        }
    }
    void Start()
	{
		diffSpeed = MaxSpeed/2;
		sounds.Play();
	}

	// Update is called once per frame
	void Update()
	{
		steerInput = CrossPlatformInput.GetAxis("Horizontal");
		accelBrakeInput = CrossPlatformInput.GetAxis("Vertical");

        #region move
        Debug.Log(Mathf.Clamp(accelBrakeInput, 0.5f, accelBrakeInput) * .9f * Time.deltaTime * MaxSpeed);
		// Using the input as its own upper bound makes 0.5 a floor. An input of 0.2 gives 0.5 ×
		// 0.9 = 0.45 of MaxSpeed and an input of 1 gives 0.9, so the car never stops or reverses.
		velo = Mathf.Clamp(accelBrakeInput, 0.5f, accelBrakeInput) * 0.9f * Time.deltaTime * MaxSpeed;

		transform.position += transform.forward * (Mathf.Clamp(accelBrakeInput, 0.5f, accelBrakeInput) * .9f) * Time.deltaTime * MaxSpeed;
		transform.position = new Vector3(transform.position.x, 1, transform.position.z);

		float newSteer = transform.localEulerAngles.y + (steerInput * Time.deltaTime * MaxSteer);
		// The model gets an absolute yaw proportional to the input, while the root turns gradually
		// over time.
		carRotation.y = steerInput * MaxSteer;
		carModel.localRotation = Quaternion.Euler(carRotation);
		transform.localEulerAngles = new Vector3(0, newSteer, 0);
        #endregion

        CalculateGear();
	}

	public void CalculateGear()
	{

		// gearValues needs at least five entries. The highest threshold velo exceeds picks gear 2
		// to 5, otherwise gear 1. Pitch is reset only when the gear actually changes.
		if (velo > gearValues[4])
		{
			if (gear != 5)
			{
				ChangeGear(5);
				sounds.pitch = 1.4f;
				
			}

		}
		else if (velo > gearValues[3])
		{
			if (gear != 4)
			{
				ChangeGear(4);
				sounds.pitch = 1.3f;
				

			}
		}
		else if (velo > gearValues[2])
		{
			if (gear != 3)
			{
				ChangeGear(3);
				sounds.pitch = 1.2f;
				

			}
		}
		else if (velo > gearValues[1])
		{
			if (gear != 2)
			{
				ChangeGear(2);
				sounds.pitch = 1.1f;
				

			}
		}
		else
		{
			if (gear != 1)
			{
				ChangeGear(1);
				sounds.pitch = 1f;
			}
		}
	}

	public void ChangeGear(int gearVal)
	{
		Invoke("GearChangingEffect", 0);
		gear = gearVal;
		Invoke("GearChangedEffect", .15f);
	}

	public void GearChangingEffect()
	{
		isGearChanging = true;
	}
	public void GearChangedEffect()
	{
		isGearChanging = false;
	}
	public void addsound()
	{
		if (sounds.pitch <=1.8 && gear != 1)
		{
		   sounds.pitch += 0.002f;
		   
		}
	}
	public void lesssound()
	{
		// velo is per-frame distance and diffSpeed per second, so the threshold is scaled to one frame.
		if (velo >= diffSpeed * Time.deltaTime && isBraking && !brakeSound.isPlaying)
		{
			brakeSound.Play();
			
        }
		if(sounds.pitch >= 1.1f)
        {
		 sounds.pitch -= 0.002f;
		}

	}

}
