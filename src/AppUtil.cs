/*
 * Attached to a scene object, it ties the app's lifetime to the data and ad helpers. Awake starts
 * ad setup, Start keeps the screen awake, Update treats Escape or Home on Android as a quit
 * request, and quitting saves data and sends stats.
 */
using UnityEngine;

public class AppUtil : MonoBehaviour {

	// Use this for initialization
	private void Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
    private void Update()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            
            if ( Input.GetKeyDown(KeyCode.Escape) 
                || Input.GetKeyDown(KeyCode.Home) )
            {
                // Called directly so the save runs before Application.Quit ends the app.
                OnApplicationQuit();
                Application.Quit();
            }
        }
    }

    void Awake()
    {
        AdHelper.InitAd();
    }

	
    void OnApplicationQuit()
    {
        Debug.Log("-------------Game Quit----------");
        
        SaveData();
    }

    /// <summary>
    /// Saves level data first, then global player data. On devices it then sends usage stats and
    /// per-ad counters.
    /// </summary>
    void SaveData()
    {

        if (DataManager.LevelDataManager_.LevelManager != null)
        {
            DataManager.LevelDataManager_.LevelManager.SaveData();
        }
        

        DataManager.SaveData();

        // Editor runs save locally but send nothing over the network.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }

        StatHttp.SendStat();
        AdHelper.SendNumberStat();
    }

  
}
