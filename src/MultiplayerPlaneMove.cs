/*
 * Moves one plane each frame, either from local input or by smoothing toward positions received
 * through Unity's legacy network view. When MS.Activated is true, InputMovement reads Accelero
 * axes (Gyro on) or ia axes (Gyro off) and turns them into pitch, yaw and roll with self-levelling
 * terms. It then moves the plane forward by speed and vertically by uplift, and also handles
 * engine audio pitch, slow flight, a reset key and a height ceiling. Otherwise
 * OnSerializeNetworkView stores a start position and a predicted end position for each packet, and
 * SyncedMovement interpolates between them. The angle and height fields marked static have one
 * copy shared by every instance, so they hold whatever the last plane to run InputMovement wrote.
 */
using System;
using UnityEngine;

[Serializable]
public class MultiplayerPlaneMove : MonoBehaviour
{
    public MultiplayerScore MS;
    /// <summary>
    /// Seconds between the last two received packets; SyncedMovement uses it as the length of each
    /// interpolation.
    /// </summary>
    public float syncDelay;
    /// <summary>
    /// Seconds since the last packet arrived; it is reset to 0 on each receive.
    /// </summary>
    public float syncTime;
    Vector3 syncStartPosition;
    Vector3 syncEndPosition;
    public ao ia;
    public float lastSynchronizationTime = 0f;
    /// <summary>
    /// Static, so all planes share one value: the yaw in degrees, copied on every InputMovement
    /// call.
    /// </summary>
    public static float airplaneangley;
    public int gameover;
    public int crashforce;
    public bool crashed;
    /// <summary>
    /// Static and shared; pitch truncated to whole degrees from eulerAngles, so it lies in 0 to 359
    /// and tilts one way read as values just below 360.
    /// </summary>
    public static int rotationx;
    public static float rotationy;
    public static float rotationz;
    public float positionx;
    public static float positiony;
    public float positionz;
    public float speed;
    public float uplift;

    /// <summary>
    /// Downward drift used only below speed 595 while triggered is 0: -0.3 * deltaTime / 10 moves
    /// the plane 0.03 units per second.
    /// </summary>
    public float pseudogravitation = -0.3f;
    /// <summary>
    /// Bank-derived turn factor kept in [-1, 1], with magnitudes under 0.01 snapped to 0; it drives
    /// world-yaw turning and roll easing, and rightleftsoftabs is its magnitude.
    /// </summary>
    public float rightleftsoft;
    public float rightleftsoftabs;
    /// <summary>
    /// The pitch input is scaled by 0.8 - divesalto, so rotationx 30 gives 0.3 and a scale of 0.5,
    /// while rotationx above 90 gives -0.2 and a scale of 1.0.
    /// </summary>
    public float divesalto;
    /// <summary>
    /// rotationx / 200 below 90 degrees, else 0; it is subtracted from the roll input scale, so
    /// rotationx 60 with no bank leaves 1 - 0 - 0.3 = 0.7.
    /// </summary>
    public float diveblocker;
	
	/// <summary>
	/// MultiplayerPlayerVehicle sets these on throttle presses and clears them once its speed
	/// settles; here they steer speed changes and engine pitch.
	/// </summary>
	public bool SpeedUp;
	public bool SpeedDown;
	
	public bool Gyro;
	public Accelero Accelero;
	public GameObject theplane;
	
	/// <summary>
	/// The writer sends rigidbody position and then velocity, and the reader must read them in the
	/// same order. On receive it predicts where the sender will be one packet gap later: position
	/// (0,0,0), velocity (10,0,0) and a 0.1 s gap give an end of (1,0,0), while the start is
	/// wherever this copy is now.
	/// </summary>
	public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{
		Vector3 syncPosition = Vector3.zero;
		Vector3 syncVelocity = Vector3.zero;

		if (stream.isWriting) {
         syncPosition = rigidbody.position;
         stream.Serialize(ref syncPosition);

         syncVelocity = rigidbody.velocity;
         stream.Serialize(ref syncVelocity);
		} else {
         stream.Serialize(ref syncPosition);
         stream.Serialize(ref syncVelocity);

         syncTime = 0f;
         syncDelay = Time.time - lastSynchronizationTime;
         lastSynchronizationTime = Time.time;
		
         syncEndPosition = syncPosition + syncVelocity * syncDelay;
         syncStartPosition = rigidbody.position;
		}
	}
	
	public void Start() 
	{
		// Looks up the object tagged BC and its ao component; the Gyro-off branch of InputMovement
		// calls it every frame, so that tagged object must exist before the first Update.
		ia = (ao)GameObject.FindWithTag("BC").GetComponent("ao");
		
	}

