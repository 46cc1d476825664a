/// <summary>
/// Routes taps on tagged colliders to game actions and keeps the on-screen controls matched to the
/// device orientation and screen shape. Each frame Update checks orientation and width and calls
/// SwitchP or SwitchL, which show one control set, rebind the shared glow and reload fields to it
/// through ResetControls and store the width. While Fire1 is held, DetectTap and SingleTap cast a
/// ray from the main camera and pass the hit tag to the Do coroutine. Otherwise Reset eases the
/// direction axes back and hides the pad highlights. ButtonCount and ButtonCooler limit a held
/// press to about one tap per half second.
/// </summary>
[System.Serializable]
public class MultiplayerControlsManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Tag of the last collider SingleTap accepted.
    /// </summary>
    public string clicked;
    public UnityEngine.GameObject P;
    public float Mdirection;
    public bool test;
    /// <summary>
    /// Seconds left before ButtonCount clears. SingleTap sets it to 0.5 and Update runs it down by
    /// Time.deltaTime.
    /// </summary>
    public float ButtonCooler = 0.5f;
    /// <summary>
    /// Taps since the cooler last ran out. DetectTap only starts a tap while this is 0, except
    /// while time is stopped.
    /// </summary>
    public int ButtonCount;
    public bool tap;
    /// <summary>
    /// Time added up by Do calls since the last Reset, which zeroes it.
    /// </summary>
    public float bpcount;
    /// <summary>
    /// Do writes this object's axisV and axisH from the pad buttons, and Reset eases them back
    /// toward 0.
    /// </summary>
    public ao ia;
    public MultiplayerPlayerVehicle pv;
    /// <summary>
    /// These four and the unsuffixed weapon glow and reload fields below are the working bindings
    /// that Reset, Do and GlowReloadOff act on. ResetControls fills them from the P-suffixed set
    /// for type 0 and from the L-suffixed set otherwise.
    /// </summary>
    public UnityEngine.GameObject GlowUp;
    public UnityEngine.GameObject GlowLeft;
    public UnityEngine.GameObject GlowRight;
    public UnityEngine.GameObject GlowDown;
    /// <summary>
    /// Objects bound when SwitchP calls ResetControls(0).
    /// </summary>
    public UnityEngine.GameObject GlowUpP;
    public UnityEngine.GameObject GlowLeftP;
    public UnityEngine.GameObject GlowRightP;
    public UnityEngine.GameObject GlowDownP;
    /// <summary>
    /// Objects bound when SwitchL calls ResetControls(1).
    /// </summary>
    public UnityEngine.GameObject GlowUpL;
    public UnityEngine.GameObject GlowLeftL;
    public UnityEngine.GameObject GlowRightL;
    public UnityEngine.GameObject GlowDownL;
    public UnityEngine.GameObject BulletsGlow;
    public UnityEngine.GameObject RocketGlow;
    public UnityEngine.GameObject MissileGlow;
    public UnityEngine.GameObject TorpedoGlow;
    public UnityEngine.GameObject CounterGlow;
    public UnityEngine.GameObject BulletsGlowP;
    public UnityEngine.GameObject RocketGlowP;
    public UnityEngine.GameObject MissileGlowP;
    public UnityEngine.GameObject TorpedoGlowP;
    public UnityEngine.GameObject CounterGlowP;
    public UnityEngine.GameObject BulletsGlowL;
    public UnityEngine.GameObject RocketGlowL;
    public UnityEngine.GameObject MissileGlowL;
    public UnityEngine.GameObject TorpedoGlowL;
    public UnityEngine.GameObject CounterGlowL;
    public UnityEngine.GameObject BulletsReload;
    public UnityEngine.GameObject RocketReload;
    public UnityEngine.GameObject MissileReload;
    public UnityEngine.GameObject TorpedoReload;
    public UnityEngine.GameObject CounterReload;
    public UnityEngine.GameObject BulletsReloadP;
    public UnityEngine.GameObject RocketReloadP;
    public UnityEngine.GameObject MissileReloadP;
    public UnityEngine.GameObject TorpedoReloadP;
    public UnityEngine.GameObject CounterReloadP;
    public UnityEngine.GameObject BulletsReloadL;
    public UnityEngine.GameObject RocketReloadL;
    public UnityEngine.GameObject MissileReloadL;
    public UnityEngine.GameObject TorpedoReloadL;
    public UnityEngine.GameObject CounterReloadL;
    public UnityEngine.GameObject RestartBtn;
    public UnityEngine.GameObject BackToMenuBtn;
    /// <summary>
    /// VCP and VCL are the two control sets that SwitchP and SwitchL show and hide. After a switch,
    /// only the matching one is active.
    /// </summary>
    public UnityEngine.GameObject VCP;
    public UnityEngine.GameObject VCL;
    public WeaponControl wc;
    /// <summary>
    /// Screen width at the last switch. Update compares it with Screen.width so the width-based
    /// switch fires once per size change and not on every frame.
    /// </summary>
    public int ScreenWidth;
    /// <summary>
    /// Accelerometer reading taken in Start.
    /// </summary>
    public UnityEngine.Vector3 zeroAcceleration;
    public UnityEngine.GameObject GyroLevel;
    public UnityEngine.GameObject MenuLevel;
    public Pause Pause;
    public UnityEngine.GameObject AudioBtn;
    public UnityEngine.GameObject GyroBtn;
    /// <summary>
    /// The pad matching the current switch is handed to GM.Dpad.
    /// </summary>
    public UnityEngine.GameObject DpadP;
    public UnityEngine.GameObject DpadL;
    public MultiplayerGameManager GM;

    public virtual void Start()
    {
        // Baseline tilt, read before any early return.
        this.zeroAcceleration = UnityEngine.Input.acceleration;
        // On a landscape device, or on a screen wider than tall whose width is not ScreenWidth,
        // nothing else is set up here, and Update's switch checks take over.
        if (UnityEngine.Input.deviceOrientation == UnityEngine.DeviceOrientation.LandscapeLeft || UnityEngine.Input.deviceOrientation == UnityEngine.DeviceOrientation.LandscapeRight || (UnityEngine.Screen.width > UnityEngine.Screen.height && UnityEngine.Screen.width != this.ScreenWidth))
        {
            return;
        }
        // Hiding VCP makes VCP.active false, which is one of the conditions Update's portrait
        // check needs before it calls SwitchP.
        this.VCP.active = false;
        this.wc.RefindReloadGroup();
        this.GlowReloadOff();
    }

    /// <summary>
    /// Rebinds the working fields to one control set. It then clears every weapon glow and reload
    /// marker and re-runs Do for the vehicle's current weapon, so the new set shows that weapon. Do
    /// also calls the matching Combat method on pv again. Any type other than 0 picks the landscape
    /// set.
    /// </summary>
    public virtual void ResetControls(int type)
    {
        if (type == 0)
        {
            this.GlowUp = this.GlowUpP;
            this.GlowDown = this.GlowDownP;
            this.GlowLeft = this.GlowLeftP;
            this.GlowRight = this.GlowRightP;
            this.BulletsGlow = this.BulletsGlowP;
            this.RocketGlow = this.RocketGlowP;
            this.MissileGlow = this.MissileGlowP;
            this.TorpedoGlow = this.TorpedoGlowP;
            this.CounterGlow = this.CounterGlowP;
            this.BulletsReload = this.BulletsReloadP;
            this.RocketReload = this.RocketReloadP;
            this.MissileReload = this.MissileReloadP;
            this.TorpedoReload = this.TorpedoReloadP;
            this.CounterReload = this.CounterReloadP;
        }
        else
        {
            this.GlowUp = this.GlowUpL;
            this.GlowDown = this.GlowDownL;
            this.GlowLeft = this.GlowLeftL;
            this.GlowRight = this.GlowRightL;
            this.BulletsGlow = this.BulletsGlowL;
            this.RocketGlow = this.RocketGlowL;
            this.MissileGlow = this.MissileGlowL;
            this.TorpedoGlow = this.TorpedoGlowL;
            this.CounterGlow = this.CounterGlowL;
            this.BulletsReload = this.BulletsReloadL;
            this.RocketReload = this.RocketReloadL;
            this.MissileReload = this.MissileReloadL;
            this.TorpedoReload = this.TorpedoReloadL;
            this.CounterReload = this.CounterReloadL;
        }
        this.GlowReloadOff();
        // With no weapon selected, every indicator stays off.
        if (this.pv.SelectedWeapon == null)
        {
            return;
        }
        if (this.pv.SelectedWeapon == this.pv.Bullets)
        {
            this.StartCoroutine_Auto(this.Do("SelectBullets"));
        }
        if (this.pv.SelectedWeapon == this.pv.Rocket)
        {
            this.StartCoroutine_Auto(this.Do("SelectRocket"));
        }
        if (this.pv.SelectedWeapon == this.pv.Missile)
        {
            this.StartCoroutine_Auto(this.Do("SelectMissile"));
        }
        if (this.pv.SelectedWeapon == this.pv.Torpedo)
        {
            this.StartCoroutine_Auto(this.Do("SelectTorpedo"));
        }
        if (this.pv.SelectedWeapon == this.pv.Counter)
        {
            this.StartCoroutine_Auto(this.Do("SelectCounter"));
        }
    }

    /// <summary>
    /// Shows the portrait set, hides the landscape set, rebinds the working fields and hands GM the
    /// portrait pad.
    /// </summary>
    public virtual void SwitchP()
    {
        UnityEngine.MonoBehaviour.print("portrait mode");
        this.VCL.active = false;
        this.VCP.active = true;
        this.ResetControls(0);
        this.pv.ResetControls();
        this.wc.RefindReloadGroup();
        this.ScreenWidth = UnityEngine.Screen.width;
        this.GM.Dpad = this.DpadP;
    }

    /// <summary>
    /// Mirror of SwitchP for the landscape set, passing 1 to ResetControls and DpadL to GM.
    /// </summary>
    public virtual void SwitchL()
    {
        UnityEngine.MonoBehaviour.print("landscape mode");
        this.VCP.active = false;
        this.VCL.active = true;
        this.ResetControls(1);
        this.pv.ResetControls();
        this.wc.RefindReloadGroup();
        this.ScreenWidth = UnityEngine.Screen.width;
        this.GM.Dpad = this.DpadL;
    }

    public virtual void Detect()
    {
    }

    /// <summary>
    /// Turns off the five weapon glows and five reload markers of the current set. The first
    /// assignment that throws, for example on an unassigned field, ends the block. The exception is
    /// dropped, so the objects after it keep their state.
    /// </summary>
    public virtual void GlowReloadOff()
    {
        try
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
        catch (System.Exception)
        {
        }
    }

    public virtual void Update()
    {
        // A portrait device switches once, with a living player and the portrait pad hidden. A
        // screen taller than wide switches once its width differs from ScreenWidth, with or
        // without a player.
        if (this.GM.dead == false && UnityEngine.GameObject.FindWithTag("Player") != null && this.VCP.active == false && (UnityEngine.Input.deviceOrientation == UnityEngine.DeviceOrientation.Portrait || UnityEngine.Input.deviceOrientation == UnityEngine.DeviceOrientation.PortraitUpsideDown) || (UnityEngine.Screen.width < UnityEngine.Screen.height && UnityEngine.Screen.width != this.ScreenWidth))
        {
            this.SwitchP();
        }
        // The same for landscape: a landscape device once with a living player and the landscape
        // pad hidden, a wider screen once its width changes.
        if (this.GM.dead == false && UnityEngine.GameObject.FindWithTag("Player") != null && this.VCL.active == false && (UnityEngine.Input.deviceOrientation == UnityEngine.DeviceOrientation.LandscapeLeft || UnityEngine.Input.deviceOrientation == UnityEngine.DeviceOrientation.LandscapeRight) || (UnityEngine.Screen.width > UnityEngine.Screen.height && UnityEngine.Screen.width != this.ScreenWidth))
        {
            this.SwitchL();
        }
        // While Fire1 is held, DetectTap is started every frame. On any frame without it, Reset
        // runs instead, so releasing the press eases the axes back and clears the pad highlights.
        if (UnityEngine.Input.GetButton("Fire1"))
        {
            this.StartCoroutine("DetectTap");
        }
        else
        {
            StartCoroutine("Reset");
        }
        // Once the cooler runs out, ButtonCount goes back to 0, which lets DetectTap start another
        // tap. For example, a tap sets the cooler to 0.5, and at 60 frames per second it drops by
        // about 0.0167 per frame. It reaches 0 after about 30 frames, so a held press taps again
        // roughly every half second.
        if (this.ButtonCooler <= 0)
        {
            this.ButtonCount = 0;
            return;
        }
        else
        {
            this.ButtonCooler = this.ButtonCooler - 1 * UnityEngine.Time.deltaTime;
            return;
        }
    }

    public virtual void DetectTap()
    {
        // Time.deltaTime is 0 while timeScale is 0, so the cooler in Update cannot run out. With
        // time stopped, a tap is started on every frame Fire1 is held, whatever ButtonCount is.
        if (UnityEngine.Time.timeScale == 0)
        {
            this.StartCoroutine("SingleTap");
        }
        if (this.ButtonCount > 0)
        {
            return;
        }
        this.StartCoroutine("SingleTap");
    }

    /// <summary>
    /// Restarts the cooler, counts the tap and casts a ray from the main camera through the pointer
    /// position. Only colliders with one of the listed tags are passed on. Any other hit, or no hit
    /// at all, only adds to the count.
    /// </summary>
    public virtual void SingleTap()
    {
        this.ButtonCooler = 0.5f;
        this.ButtonCount++;
        UnityEngine.RaycastHit hit;
        if (UnityEngine.Physics.Raycast(UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition), out hit))
        {
            if (hit.collider.tag == "SpeedUp" || hit.collider.tag == "SpeedDown" || hit.collider.tag == "SelectBullets" || hit.collider.tag == "SelectRocket" || hit.collider.tag == "SelectMissile" || hit.collider.tag == "SelectTorpedo" || hit.collider.tag == "SelectCounter" || hit.collider.tag == "DpadUpLeft" || hit.collider.tag == "DpadUpRight" || hit.collider.tag == "DpadDownLeft" || hit.collider.tag == "DpadUp" || hit.collider.tag == "DpadDown"
                || hit.collider.tag == "DpadLeft" || hit.collider.tag == "DpadRight" || hit.collider.tag == "DpadDownRight" || hit.collider.tag == "FireWeapon" || hit.collider.tag == "Restart" || hit.collider.tag == "BackToMenu"
                || hit.collider.tag == "UnPause" || hit.collider.tag == "Audio" || hit.collider.tag == "GyroMenu" 
                || hit.collider.tag == "Menu" || hit.collider.tag == "Gyro")
            {
                this.clicked = hit.collider.tag.ToString();
                try
                {
                    // Do is a coroutine because its BackToMenu branch waits before loading a
                    // scene. An exception while starting it is logged, and the tap is dropped.
                    this.StartCoroutine("Do", this.clicked);
                }
                catch (System.Exception exception)
                {
                    UnityEngine.Debug.Log(exception);
                }
            }
        }
    }

    /// <summary>
    /// Turns off the five weapon glows only. Unlike GlowReloadOff, it leaves the reload markers as
    /// they are and has no exception guard.
    /// </summary>
    public virtual void ClearSelectedWeapon()
    {
        this.BulletsGlow.active = false;
        this.RocketGlow.active = false;
        this.MissileGlow.active = false;
        this.TorpedoGlow.active = false;
        this.CounterGlow.active = false;
    }

    public virtual void Reset()
    {
        this.bpcount = 0;
        if (this.ia.axisV != 0)
        {
            // Lerp clamps its third argument to 0..1, and Time.time is seconds since startup, so
            // after the first second this sets the axis straight to 0. Before that it moves only
            // part way: axisV 1 at Time.time 0.25 becomes 0.75.
            this.ia.axisV = UnityEngine.Mathf.Lerp(this.ia.axisV, 0f, UnityEngine.Time.time);
        }
        if (this.ia.axisH != 0)
        {
            this.ia.axisH = UnityEngine.Mathf.Lerp(this.ia.axisH, 0f, UnityEngine.Time.time);
        }
        this.GlowUp.active = false;
        this.GlowLeft.active = false;
        this.GlowRight.active = false;
        this.GlowDown.active = false;
    }

    /// <summary>
    /// Acts on one button tag. Each if is checked in turn, and at most one matches because the tags
    /// differ. Only the online BackToMenu branches yield, waiting 0.2 seconds before loading scene
    /// 1; every other branch finishes in the first step.
    /// </summary>
    public virtual System.Collections.IEnumerator Do(string button)
    {
        bpcount += UnityEngine.Time.deltaTime;
        if (button == "UnPause")
            this.Pause.UnPause();
        if (button == "Audio")
        {
            GM.Audio();
            // The sprite change is broadcast to the button and all its children after GM toggles
            // the setting.
            AudioBtn.BroadcastMessage("ChangeSprite");
        }
        if (button == "GyroMenu")
        {
            GM.Gyro();
            GyroBtn.BroadcastMessage("ChangeSprite");
        }
        if (button == "Menu")
        {
            MenuLevel.gameObject.active = true;
            GyroLevel.gameObject.active = false;
        }
        if (button == "Restart")
            UnityEngine.Application.LoadLevel(2);
        if (button == "BackToMenu")
        {
            // A paused game is unpaused before leaving.
            if (Pause.pauseEnabled == true)
                Pause.UnPause();
            // These branches run only in scene index 3. Elsewhere, BackToMenu unpauses and does
            // nothing more.
            if ((UnityEngine.Application.loadedLevel == 3) && UnityEngine.GameObject.FindWithTag("LAN"))
                UnityEngine.GameObject.FindWithTag("LAN").BroadcastMessage("Quit");
            if ((UnityEngine.Application.loadedLevel == 3) && UnityEngine.Network.isServer && UnityEngine.GameObject.FindWithTag("ONLINE"))
            {
                // A server disconnects and removes its entry from the master server list. A client
                // closes the connection for Network.player with a disconnection notice. Both then
                // wait 0.2 seconds and load scene 1.
                UnityEngine.Network.Disconnect();
                UnityEngine.MasterServer.UnregisterHost();
                yield return new UnityEngine.WaitForSeconds(0.2f);
                UnityEngine.Application.LoadLevel(1);
            }
            if ((UnityEngine.Application.loadedLevel == 3) && UnityEngine.Network.isClient && UnityEngine.GameObject.FindWithTag("ONLINE"))
            {
                UnityEngine.Network.CloseConnection(UnityEngine.Network.player, true);
                yield return new UnityEngine.WaitForSeconds(0.2f);
                UnityEngine.Application.LoadLevel(1);
            }
        }
        if (button == "SpeedUp")
        {
            pv.SpeedUp();
        }
        if (button == "SpeedDown")
        {
            pv.SpeedDown();
        }
        // Each Select branch calls the vehicle's matching Combat method. It lights exactly one
        // glow and one reload marker in the current set and turns the other four of each off.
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
        {
            pv.FireWeapon();
        }
        // Diagonals set both axes to plus or minus 1 and light two pad glows.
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
        // Straight directions write only their own axis, and the other axis keeps its last value.
        // After DpadUpLeft, a DpadLeft tap leaves axisV at 1 until Reset eases it back.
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
}
