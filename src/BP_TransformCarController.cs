/*
 * Moves a player car by keeping its own target position and model tilt, then handing both to a
 * Rigidbody on each call. Move is the per-call entry point: it does nothing until
 * InGameNotifier.isGameStarted is set, steers only while the car is not destroyed, and then
 * updates speed, distance and gear before applying the position and model rotation. Collisions
 * lower health, cut speed, show side sparks and push carPosition sideways, and health reaching 0
 * sets isDestroyed, after which speed only decays. Engine pitch is changed both by the speed steps
 * and by gear changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BP_TransformCarController : MonoBehaviour {

    /// <summary>
    /// Accumulated target position; its y is ignored because TransformCar always places the car at
    /// height 0.4.
    /// </summary>
    Vector3 carPosition;
    /// <summary>
    /// Applied only to the visual model: x is a pitch tilt that CalculateSpeed keeps near the range
    /// -1.5 to 0, and y is a cosmetic yaw set from steering.
    /// </summary>
    Vector3 CarRotationModel;

    public Transform carModel;

    public float MaxSpeed;
    public float MinSpeed;
    public float MaxSteer;

    public Vector3 StartPosition;
    public bool isBraking;
    public bool isGearChanging;
    public int gear;
    public float velo;
    /// <summary>
    /// CalculateGear reads indices 1 to 4, so this needs at least five entries, and they should be
    /// ascending thresholds.
    /// </summary>
    public float[] gearValues;
    public float health;
    public bool isDestroyed;

    public GameObject sparkLeft;
    public GameObject sparkRight;

    public GameObject centerFrontSpark;
    public GameObject leftFrontSpark;
    public GameObject rightFrontSpark;

    public float distanceCovered;
    private AudioSource[] audioSources;
    public bool isTimerActive = false;
    private AudioSource sounds;
    private AudioSource brakeSound;
    private float diffSpeed;
    public float brakeValue = 0.01f;
    public Rigidbody carRigidBody;
    public void Start() {
        
        carPosition = transform.position;
        health = 100;
        distanceCovered = 0;
        audioSources= GetComponents<AudioSource>();
        // Needs at least three AudioSource components on this object; index 0 is the engine and
        // index 2 is the brake.
        sounds = audioSources[0];
        brakeSound = audioSources[2];
        sounds.Play();
        // lesssound plays the brake sound only at or above this speed, e.g. MaxSpeed 1 gives 0.5.
        diffSpeed = MaxSpeed / 2; 
        StartCoroutine(DelayedStartPosition(0.5f));
        carRigidBody = this.GetComponent<Rigidbody>();
    }

    IEnumerator DelayedStartPosition(float time) {
        yield return new WaitForSeconds(time);
        StartPosition = transform.localPosition;
    }

    private void OnCollisionEnter(Collision col) {
        if (col.transform.GetComponent<BP_CarAI>()) {
            Debug.Log("Hit ai car");
            velo = 0;
            // Clamped to 0 rather than going negative, so the health == 0 check below can fire,
            // e.g. 15 becomes 0.
            health = health > 20 ? health - 20 : 0;
        }
       
        // A left side hit shifts the car one unit toward transform.right, and a right side hit
        // shifts it one unit the other way.
        if(col.collider.name.Contains("Side")) {
            health = health > 10 ? health - 10 : 0;
            velo = velo/2;
            StartCoroutine("Vibrate"); 
            if (col.collider.name.Contains("Left")) {
                leftFrontSpark.SetActive(true);
                carPosition = carPosition + transform.right * 1 ;
            }
            if (col.collider.name.Contains("Right")) {
                rightFrontSpark.SetActive(true);
                carPosition = carPosition + transform.right * -1 ;
            }
        }
        if (health == 0) {
            isDestroyed = true;
        }
    }

    IEnumerator LerpToPos(bool neg)
    {
        Debug.Log("BLA");
        if (neg)
        {
            while (Vector3.Distance(carPosition, transform.right * -1) > 0.1f)
            {
                carPosition = Vector3.Lerp(carPosition, transform.right * -1, 5* Time.deltaTime);
                yield return null;
            }
        }
        else
        {
            while (Vector3.Distance(carPosition, transform.right) > 0.1f)
            {
                carPosition = Vector3.Lerp(carPosition, transform.right, 5 * Time.deltaTime);
                yield return null;
            }
        }
    }

    private void OnCollisionExit(Collision col) {
        if (col.collider.name.Contains("Side")) {
            
            if (col.collider.name.Contains("Left")) {
                leftFrontSpark.SetActive(false);
            }
            if (col.collider.name.Contains("Right")) {
                rightFrontSpark.SetActive(false);
            }
        }
    }
    public IEnumerator Vibrate() {
        Handheld.Vibrate();
        sounds.Play();
        yield return null;
    }

    public void Move(float steerInput, float accelBrakeInput) {
        if (!InGameNotifier.isGameStarted)
                return;
        // Speed still runs when destroyed so the car can coast to a stop.
        if  (!isDestroyed)
            CalculateSteering(steerInput);
        CalculateSpeed(accelBrakeInput);
        CalculateDistance();
        CalculateGear(); 
        TransformCar(); 
    }
    public void CalculateDistance() {
        // Taken from the road builder's counters, not from how far the car itself has moved.
        distanceCovered = BP_RoadBuilder.Instance.roadIndex + BP_RoadBuilder.Instance.cutFromRoad; 
    }
     
    public void CalculateSpeed( float accelBrakeInp) {
     
        if (!isDestroyed) {
            // Steps are per call and not scaled by time, e.g. accelerating from 0 to 0.5 takes 250
            // calls.
            if(accelBrakeInp >0.01) { 
                isBraking = false;
                addsound();
            if (velo < MaxSpeed) {
                    velo += 0.002f;
                }
                addsound();
            }
            else if (accelBrakeInp >= 0) {
                isBraking = false;
                if (velo > MinSpeed)
                {
                    velo -= 0.002f;
                    lesssound();
                }
                else {
                    velo += 0.002f;
                }
                addsound();
            }else {
                isBraking = true;
                if (velo > MinSpeed) {
                    velo -= brakeValue;
                    lesssound();
                }
            }



            // Tilt can overshoot its bounds by one step: from -0.75 after a gear change it goes
            // -0.95, -1.15, -1.35, -1.55 and stops, and on the way back it ends at 0.05.
            if(accelBrakeInp > 0.16) {
                if (CarRotationModel.x > -1.5f) {
                    CarRotationModel.x -= 0.2f;
                }
            }else
                if (CarRotationModel.x < 0) {
                CarRotationModel.x += 0.2f;
            }
            carPosition+= transform.forward* velo ;   
        }else {
            // Speed slows by 0.002 per call and stops at 0.
            if(velo>0) //effect manipulation 
            velo = Mathf.Max(velo - 0.002f, 0);
            carPosition += transform.forward * velo; 
        }
       
    }

 

    public void CalculateSteering(float steerInp) { 
        float rotAngle = transform.localEulerAngles.y + steerInp * Time.deltaTime * MaxSteer;
        // Cosmetic yaw scales with the speed fraction, e.g. input 1, MaxSteer 40 at half MaxSpeed
        // gives 5 degrees.
        CarRotationModel.y = steerInp * MaxSteer * velo / MaxSpeed * 0.25f;
        // Only yaw is set, so any x or z rotation on the body is replaced.
        carRigidBody.MoveRotation(Quaternion.Euler(new Vector3(0, rotAngle, 0)));
    }

    public void CalculateGear() { 
        // Thresholds are tested from the top down, and gear 1 covers every speed at or below
        // gearValues[1]; pitch is reset only when the gear actually changes.
        if (velo > gearValues[4]) {
            if (gear != 5) {
                ChangeGear(5);
                sounds.pitch =1.4f; 
            }
        } else if (velo > gearValues[3])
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
    public void ChangeGear(int gearVal) {
        // The flag clears 0.15 seconds after each change, so a second change inside that time can
        // be cleared early by the first pending call.
        Invoke("GearChangingEffect", 0);
        gear = gearVal;
        CarRotationModel.x = -0.75f; 
        Invoke("GearChangedEffect", 0.15f);
    }
    public void GearChangingEffect() {
        isGearChanging = true;
    }
    public void GearChangedEffect() {
        isGearChanging = false;
    }
    public void CalculateSparks() {
        if (!isDestroyed) {
            // Fixed lateral bounds of ±3.5 in world x.
            if (transform.position.x > 3.5f) {
                sparkRight.SetActive(true);
            } else if (transform.position.x < -3.5f) {
                sparkLeft.SetActive(true);
            } else {
                sparkRight.SetActive(false);
                sparkLeft.SetActive(false);
            }
        }else {
            sparkRight.SetActive(false);
            sparkLeft.SetActive(false);
        }
    }
    public void TransformCar() {
        carRigidBody.MovePosition(new Vector3(carPosition.x,0.4f,carPosition.z));
        carModel.localRotation = Quaternion.Euler(CarRotationModel);
    }


    public void addsound() {
        // Raises pitch by 0.002 up to about 1.802, except in gear 1; the accelerate branch calls
        // this twice per call.
        if (sounds.pitch <= 1.8 && gear!=1) {
            sounds.pitch +=  0.002f; 
        }
    }
    public void lesssound() { 
        
        if (velo >= diffSpeed && isBraking && !brakeSound.isPlaying)
        {
            brakeSound.Play();
        }  

        // Pitch stops falling at about 1.1.
        if (sounds.pitch >= 1.1f)
        {
            sounds.pitch -= 0.002f;
        }
    }
}
