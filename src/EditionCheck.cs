/*
 * Shows the AlienInvasion object when the tagged LevelSetupManager enables that edition. It tells
 * the object tagged Btn_AlienInvasion whether the option is on or off, reading both flags after a
 * 0.1 s wait.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EditionCheck : MonoBehaviour
{
    public GameObject AlienInvasion;
    public LevelSetupManager LSM;
    public EditionCheck()
    {
    }

    public virtual IEnumerator Start()
    {
        LSM = (LevelSetupManager)GameObject.FindWithTag("LSM").GetComponent("LevelSetupManager");
        yield return new WaitForSeconds(0.1F);
        if (LSM.AlienInvasion == true)
        {
            AlienInvasion.gameObject.active = true;
            if (LSM.AlienInvasionOption == true)
                GameObject.FindWithTag("Btn_AlienInvasion").BroadcastMessage("AlienInvasionOn");
            if (!LSM.AlienInvasionOption)
                GameObject.FindWithTag("Btn_AlienInvasion").BroadcastMessage("AlienInvasionOff");
        }

    }

    /// <summary>
    /// Activates the object and reruns Start so the button state is sent again.
    /// </summary>
    public virtual void AlienInvasionOn()
    {
        AlienInvasion.active = true;
        StartCoroutine(Start());
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