	public void Awake()
    {
	    // This sets the baseline for the first syncDelay and this plane's starting speed.
	    lastSynchronizationTime = Time.time;
		speed = 700;
	}
	
	public void Update() 
	{
		// Only one path runs per frame: local control when MS.Activated is true, otherwise
		// interpolation of network data.
		if(MS.Activated == true)
			InputMovement();
		else
			SyncedMovement();
	}
	
	public void InputMovement() 
	{
		if(crashed == true) 
		{
			// A crashed plane sinks 4 units per second on top of every other movement below, which
			// keeps running.
			Vector3 crashposition = transform.position;
			crashposition.y = transform.position.y - Time.deltaTime * 4;
			transform.position = crashposition;
		}   
		
		// Engine audio pitch rises to about 1.4 while SpeedUp is set and falls to about 0.75 while
		// SpeedDown is set. With neither set, it drifts back toward 1 at one unit per second, and
		// a pitch of exactly 0 is left alone.
		if(SpeedUp == true && audio.pitch < 1.4f) 
			audio.pitch += Time.deltaTime;
		
		if(SpeedDown == true && audio.pitch > 0.75)
			audio.pitch -= Time.deltaTime;
		
		if(SpeedDown == false && SpeedUp == false && audio.pitch != 0) 
		{
			if(audio.pitch < 1) 	
				audio.pitch += Time.deltaTime;
			
			if(audio.pitch > 1) 	
				audio.pitch -= Time.deltaTime;
		}
		
		//here comes radar stuff
		airplaneangley = transform.eulerAngles.y;

		// speed is zeroed before scene 0 reloads.
		if(Input.GetKey("f2")) 
		{
	        speed = 0;
	        gameover = 0;
	        rigidbody.useGravity = false;
	        Application.LoadLevel(0);
	    }
		
		// The stored angles and positions are refreshed, and the Gyro controls run, only while
		// gameover is 0; the Gyro-off branch below sits outside this check and uses the last
		// stored angles.
		if(gameover == 0) 
		{
			rotationx = (int)transform.eulerAngles.x ;
			rotationy = transform.eulerAngles.y;
			rotationz = transform.eulerAngles.z;
	        
			positionx = transform.position.x;
			positiony = transform.position.y;
			positionz = transform.position.z;
			
			if(Gyro == true) 
			{
				if(Accelero.GetAxisH <= 0 && speed > 595) 
					transform.Rotate(Accelero.GetAxisV * Time.deltaTime * 80, 0, 0);
				
				if(Accelero.GetAxisV > 0 && speed > 595)
					transform.Rotate((0.8f - divesalto) * (Accelero.GetAxisV * Time.deltaTime * 80), 0, 0);
			
				// When triggered is 1 the horizontal axis yaws the plane directly at up to 30
				// degrees per second. When it is 0, yaw comes from rightleftsoft at up to 100
				// degrees per second, and the axis instead rolls the plane, scaled down by the
				// current bank and by diveblocker.
				if(groundtrigger.triggered == 1) 
					transform.Rotate(0, Accelero.GetAxisH * Time.deltaTime * 30, 0, Space.World);
					
				if(groundtrigger.triggered == 0) 
					transform.Rotate(0, Time.deltaTime * 100 * rightleftsoft, 0, Space.World);

				if(groundtrigger.triggered == 0) 
					transform.Rotate(0, 0, Time.deltaTime*100 * (1f - rightleftsoftabs - diveblocker) * Accelero.GetAxisH * -1f, Space.Self);
					
				//determining sensor output for rightleftsoft
				if(Accelero.GetAxisH <= 0 && rotationz > 0 && rotationz < 90)
					rightleftsoft = rotationz*2.2f/100 *-1 ; 
			
				// Mirrors the left-bank formula: 7.92 is 360 * 0.022, so rotationz 315 gives (360
				// - 315) * 0.022 = 0.99, while rotationz 45 above gives -0.99; rightleftsoft keeps
				// its old value when neither case matches.
				if(Accelero.GetAxisH >= 0 && rotationz > 270)
					rightleftsoft = 7.92f - rotationz * 2.2f/100;
			
				if(rightleftsoft > 1)
					rightleftsoft = 1;

				if(rightleftsoft < -1)
					rightleftsoft = -1;
			
				if(rightleftsoft > -0.01f && rightleftsoft < 0.01f )
					rightleftsoft = 0;

				rightleftsoftabs = Mathf.Abs(rightleftsoft);
			
				if(rotationx < 90)
					divesalto = rotationx /100f;
			
				if(rotationx > 90) 
					divesalto = -0.2f;
			
				if(rotationx < 90)
					diveblocker = rotationx/200f;
				else 
					diveblocker = 0;
			
				// Stick input toward the side already banked adds roll in proportion to
				// rightleftsoft. With the axis at 0, a bank under 135 or over 225 degrees is
				// rolled back toward level at up to 100 degrees per second.
				if(rotationz < 180 && Accelero.GetAxisH > 0)
					transform.Rotate(0, 0, rightleftsoft * Time.deltaTime * 80);
			
				if(rotationz > 180 && Accelero.GetAxisH < 0)
					transform.Rotate(0, 0, rightleftsoft * Time.deltaTime * 80);			
			
				if(Accelero.GetAxisH == 0) 
				{
					if(rotationz < 135)
						transform.Rotate(0, 0, rightleftsoftabs *Time.deltaTime* -100);
				
					if(rotationz > 225)
						transform.Rotate(0, 0, rightleftsoftabs *Time.deltaTime*  100);
				}
			
				// With no vertical input and triggered at 0, pitch is eased back toward level at
				// 50 degrees per second.
				if(Accelero.GetAxisV == 0 && groundtrigger.triggered == 0) 
				{
					if(rotationx > 0 && rotationx < 180) 
						transform.Rotate(Time.deltaTime* -50, 0, 0);
			
					if(rotationx > 0 && rotationx > 180)
						transform.Rotate(Time.deltaTime*  50, 0, 0);
				}

				// Forward motion is speed / 20 units per second along the plane's own axis, so the
				// default 700 gives 35.
				transform.Translate(0, 0, speed / 20 * Time.deltaTime);
			
				// Speed tops out at 800, and 240 per second is the rate both ways. SpeedDown can
				// reach 0 when triggered is 1 but stops near 600 when it is 0.
				if(groundtrigger.triggered == 1 && SpeedUp == true && speed < 800)
					speed += Time.deltaTime * 240;
			
				if(groundtrigger.triggered == 1 && SpeedDown == true && speed > 0)
					speed -= Time.deltaTime * 240;
			
				if(groundtrigger.triggered == 0 && SpeedUp == true && speed < 800)
					speed += Time.deltaTime * 240;
					
				if(groundtrigger.triggered == 0 && SpeedDown == true && speed > 600)
					speed -= Time.deltaTime * 240;			
			
				if(speed < 0)
					speed = 0;
			}						
		}

        // Same control law as the Gyro branch, with ia's Horizontal and Vertical axes in place of
        // Accelero's.
        if(Gyro == false) 
		{
			if(ia.InputGetAxis("Horizontal") <= 0 && speed > 595) 
				transform.Rotate(ia.InputGetAxis("Vertical") * Time.deltaTime * 80, 0, 0);
			
			if(ia.InputGetAxis("Vertical") > 0 && speed > 595)
				transform.Rotate((0.8f - divesalto) * (ia.InputGetAxis("Vertical") * Time.deltaTime * 80), 0, 0);
			
			if(groundtrigger.triggered == 1) 
				transform.Rotate(0, ia.InputGetAxis("Horizontal") * Time.deltaTime * 30, 0, Space.World);
					
			if(groundtrigger.triggered == 0) 
				transform.Rotate(0, Time.deltaTime * 100 * rightleftsoft, 0, Space.World);
		
			if(groundtrigger.triggered == 0) 
				transform.Rotate(0, 0, Time.deltaTime*100 * (1f - rightleftsoftabs - diveblocker) * ia.InputGetAxis("Horizontal") * -1f, Space.Self);
					
			//determining sensor output for rightleftsoft
			if(ia.InputGetAxis("Horizontal") <= 0 && rotationz > 0 && rotationz < 90)
				rightleftsoft = rotationz*2.2f/100 *-1 ; 
			
			if(ia.InputGetAxis("Horizontal") >= 0 && rotationz > 270)
				rightleftsoft = 7.92f - rotationz * 2.2f/100;
			
			if(rightleftsoft > 1)
				rightleftsoft = 1; 
			
			if(rightleftsoft < -1)
				rightleftsoft = -1;

			if(rightleftsoft > -0.01f && rightleftsoft < 0.01f )
				rightleftsoft = 0;
			
			rightleftsoftabs = Mathf.Abs(rightleftsoft);
			
			if(rotationx < 90)
				divesalto = rotationx /100f;
			
			if(rotationx > 90) 
				divesalto = -0.2f;
			
			if(rotationx < 90)
				diveblocker = rotationx/200f;
			else 
				diveblocker = 0;
			
			if(rotationz < 180 && ia.InputGetAxis("Horizontal") > 0)
				transform.Rotate(0, 0, rightleftsoft * Time.deltaTime * 80);
			
			if(rotationz > 180 && ia.InputGetAxis("Horizontal") < 0)
				transform.Rotate(0, 0, rightleftsoft * Time.deltaTime * 80);			
			
			if(ia.InputGetAxis("Horizontal") == 0) 
			{
				if(rotationz < 135)
					transform.Rotate(0, 0, rightleftsoftabs *Time.deltaTime* -100);
				
				if(rotationz > 225)
					transform.Rotate(0, 0, rightleftsoftabs *Time.deltaTime*  100);
			}
			
			if(ia.InputGetAxis("Vertical") == 0 && groundtrigger.triggered == 0) 
			{
				if(rotationx > 0 && rotationx < 180) 
					transform.Rotate(Time.deltaTime* -50, 0, 0);
			
				if(rotationx > 0 && rotationx > 180)
					transform.Rotate(Time.deltaTime*  50, 0, 0);
			}

			transform.Translate(0, 0, speed / 20 * Time.deltaTime);

			if(groundtrigger.triggered == 1 && SpeedUp == true && speed < 800)
				speed += Time.deltaTime * 240;
			
			if(groundtrigger.triggered == 1 && SpeedDown == true && speed > 0)
				speed -= Time.deltaTime * 240;
			
			if(groundtrigger.triggered == 0 && SpeedUp == true && speed < 800)
				speed += Time.deltaTime * 240;
	
			if(groundtrigger.triggered == 0 && SpeedDown == true && speed > 600)
				speed -= Time.deltaTime * 240;			
			
			if(speed < 0)
				speed = 0;
		}
		// Snaps to exactly 800 once within 5 of it, so a step that overshoots the cap lands back
		// on 800.
		if(groundtrigger.triggered == 0 && SpeedUp == true && speed > 795 && speed < 805)
			speed = 800;
		
		// With neither flag set, speed between 595 and 700 climbs back and speed above 700 falls
		// back, so 700 is the cruising value; speed of exactly 700, or of 595 or less, is left
		// unchanged.
		if(SpeedUp == false && SpeedDown == false && speed > 595 && speed < 700)
			speed += Time.deltaTime * 240;
			
		if(SpeedUp == false && SpeedDown == false && speed > 595 && speed > 700)
			speed -= Time.deltaTime * 240;
			
		// Uses the uplift from the previous frame, since uplift is recomputed just after. Uplift
		// is speed - 700, so 800 lifts the plane 100 / 10 = 10 units per second and 600 sinks it
		// 10, except that a negative value is cut to 0 when triggered is 1.
		transform.Translate(0, uplift * Time.deltaTime / 10, 0);
		
		uplift = -700 + speed;
		
		if(groundtrigger.triggered == 1 && uplift < 0)
			uplift = 0;
		
		// Below 595 the speed-gated pitch controls are off. Instead the nose tips at 20 degrees
		// per second when sensorfront.iy and sensorrear.ja differ or sensorfrontup.iz is 1, and
		// the pseudogravitation drift applies.
		if(speed < 595) 
		{			
			if(sensorfront.iy == 0 && sensorrear.ja == 1)
				transform.Rotate(Time.deltaTime * 20, 0, 0);
			
			if(sensorfront.iy == 1 && sensorrear.ja == 0)
				transform.Rotate(Time.deltaTime * -20, 0, 0);
			
			if(sensorfrontup.iz == 1)
				transform.Rotate(Time.deltaTime * -20, 0, 0);
			
			if(groundtrigger.triggered == 0) 
				transform.Translate(0, pseudogravitation * Time.deltaTime / 10, 0);
		}
		
		// Key 1 puts the plane back at height 200 with speed 700, keeping x, z and rotation.
		if( Input.GetKey("1")) 
		{
			var resetaltitude = 200;
			var resetposition = transform.position;
			resetposition.y = resetaltitude;
			transform.position = resetposition;
	        speed = 700;
	    }
		
		// Height is clamped to 1000 using positiony, the value stored before this frame's
		// movement.
		if(positiony > 1000) 
		{
			var ceiling = 1000;
			var ceilingposition = transform.position;
			ceilingposition.y = ceiling;
			transform.position = ceilingposition;
	    }
	}
	
	/// <summary>
	/// Lerp clamps its fraction at 1, so once syncTime reaches syncDelay the plane holds at the
	/// predicted end until the next packet resets syncTime.
	/// </summary>
	public void SyncedMovement() 
	{
		syncTime += Time.deltaTime;
		rigidbody.position = Vector3.Lerp(syncStartPosition, syncEndPosition, syncTime / syncDelay);
	}
	
}
