/*
 * Moves a helicopter either from local controls or by following network updates, depending on
 * MS.Activated. Update picks the path each frame: InputMovement changes speed from throttle,
 * climbs by tur and yaws, reading the ia axes or Accelero depending on Gyro. SyncedMovement
 * instead lerps the rigidbody toward a position that OnSerializeNetworkView predicted from the
 * last received position and velocity. A collision starts the crash sequence: it records
 * crashforce, and the static gameover value then drives a forward shove and a reset with Enter or
 * Return.
 */
using UnityEngine;
using System;

[Serializable]
public class MultiplayerHeliMove : MonoBehaviour
{
    public float syncDelay = 0;
    public float syncTime = 0;
    private Vector3 syncStartPosition = Vector3.zero;
    private Vector3 syncEndPosition = Vector3.zero;
    public float lastSynchronizationTime = 0f;

    private float yaw, y;

    public float turn;
    public float tur, maxtur, mintur;
    public float speed;
    public float maxspeed = 20;
    public float minspeed = -0.25f;
    public float acceleration, acceleration2;
    public int mass = 5;
    public float angularDrag = 0.5f;

    [NonSerialized]
    public static int gameover;
    public int crashforce;
    public GameObject Audio, Audio_A, Audio_Crash, Audio_Warning;

    public GameObject CS;
    public GameObject rotor, rotor2, on_off_rotate;
    public float throttle;
    public ao ia;

    public bool SpeedUp, SpeedDown, Gyro;

    public Accelero Accelero;
    public MultiplayerScore MS;

