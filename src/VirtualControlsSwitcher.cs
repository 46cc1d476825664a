/*
 * Each frame, shows the portrait or landscape virtual control group, judging by device orientation
 * or screen shape.
 */
using UnityEngine;

[System.Serializable]
public class VirtualControlsSwitcher : MonoBehaviour
{
public GameObject VCP;
public GameObject VCL;

//On Start
public void Start () {

}

//On Update
public void Update () {

       if(Input.deviceOrientation == DeviceOrientation.Portrait ||Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown || Screen.width <= Screen.height){
       
       		print("portrait mode");
   
       		VCL.active = false;
       		VCP.active = true;
       }
       
       // Both checks run every frame. When both match, for example a device reporting Portrait
       // with a 1024x768 screen, this later block wins and the landscape controls stay shown.
       if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft ||Screen.width > Screen.height || Input.deviceOrientation == DeviceOrientation.LandscapeRight){
       
       		print("landscape mode");
       	
      		VCP.active = false;
       		VCL.active = true;

       }
}
}
