/*
 * Runs the menu scene. A device-check flag shows or hides a badge object, and Escape quits. The
 * two buttons store VRMode in a static field before loading Game, where GameScript applies it in
 * Start.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {

    public GameObject evritraPowered;
    public static bool VRMode;
	// Use this for initialization
	void Start () {
	    if(DeviceChecker.isEvritra){
            evritraPowered.SetActive(true);
        }else{
             evritraPowered.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
	}



    public void OnClick_VR()
    {
        VRMode=true;
        Application.LoadLevel("Game");
    }

    public void OnClick_NonVR()
    {
        VRMode=false;
        Application.LoadLevel("Game"); 
    }
}