    public virtual void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        // Always send transform (depending on reliability of the network view)
        Vector3 syncPosition = Vector3.zero;
        Vector3 syncVelocity = Vector3.zero;
        if (stream.isWriting)
        {
            syncPosition = rigidbody.position;
            // The reading branch below must deserialize in this same order, position then
            // velocity.
            stream.Serialize(ref syncPosition);

            syncVelocity = rigidbody.velocity;
            stream.Serialize(ref syncVelocity);
        }
        else
        {
            stream.Serialize(ref syncPosition);
            stream.Serialize(ref syncVelocity);

            this.syncTime = 0f;
            // syncDelay is the gap between the last two packets, for example 10.1 s minus 10.0 s
            // gives 0.1 s; it serves both for extrapolation and as the lerp duration.
            this.syncDelay = Time.time - lastSynchronizationTime;
            lastSynchronizationTime = Time.time;

            // Predicts the remote position one interval ahead: position (0,0,0), velocity (0,0,5)
            // and delay 0.1 give (0,0,0.5), with the lerp starting from where the body is now.
            syncEndPosition = syncPosition + syncVelocity * syncDelay;
            syncStartPosition = rigidbody.position;
        }
    }

    // Use this for initialization
     void Start()
    {
        // InputMovement reads its axes through ia, so an object tagged "BC" with an ao component
        // must exist when this runs.
        ia = (ao)GameObject.FindWithTag("BC").GetComponent("ao");

        if (rigidbody) rigidbody.mass = mass;
        rigidbody.angularDrag = angularDrag;
        rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        // Places the center of mass 2 units below the object's local origin.
        rigidbody.centerOfMass = new Vector3(0, -2, 0);
    }

    void Awake()
    {
        // Seeding this here makes the first packet's delay count from object creation rather than
        // from time zero.
        this.lastSynchronizationTime = Time.time;
        // 400 is above the default maxspeed of 20, so the first InputMovement frame clamps it
        // down; a crash before that would give crashforce 4,000,000.
        speed = 400;
    }
    // Update is called once per frame
     void Update()
    {
        if (MS.Activated == true) InputMovement(); else SyncedMovement();
    }

    public virtual void SyncedMovement()
    {
        syncTime += Time.deltaTime;

        // syncTime / syncDelay runs from 0 to 1 over one packet interval; Vector3.Lerp clamps t,
        // so the body holds at the predicted end if the next packet is late.
        rigidbody.position = Vector3.Lerp(syncStartPosition, syncEndPosition, syncTime / syncDelay);
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        // Only the first contact acts, because triggered is set to 1 and later collisions then
        // skip this block.
        if (groundtrigger.triggered == 0)
        {
            groundtrigger.triggered = 1;

            // This is computed before speed is zeroed, for example speed 20 gives 200,000, which
            // is applied as forward force when gameover is 1.
            crashforce = (int)(speed * 10000);
            acceleration = 0;
            speed = 0;
            turn = 0;
            tur = 0;
            if (rigidbody) rigidbody.useGravity = true;
        }
    }
    public virtual void InputMovement()
    {
        // If both flags are set, SpeedDown wins because it is assigned second.
        if (SpeedUp == true) throttle = 1;
        if (SpeedDown == true) throttle = -1;
        if (SpeedUp == false && SpeedDown == false) throttle = 0;

        if (Gyro == false)
        {
            // For example throttle 1, acceleration 10 and a 0.02 s frame add 0.2, and the result
            // is then clamped to the range minspeed to maxspeed.
            speed += throttle * acceleration * Time.deltaTime;
            if (speed > maxspeed) speed = maxspeed;
            else if (speed < minspeed) speed = minspeed;
            transform.Translate(0, 0, speed * Time.deltaTime);

            // Climb uses the tur value from the previous frame, since tur is updated only
            // afterwards.
            y = (ia.InputGetAxis("Vertical")) * tur * Time.deltaTime;
            transform.Translate(0, y, 0 * Time.deltaTime);

            // tur is itself a rate that ramps while the stick is held, within the range mintur to
            // maxtur.
            tur += (ia.InputGetAxis("Vertical")) * acceleration2 * Time.deltaTime;
            if (tur > maxtur) tur = maxtur;
            else if (tur < mintur) tur = mintur;

            // The two negations cancel, so yaw equals Horizontal * turn * deltaTime; it is applied
            // here and again below.
            yaw = (ia.InputGetAxis("Horizontal") * -1) * Time.deltaTime * -turn;
            transform.Rotate(0, yaw, 0);

            // At speed 20 the pitch is 0.5 + 0.2 = 0.7.
            audio.pitch = 0.5f + Mathf.Abs(speed) * 0.01f; //rotorsound	

            transform.Rotate(0, yaw, 0);
        }

        if (Gyro == true)
        {
            speed += throttle * acceleration * Time.deltaTime;
            if (speed > maxspeed) speed = maxspeed;
            else if (speed < minspeed) speed = minspeed;
            transform.Translate(0, 0, speed * Time.deltaTime);

            // This branch follows the same steps but takes the vertical and horizontal axes from
            // Accelero.
            y = (Accelero.GetAxisV) * tur * Time.deltaTime;
            transform.Translate(0, y, 0 * Time.deltaTime);

            tur += Accelero.GetAxisV * acceleration2 * Time.deltaTime;
            if (tur > maxtur) tur = maxtur;
            else if (tur < mintur) tur = mintur;

            yaw = (Accelero.GetAxisH * -1) * Time.deltaTime * -turn;
            transform.Rotate(0, yaw, 0);

            audio.pitch = 0.5f + Mathf.Abs(speed) * 0.01f; //rotorsound	

            transform.Rotate(0, yaw, 0);
        }

        // && binds tighter than ||, so this means gameover is 2 and either key is held.
        if (gameover == 2 && Input.GetKey("enter") || gameover == 2 && Input.GetKey("return"))
        {
            gameover = 0;
            rigidbody.useGravity = false;
            transform.position = new Vector3(0, 1.67f, 0);
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        // gameover is static and shared by every instance, so a single heli reaching 1 gets the
        // push once and then moves to 2.
        if (gameover == 1)
        {
            rigidbody.AddRelativeForce(0, 0, crashforce);
            gameover = 2;
        }
        // Static gameover survives a level load, so it is cleared here before scene 0 is reloaded.
        if (Input.GetKey("f2"))
        {
            speed = 0;
            gameover = 0;
            rigidbody.useGravity = false;
            Application.LoadLevel(0);
        }
    }
}
