using UnityEngine;

[System.Serializable]
public class moveairplane : MonoBehaviour 
{
	public  int  gameover;
	public  int  crashforce;
	[System.NonSerialized]
	public static  int  rotationx;
	[System.NonSerialized]
	public static  float  rotationy;
	[System.NonSerialized]
	public static  float  rotationz;
	public  float  positionx;
	[System.NonSerialized]
	public static  float  positiony;
	public  float  positionz;
	[System.NonSerialized]
	public static  float  speed;
	public  float  uplift;
	public  float  pseudogravitation;
	public  float  rightleftsoft;
	public  float  rightleftsoftabs;
	public  float  divesalto;
	public  float  diveblocker;
	public  ao ia;
	public  bool  SpeedUp;
	public  bool  SpeedDown;
	public  bool  Gyro;
	public  Accelero Accelero;
	public  GameObject theplane;
	public  bool lg;


	public moveairplane () 
	{	
		pseudogravitation = -0.3f;
	}
	[System.NonSerialized]
	public static float airplaneangley;
	// Use this for initialization
	public virtual void Start () 
	{
		// The Player-tagged object must have an ao component (the virtual stick).
		ia = (ao) GameObject.FindWithTag("Player").GetComponent("ao");
	}

	public bool crashed;

	public virtual void Update()
	{
		if (crashed)
		{
			// A crashed plane sinks 4 units per second, independent of physics.
			float crashheight = transform.position.y - (Time.deltaTime * 4);
			
			Vector3 crashposition = transform.position;
			crashposition.y = crashheight;
			
			transform.position = crashposition;
		}
		
		if (SpeedUp == true) {
			// Pitch can overshoot 1.4 or 0.75 by one frame's step. With no throttle input it
			// drifts back toward 1 at 1 per second, but a pitch of exactly 0 is left alone.
			if (audio.pitch < 1.4f){
				audio.pitch += Time. deltaTime;
			}
		}
	
		if (SpeedDown == true) {
			if (audio.pitch > 0.75f){
				 audio.pitch -= Time. deltaTime;
			}
		}
		
		if(SpeedDown == false && SpeedUp == false && audio.pitch != 0) 
		{
			if (audio.pitch < 1){
				audio.pitch += Time. deltaTime;
			}
			if (audio.pitch > 1){
				 audio.pitch -= Time. deltaTime;
			}
		}
	
		airplaneangley = transform.eulerAngles.y;
	
		// The gameover check for 2 comes before the one for 1. The frame that applies the crash
		// force cannot also accept the reset key.
		if (gameover == 2 && Input.GetKey("enter")|| gameover == 2 && Input.GetKey("return")){
			gameover = 0;
			rigidbody.useGravity = false;
			transform.position = new Vector3 (0f, 1.67f, 0f);
			transform.eulerAngles = new Vector3(0f, 0f, 0f);
		}
		if (gameover == 1) {
			rigidbody.AddRelativeForce (0,0,crashforce);
			gameover = 2;
		}
	
	
	
		// speed is static and survives a level load, so it is cleared before reloading scene 0.
		if (Input.GetKey("f2")){
			speed = 0;
			gameover = 0;
			rigidbody.useGravity = false;
			Application.LoadLevel (0);
		}
	
	
	
		// Orientation and position are sampled only in state 0. In crash states the statics keep
		// their last flight values.
		if (gameover == 0) {

			rotationx = (int)transform.eulerAngles.x;
			rotationy = transform.eulerAngles.y;
			rotationz = transform.eulerAngles.z;
		
	
	
			positionx = transform.position.x;
			positiony = transform.position.y;
			positionz = transform.position.z;
			
			
			// Tilt steering runs only in state 0. The keyboard branch below is outside that check
			// and runs in any state.
			if (Gyro){
				
				
				 // / MOVE THE PLANE
				if (Accelero.GetAxisH <= 0 && speed > 595){
					transform.Rotate (Accelero.GetAxisV * Time.deltaTime * 80, 0, 0);
				}
				// Pitch input works only above 595, the stall speed used throughout.
				if (Accelero.GetAxisV > 0 && speed > 595){
					transform.Rotate ((0.8f - divesalto) * (Accelero.GetAxisV * Time.deltaTime * 80), 0, 0);
				}
				if(groundtrigger.triggered == 1){
					transform.Rotate (0, Accelero.GetAxisH * Time.deltaTime * 30, 0, Space.World); // bank effect at start take offs, else only bank
				}
				if(groundtrigger.triggered == 0){
					transform.Rotate (0, Time.deltaTime * 100 * rightleftsoft, 0, Space.World);  // turn with bank effect
				}
				if(groundtrigger.triggered == 0){				
					transform.Rotate (0, 0, Time.deltaTime * 100 * (1-rightleftsoftabs-diveblocker) * Accelero.GetAxisH * (-1));   // barrel roll with less bank effect the steeper the turn
				}
				
				// SOFT TURN
				if(Accelero.GetAxisH <= 0){ // soft moveairplane back to center from right banking
					if(rotationz > 0 && rotationz < 90)
						rightleftsoft = rotationz*2.2f/100*-1;
				}
				if(Accelero.GetAxisH >= 0){ // soft moveairplane back to center from left banking
					if(rotationz > 270)
						rightleftsoft = ((360-rotationz)*2.2f/100);
				}
				
				// SOFT LIMITS TO THE SOFT TURN
				if(rightleftsoft > 1)
					rightleftsoft = 1;
				if(rightleftsoft < -1)
					rightleftsoft = -1;
				if(rightleftsoft > -0.01f && rightleftsoft < 0.01f)
					rightleftsoft = 0;
				
				// SOFT TURN ABS OF THE SOFT TURN
				rightleftsoftabs = Mathf.Abs (rightleftsoft);
				
				
				// GO ALWAYS SOFTLY TOWARDS NORTH/SOUTH DIVE DIRECTION, IF YOU DIVE ///////////////////////////////////////////////////////////////
				if(rotationx < 90)
					divesalto = rotationx/100f;
				if(rotationx > 90)
					divesalto = -0.2f;
				
				
				// DIVEBLOCKER; REMOVES BARREL ROLL FOR DIVE X<90
				if(rotationx < 90)
					diveblocker = rotationx/200f;
				else
					diveblocker = 0;
				
				
				// HOLD THE TURN CONTINUOUSLY
				if(rotationz < 180){ // make soft turn back easyer competed with turn by using "Left" and "Right"
					if(Accelero.GetAxisH > 0){
						 transform.Rotate(0, 0, rightleftsoft*Time.deltaTime*80);
					}
				}
				if(rotationz > 180){
					if(Accelero.GetAxisH < 0){
						transform.Rotate(0, 0, rightleftsoft*Time.deltaTime*80);
					}
				} 
				
				if(Accelero.GetAxisH == 0){  // speed limit to soft turn to make it emergency increasing when turn not starting, and decrease when starting and soft turn rising limit which is needed to let it turn normally
					if(rotationz < 135)
						transform.Rotate(0, 0, rightleftsoftabs*Time.deltaTime*-100);
					if(rotationz > 225)
						transform.Rotate(0, 0, rightleftsoftabs*Time.deltaTime*100);
				}	
				
				//ups and downs ////////////////////////////////////////////////////////////////////////////////////////////////
				if(Accelero.GetAxisV == 0 && groundtrigger.triggered == 0){ // go up and down and soft when no ups and downs
					// Airborne with no vertical input, the nose levels at 50° per second.
					if(rotationx > 0 && rotationx < 180){
						 this.transform.Rotate ( Time.deltaTime * -50,0,0);
					}
					if(rotationx > 0 && rotationx > 180){
						 this.transform.Rotate ( Time.deltaTime * 50,0,0);
					}
				}
				
				/////move forward always /////////////////////////////////////////////////////////////////////////////////////
				this.transform.Translate (0, 0, speed / 20 * Time.deltaTime);
				
				
				//speed increasing and decreasing //////////////////////////////////////////////////////////////////
				if(groundtrigger.triggered == 1 && SpeedUp == true && !(speed >= 800)){
					speed = speed + (Time. deltaTime*240);
				}
				if(groundtrigger.triggered == 1 && SpeedDown == true && !(speed <= 0)){
					speed = speed - (Time. deltaTime*240);
				}
				
				if(groundtrigger.triggered == 0 && SpeedUp == true && !(speed >= 800)){
					speed = speed + (Time. deltaTime*240);
				}
				if(groundtrigger.triggered == 0 && SpeedDown == true && !(speed <= 600)){
					speed = speed - (Time. deltaTime*240);
				}
				
				
				//max and min speed limits while being on the ground
				if(speed < 0)
					speed = 0;
			}	
		}
		
		if(!Gyro){


			// / MOVE THE PLANE
			if (ia.InputGetAxis("Horizontal") <= 0 && speed > 595){
				transform.Rotate (ia.InputGetAxis("Vertical") * Time.deltaTime * 80, 0, 0);
			}
			if (ia.InputGetAxis("Vertical") > 0 && speed > 595){
				transform.Rotate ((0.8f - divesalto) * (ia.InputGetAxis("Vertical") * Time.deltaTime * 80), 0, 0);
			}
			if(groundtrigger.triggered == 1){
				transform.Rotate (0, ia.InputGetAxis("Horizontal") * Time.deltaTime * 30, 0, Space.World); // bank effect at start take offs, else only bank
			}
			if(groundtrigger.triggered == 0){
				transform.Rotate (0, Time.deltaTime * 100 * rightleftsoft, 0, Space.World);  // turn with bank effect
			}
			if(groundtrigger.triggered == 0){				
				transform.Rotate (0, 0, Time.deltaTime * 100 * (1-rightleftsoftabs-diveblocker) * ia.InputGetAxis("Horizontal") * (-1));   // barrel roll with less bank effect the steeper the turn
			}


			// SOFT TURN
			if(ia.InputGetAxis("Horizontal") <= 0){ // soft moveairplane back to center from right banking
				if(rotationz > 0 && rotationz < 90)
					rightleftsoft = rotationz*2.2f/100*-1;
			}
			if(ia.InputGetAxis("Horizontal") >= 0){ // soft moveairplane back to center from left banking
				if(rotationz > 270)
					rightleftsoft = ((360-rotationz)*2.2f/100);
			}

			// SOFT LIMITS TO THE SOFT TURN
			if(rightleftsoft > 1)
				rightleftsoft = 1;
			if(rightleftsoft < -1)
				rightleftsoft = -1;
			if(rightleftsoft > -0.01f && rightleftsoft < 0.01f)
				rightleftsoft = 0;
	
			// SOFT TURN ABS OF THE SOFT TURN
			rightleftsoftabs = Mathf.Abs (rightleftsoft);
	
	
			// GO ALWAYS SOFTLY TOWARDS NORTH/SOUTH DIVE DIRECTION, IF YOU DIVE ///////////////////////////////////////////////////////////////
			if(rotationx < 90)
				divesalto = rotationx/100f;
			if(rotationx > 90)
				divesalto = -0.2f;


			// DIVEBLOCKER; REMOVES BARREL ROLL FOR DIVE X<90
			if(rotationx < 90)
				diveblocker = rotationx/200f;
			else
				diveblocker = 0;

			
			// HOLD THE TURN CONTINUOUSLY
			if(rotationz < 180){ // make soft turn back easyer competed with turn by using "Left" and "Right"
				if(ia.InputGetAxis("Horizontal") > 0){
					 transform.Rotate(0, 0, rightleftsoft*Time.deltaTime*80);
				}
			}
			if(rotationz > 180){
				if(ia.InputGetAxis("Horizontal") < 0){
					transform.Rotate(0, 0, rightleftsoft*Time.deltaTime*80);
				}
			} 

			if(ia.InputGetAxis("Horizontal") == 0){  // speed limit to soft turn to make it emergency increasing when turn not starting, and decrease when starting and soft turn rising limit which is needed to let it turn normally
				if(rotationz < 135)
					transform.Rotate(0, 0, rightleftsoftabs*Time.deltaTime*-100);
				if(rotationz > 225)
					transform.Rotate(0, 0, rightleftsoftabs*Time.deltaTime*100);
			}	
			
			//ups and downs ////////////////////////////////////////////////////////////////////////////////////////////////
			if(ia.InputGetAxis("Vertical") == 0 && groundtrigger.triggered == 0){ // go up and down and soft when no ups and downs
				if(rotationx > 0 && rotationx < 180){
					 this.transform.Rotate ( Time.deltaTime * -50,0,0);
				}
				if(rotationx > 0 && rotationx > 180){
					 this.transform.Rotate ( Time.deltaTime * 50,0,0);
				}
			}

			/////move forward always /////////////////////////////////////////////////////////////////////////////////////
			this.transform.Translate (0, 0, speed / 20 * Time.deltaTime);


			//speed increasing and decreasing //////////////////////////////////////////////////////////////////
			if(groundtrigger.triggered == 1 && SpeedUp == true && !(speed >= 800)){
				speed = speed + (Time. deltaTime*240);
			}
			if(groundtrigger.triggered == 1 && SpeedDown == true && !(speed <= 0)){
				speed = speed - (Time. deltaTime*240);
			}

			if(groundtrigger.triggered == 0 && SpeedUp == true && !(speed >= 800)){
				speed = speed + (Time. deltaTime*240);
			}
			if(groundtrigger.triggered == 0 && SpeedDown == true && !(speed <= 600)){
				speed = speed - (Time. deltaTime*240);
			}
			
			
			//max and min speed limits while being on the ground
			if(speed < 0)
				speed = 0;
		} // end of !Gyro
		
		// Reaching 795 to 805 in the air with throttle snaps speed to 800 and folds the gear once.
		// The Player object must have a PlayerVehicle component.
		if(groundtrigger.triggered == 0 && SpeedUp == true && !(speed <= 795 || speed >= 805)){
			speed = 800;
			
			if(!lg)
			{
				PlayerVehicle pv = (PlayerVehicle) GameObject.FindWithTag("Player").GetComponent("PlayerVehicle");
				pv.lgfoldup();
				lg = true;
			}
		}
		
		// speed hold, when crouising above 595 km/p :)
		if(!SpeedUp && !SpeedDown && !(speed <= 595 || speed >= 700)){ 
			speed = speed + (Time. deltaTime*240);
		}
		if(!SpeedUp && !SpeedDown && !(speed <= 595 || speed <= 700)){ 
			speed = speed - (Time. deltaTime*240);
		}
		
		// lift
		this.transform.Translate (0, uplift*Time.deltaTime/10, 0);
		uplift = -700 + speed;
		
		// don't lift when on the ground
		if(groundtrigger.triggered == 1 && !(uplift >= 0))
			uplift = 0;
	
		//gravity
		if(speed < 595){
			// Below stall, with only the rear sensor touching, pitch is +20° per second. With only
			// the front touching it is -20°, and a front-upper contact also gives -20°.
			if(sensorfront.iy == 0 && sensorrear.ja == 1)
				 this.transform.Rotate ( Time.deltaTime * 20,0,0);
			if(sensorfront.iy == 1 && sensorrear.ja == 0)	
				 this.transform.Rotate ( Time.deltaTime * -20,0,0);
			if(sensorfrontup.iz == 1)	
				 this.transform.Rotate ( Time.deltaTime * -20,0,0);
			
			// With the default -0.3 this is a drift of only 0.03 units per second.
			if(groundtrigger.triggered == 0)					
				this.transform.Translate (0, pseudogravitation*Time.deltaTime/10, 0);
		}
		
		// Key 1 places the plane at altitude 200 with speed 700.
		if (Input.GetKey("1")){
			float resetaltitude = 200;
			
			
			Vector3 resetposition = transform.position;
			resetposition.y = resetaltitude;
			
			transform.position = resetposition;
			speed = 700;
		}
		// positiony comes from the last state 0 sample. The plane is clamped to a ceiling of 1000.
		if(positiony > 1000){

			float ceiling = 1000;

			Vector3 ceilingposition = transform.position;
			ceilingposition.y = ceiling;
			
			transform.position = ceilingposition;
		}
	}
		public virtual void OnCollisionEnter (Collision collision) 
		{
			if (collision.gameObject.tag == "EnemyNavy")
			{
				// The second comparison is always false, so this reduces to parent != null.
				if (gameObject.transform.parent != null || gameObject.transform.parent != gameObject.transform.parent)
				{
					gameObject.transform.parent.transform.BroadcastMessage("Damage", 100, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					gameObject.transform.BroadcastMessage("Damage", 100, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			// Any contact other than a projectile marks the plane as grounded.
			if(groundtrigger.triggered == 0)
			{
				if(collision.gameObject.tag != "HomingMissile" && collision.gameObject.tag != "Bullet" && collision.gameObject.tag != "Rocket")
				{
			 		groundtrigger.triggered = 1;
				}
			}
		}
}
