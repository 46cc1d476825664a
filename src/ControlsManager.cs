/*
 * Turns screen taps into game actions for the player's vehicle and keeps the on-screen controls
 * matched to the device orientation. Each frame, Update picks the portrait or landscape set. While
 * Fire1 is held, a debounce built from ButtonCount and ButtonCooler lets SingleTap raycast through
 * the pointer and pass the hit collider's tag to Do. Do is the single dispatcher: it steers
 * through the axes on ao, calls the weapon, speed and fire methods on PlayerVehicle, and switches
 * highlight objects. The unsuffixed Glow and Reload fields are the active references;
 * ResetControls repoints them at the P or L set, and every other method writes through them.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ControlsManager : MonoBehaviour
{
    /// <summary>
    /// Tag of the last collider that SingleTap passed to Do.
    /// </summary>
    public string clicked;
    public GameObject P;
    public float Mdirection;
    public bool test;
    /// <summary>
    /// Seconds left before ButtonCount is cleared. Update drains it by scaled delta time, so at
    /// timeScale 0.1 a 0.05 cooler lasts about 0.5 real seconds.
    /// </summary>
    public float ButtonCooler;
    /// <summary>
    /// Taps taken in the current cooler window. DetectTap lets a tap through only while this is 0,
    /// so holding Fire1 gives one action per window.
    /// </summary>
    public int ButtonCount;
    public bool tap;
    /// <summary>
    /// Sum of the frame deltas seen by calls to Do since Reset last set it to zero.
    /// </summary>
    public float bpcount;
    public ao ia;
    public PlayerVehicle pv;
    /// <summary>
    /// The four direction glows here and the weapon Glow and Reload fields below are the active
    /// references. The P and L suffixed fields hold the portrait and landscape sets that
    /// ResetControls copies into them.
    /// </summary>
    public GameObject GlowUp;
    public GameObject GlowLeft;
    public GameObject GlowRight;
    public GameObject GlowDown;
    public GameObject GlowUpP;
    public GameObject GlowLeftP;
    public GameObject GlowRightP;
    public GameObject GlowDownP;
    public GameObject GlowUpL;
    public GameObject GlowLeftL;
    public GameObject GlowRightL;
    public GameObject GlowDownL;
    public GameObject BulletsGlow;
    public GameObject RocketGlow;
    public GameObject MissileGlow;
    public GameObject TorpedoGlow;
    public GameObject CounterGlow;
    public GameObject BulletsGlowP;
    public GameObject RocketGlowP;
    public GameObject MissileGlowP;
    public GameObject TorpedoGlowP;
    public GameObject CounterGlowP;
    public GameObject BulletsGlowL;
    public GameObject RocketGlowL;
    public GameObject MissileGlowL;
    public GameObject TorpedoGlowL;
    public GameObject CounterGlowL;
    public GameObject BulletsReload;
    public GameObject RocketReload;
    public GameObject MissileReload;
    public GameObject TorpedoReload;
    public GameObject CounterReload;
    public GameObject BulletsReloadP;
    public GameObject RocketReloadP;
    public GameObject MissileReloadP;
    public GameObject TorpedoReloadP;
    public GameObject CounterReloadP;
    public GameObject BulletsReloadL;
    public GameObject RocketReloadL;
    public GameObject MissileReloadL;
    public GameObject TorpedoReloadL;
    public GameObject CounterReloadL;
    public GameObject RestartBtn;
    public GameObject BackToMenuBtn;
    /// <summary>
    /// Portrait and landscape control panels; SwitchP and SwitchL show one and hide the other.
    /// </summary>
    public GameObject VCP;
    public GameObject VCL;
    public WeaponControl wc;
    /// <summary>
    /// Screen width at the last orientation switch. Unless set in the inspector it starts at 0, so
    /// the first Update sees a changed width and switches.
    /// </summary>
    public int ScreenWidth;
    public Vector3 zeroAcceleration;
    public GameObject GyroLevel;
    public GameObject MenuLevel;
    public Pause Pause;
    public GameObject AudioBtn;
    public GameObject GyroBtn;
    public GameObject DpadP;
    public GameObject DpadL;
    public GameManager GM;
    /// <summary>
    /// While this is positive and the game is stopped, Update raises timeScale to 0.1.
    /// </summary>
    public float ButtonTimeCooldown;
    public ControlsManager()
    {
        ButtonCooler = 0.5F;
    }

    public virtual void Start()
    {
        // Every lookup needs an object tagged Player with WeaponControl, ao and
        // PlayerVehicle. If any one is missing, later calls on it throw.
        wc = (WeaponControl)GameObject.FindWithTag("Player").GetComponent("WeaponControl");
        zeroAcceleration = Input.acceleration;
        P = GameObject.FindWithTag("Player");
        ia = (ao)GameObject.FindWithTag("Player").GetComponent("ao");
        pv = (PlayerVehicle)GameObject.FindWithTag("Player").GetComponent("PlayerVehicle");
        // In landscape nothing more is done here. Otherwise the portrait panel is hidden and the
        // reload group is looked up again. In both cases the first Update then picks the set that
        // matches the screen.
        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || (Input.deviceOrientation == DeviceOrientation.LandscapeRight || (Screen.width > Screen.height && Screen.width != ScreenWidth))) //Landscape
        {
            return;
        }

        VCP.active = false;
        wc.RefindReloadGroup();
    }

    /// <summary>
    /// Points the active glow and reload references at the portrait set when type is 0, and at the
    /// landscape set for any other value. It hides that set's weapon highlights, then replays the
    /// Select button for the weapon PlayerVehicle has selected so the new set shows it. The replay
    /// runs at once, because Do yields only on BackToMenu. If no weapon is selected, every
    /// highlight of the new set stays off.
    /// </summary>
    public virtual void ResetControls(int type)
    {
        if (type == 0)
        {
            GlowUp = GlowUpP;
            GlowDown = GlowDownP;
            GlowLeft = GlowLeftP;
            GlowRight = GlowRightP;
            BulletsGlow = BulletsGlowP;
            RocketGlow = RocketGlowP;
            MissileGlow = MissileGlowP;
            TorpedoGlow = TorpedoGlowP;
            CounterGlow = CounterGlowP;
            BulletsReload = BulletsReloadP;
            RocketReload = RocketReloadP;
            MissileReload = MissileReloadP;
            TorpedoReload = TorpedoReloadP;
            CounterReload = CounterReloadP;
        }
        else
        {
            GlowUp = GlowUpL;
            GlowDown = GlowDownL;
            GlowLeft = GlowLeftL;
            GlowRight = GlowRightL;
            BulletsGlow = BulletsGlowL;
            RocketGlow = RocketGlowL;
            MissileGlow = MissileGlowL;
            TorpedoGlow = TorpedoGlowL;
            CounterGlow = CounterGlowL;
            BulletsReload = BulletsReloadL;
            RocketReload = RocketReloadL;
            MissileReload = MissileReloadL;
            TorpedoReload = TorpedoReloadL;
            CounterReload = CounterReloadL;
        }

        // Must come after the repointing so it hides the newly chosen set; the other set keeps its
        // current state.
        this.GlowReloadOff();
        if ((UnityEngine.Object)this.pv.SelectedWeapon == (UnityEngine.Object)null)
            return;
        if ((UnityEngine.Object)this.pv.SelectedWeapon == (UnityEngine.Object)this.pv.Bullets)
            this.StartCoroutine(this.Do("SelectBullets"));
        if ((UnityEngine.Object)this.pv.SelectedWeapon == (UnityEngine.Object)this.pv.Rocket)
            this.StartCoroutine(this.Do("SelectRocket"));
        if ((UnityEngine.Object)this.pv.SelectedWeapon == (UnityEngine.Object)this.pv.Missile)
            this.StartCoroutine(this.Do("SelectMissile"));
        if ((UnityEngine.Object)this.pv.SelectedWeapon == (UnityEngine.Object)this.pv.Torpedo)
            this.StartCoroutine(this.Do("SelectTorpedo"));
        if ((UnityEngine.Object)this.pv.SelectedWeapon != (UnityEngine.Object)this.pv.Counter)
            return;
        this.StartCoroutine(this.Do("SelectCounter"));
    }

    /// <summary>
    /// Shows the portrait panel, repoints the references and lets PlayerVehicle and WeaponControl
    /// rebind. It then records the width, so the size test in Update stops matching until the width
    /// changes again.
    /// </summary>
    public virtual void SwitchP()
    {
        MonoBehaviour.print("portrait mode");
        VCL.active = false;
        VCP.active = true;
        ResetControls(0);
        pv.ResetControls();
        wc.RefindReloadGroup();
        ScreenWidth = Screen.width;
        GM.Dpad = DpadP;
    }

    /// <summary>
    /// Landscape counterpart of SwitchP, with the same order of steps.
    /// </summary>
    public virtual void SwitchL()
    {
        MonoBehaviour.print("landscape mode");
        VCP.active = false;
        VCL.active = true;
        ResetControls(1);
        this.pv.ResetControls();
        this.wc.RefindReloadGroup();
        this.ScreenWidth = Screen.width;
        this.GM.Dpad = this.DpadL;
    }
    public virtual void Detect()
    {
    }

    /// <summary>
    /// Writes through the active references only, so which set it hides depends on the last
    /// ResetControls call.
    /// </summary>
    public virtual void GlowReloadOff()
    {
        this.BulletsGlow.active = false;
        this.RocketGlow.active = false;
        this.MissileGlow.active = false;
        this.TorpedoGlow.active = false;
        this.CounterGlow.active = false;
        this.BulletsReload.active = false;
        this.RocketReload.active = false;
        this.MissileReload.active = false;
        this.TorpedoReload.active = false;
        this.CounterReload.active = false;
    }

    public virtual void Update()
    {
        // The device-orientation tests match on every frame the device reports that orientation.
        // The size test matches only when the width differs from the one stored at the last
        // switch. Portrait is tested first, so on a frame where both match, SwitchL runs last and
        // its set stays active.
        if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown || (Input.deviceOrientation == DeviceOrientation.Portrait || (Screen.width < Screen.height && Screen.width != this.ScreenWidth)))
            this.SwitchP();
        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || (Input.deviceOrientation == DeviceOrientation.LandscapeRight || (Screen.width > Screen.height && Screen.width != this.ScreenWidth)))
            this.SwitchL();
        // Lifts a stopped game to a tenth of normal speed while ButtonTimeCooldown remains.
        if (this.ButtonTimeCooldown > 0.0f && Time.timeScale == 0.0f)
        {
            Time.timeScale = 0.1f;
            this.ButtonTimeCooldown -= Time.deltaTime;
        }
        // Every frame this either asks for a tap while Fire1 is held or runs Reset, which eases
        // steering back and hides the direction glows.
        if (Input.GetButton("Fire1"))
            this.StartCoroutine("DetectTap");
        else
            this.StartCoroutine("Reset");
        // Once the cooler reaches 0, ButtonCount is cleared and the next held frame can tap again.
        if (this.ButtonCooler > 0.0f)
            this.ButtonCooler -= 1f * Time.deltaTime;
        else
            this.ButtonCount = 0;
    }

    /// <summary>
    /// Gate for SingleTap: only the first held frame in a cooler window gets through.
    /// </summary>
    public virtual void DetectTap()
    {
        if (ButtonCount > 0)
            return;
        StartCoroutine("SingleTap");
    }

    public virtual void SingleTap()
    {
        // Arms the cooler before the raycast, so a tap on empty space still uses up the window.
        // Above timeScale 0.3 the window is 0.5 scaled seconds. At slower speeds it is 0.05, which
        // still lasts about 0.5 real seconds at timeScale 0.1.
        if (Time.timeScale > 0.3f)
        {
            ButtonCooler = 0.5F;
            ButtonCount++;
        }
        else
        {
            ButtonCooler = 0.05F;
            ButtonCount++;
        }

        RaycastHit hit;
        // Casts from the main camera through the pointer and uses the first collider hit; any tag
        // not in the list below is ignored.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            if (hit.collider.tag == "SpeedUp" || (hit.collider.tag == "SpeedDown" || (hit.collider.tag == "SelectBullets" || (hit.collider.tag == "SelectRocket" || (hit.collider.tag == 
            "SelectMissile" || (hit.collider.tag == "SelectTorpedo" || (hit.collider.tag == "SelectCounter" || (hit.collider.tag == "DpadUpLeft" || (hit.collider.tag == "DpadUpRight" || (hit.collider.tag == 
            "DpadDownLeft" || (hit.collider.tag == "DpadUp" || (hit.collider.tag == "DpadDown" || (hit.collider.tag == "DpadLeft" || (hit.collider.tag == "DpadRight" || (hit.collider.tag == "DpadDownRight" || (hit.collider.tag == 
            "FireWeapon" || (hit.collider.tag == "Restart" || (hit.collider.tag == "BackToMenu" || (hit.collider.tag == "UnPause" || (hit.collider.tag == "Audio" || (hit.collider.tag == "GyroMenu" || (hit.collider.tag == "Menu" || hit.collider.tag == "Gyro"))))))))))))))))))))))
            {
                clicked = hit.collider.tag.ToString();
                // Do is started by name with the tag as its argument. Exceptions raised while
                // starting it are logged instead of ending the tap.
                try
                {
                    StartCoroutine("Do", clicked);
                }
                catch (Exception exception)
                {
                    Debug.Log(exception);
                }
            }
        }
    }

    /// <summary>
    /// Runs on each frame Fire1 is not held. Mathf.Lerp clamps its factor to 0..1, and Time.time is
    /// the seconds since start, so the axes only ease during the first second. For example, an
    /// axisV of 1 at Time.time 0.4 becomes 0.6; from one second on, both axes snap to 0. Unity also
    /// sends Reset in the editor when the component is added or reset.
    /// </summary>
    public virtual void Reset()
    {
        bpcount = 0f;
        if (ia.axisV != 0.0f)
            ia.axisV = Mathf.Lerp(ia.axisV, 0.0f, Time.time);
        if (ia.axisH != 0.0f)
            ia.axisH = Mathf.Lerp(ia.axisH, 0.0f, Time.time);
        GlowUp.active = false;
        GlowLeft.active = false;
        GlowRight.active = false;
        GlowDown.active = false;
    }

    /// <summary>
    /// Handles one button name. The branches are independent ifs on distinct names, so at most one
    /// of them runs. Everything runs as soon as the coroutine starts, except the scene load in
    /// BackToMenu, which is the only branch that yields.
    /// </summary>
    public virtual IEnumerator Do(string button)
    {
        bpcount = bpcount + Time.deltaTime;
        if (button == "UnPause")
            this.Pause.UnPause();
        if (button == "Audio")
        {
            GM.Audio();
            AudioBtn.BroadcastMessage("ChangeSprite");
        }

        if (button == "GyroMenu")
        {
            GM.Gyro();
            GyroBtn.BroadcastMessage("ChangeSprite");
        }

        if (button == "Menu")
        {
            MonoBehaviour.print("clickd");
            MenuLevel.gameObject.active = true;
            GyroLevel.gameObject.active = false;
        }

        if (button == "Gyro")
        {
            GyroLevel.gameObject.active = true;
            MenuLevel.gameObject.active = false;
        }

        // Loads the scene at build index 2.
        if (button == "Restart")
            Application.LoadLevel(2);

        // Unpauses and restores normal speed before waiting, because WaitForSeconds counts scaled
        // time and would not finish at timeScale 0. The ad request goes to the object tagged
        // Persistent without requiring a receiver, but FindWithTag must still find that object.
        // Scene 1 loads one second later.
        if (button == "BackToMenu")
        {
            if (this.Pause.pauseEnabled == true)
                this.Pause.UnPause();
            if (Time.timeScale != 1f)
                Time.timeScale = 1f;
            GameObject.FindWithTag("Persistent").BroadcastMessage("StartAd", SendMessageOptions.DontRequireReceiver); // enable ad
            yield return new WaitForSeconds(1f);
            Application.LoadLevel(1);
        }

        if (button == "SpeedUp")
            pv.SpeedUp();

        if (button == "SpeedDown")
            pv.SpeedDown();

        // Each Select branch switches the weapon on PlayerVehicle, then shows only that weapon's
        // glow and reload object in the active set.
        if (button == "SelectBullets")
        {
            pv.CombatBullets();
            BulletsGlow.active = true;
            RocketGlow.active = false;
            MissileGlow.active = false;
            TorpedoGlow.active = false;
            CounterGlow.active = false;
            BulletsReload.active = true;
            RocketReload.active = false;
            MissileReload.active = false;
            TorpedoReload.active = false;
            CounterReload.active = false;
        }

        if (button == "SelectRocket")
        {
            pv.CombatRocket();
            BulletsGlow.active = false;
            RocketGlow.active = true;
            MissileGlow.active = false;
            TorpedoGlow.active = false;
            CounterGlow.active = false;
            BulletsReload.active = false;
            RocketReload.active = true;
            MissileReload.active = false;
            TorpedoReload.active = false;
            CounterReload.active = false;
        }

        if (button == "SelectMissile")
        {
            pv.CombatMissile();
            BulletsGlow.active = false;
            RocketGlow.active = false;
            MissileGlow.active = true;
            TorpedoGlow.active = false;
            CounterGlow.active = false;
            BulletsReload.active = false;
            RocketReload.active = false;
            MissileReload.active = true;
            TorpedoReload.active = false;
            CounterReload.active = false;
        }

        if (button == "SelectTorpedo")
        {
            pv.CombatTorpedo();
            BulletsGlow.active = false;
            RocketGlow.active = false;
            MissileGlow.active = false;
            TorpedoGlow.active = true;
            CounterGlow.active = false;
            BulletsReload.active = false;
            RocketReload.active = false;
            MissileReload.active = false;
            TorpedoReload.active = true;
            CounterReload.active = false;
        }

        if (button == "SelectCounter")
        {
            pv.CombatCounter();
            BulletsGlow.active = false;
            RocketGlow.active = false;
            MissileGlow.active = false;
            TorpedoGlow.active = false;
            CounterGlow.active = true;
            BulletsReload.active = false;
            RocketReload.active = false;
            MissileReload.active = false;
            TorpedoReload.active = false;
            CounterReload.active = true;
        }

        if (button == "FireWeapon")
            pv.FireWeapon();

        // Diagonals set both axes to plus or minus 1 and light two glows. The four straight
        // directions set one axis and leave the other at its current value, which Reset eases to 0
        // once Fire1 is released.
        if (button == "DpadUpLeft")
        {
            ia.axisV = 1;
            ia.axisH = -1;
            GlowUp.active = true;
            GlowLeft.active = true;
            GlowRight.active = false;
            GlowDown.active = false;
        }

        if (button == "DpadUpRight")
        {
            ia.axisV = 1;
            ia.axisH = 1;
            GlowUp.active = true;
            GlowLeft.active = false;
            GlowRight.active = true;
            GlowDown.active = false;
        }

        if (button == "DpadDownLeft")
        {
            ia.axisV = -1;
            ia.axisH = -1;
            GlowUp.active = false;
            GlowLeft.active = true;
            GlowRight.active = false;
            GlowDown.active = true;
        }

        if (button == "DpadDownRight")
        {
            ia.axisV = -1;
            ia.axisH = 1;
            GlowUp.active = false;
            GlowLeft.active = false;
            GlowRight.active = true;
            GlowDown.active = true;
        }

        if (button == "DpadLeft")
        {
            ia.axisH = -1;
            GlowUp.active = false;
            GlowLeft.active = true;
            GlowRight.active = false;
            GlowDown.active = false;
        }

        if (button == "DpadRight")
        {
            ia.axisH = 1;
            GlowUp.active = false;
            GlowLeft.active = false;
            GlowRight.active = true;
            GlowDown.active = false;
        }

        if (button == "DpadUp")
        {
            ia.axisV = 1;
            GlowUp.active = true;
            GlowLeft.active = false;
            GlowRight.active = false;
            GlowDown.active = false;
        }

        if (button == "DpadDown")
        {
            ia.axisV = -1;
            GlowUp.active = false;
            GlowLeft.active = false;
            GlowRight.active = false;
            GlowDown.active = true;
        }
    }

    public virtual void Main()
    {
    }
}
