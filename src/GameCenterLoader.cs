/*
 * Signs the player into Google Play Games at startup, then loads saved data through CloudOnce and
 * sets DataManagementScript.dataLoaded once loading has been handled. A successful login
 * initializes CloudOnce, and its completion handler starts a cloud load; a failed login loads
 * storage directly. Each handler removes itself from its event, so it runs once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCenterLoader : MonoBehaviour
{
    public Text GCdebugLog;

    // Use this for initialization
	void Awake () {
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.Activate();
        // The callback runs when authentication finishes and chooses between the cloud path and
        // the local path.
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                Debug.Log("Login Success... attempting CloudOnce Init");
                CloudOnce.Cloud.OnInitializeComplete += CloudOnceInitializeComplete;
                CloudOnce.Cloud.Initialize(true, true, true);
            }
            else
            {
                Debug.Log("Login Fail");
                CloudOnce.Cloud.Storage.Load();
                // After a failed login the flag is set right after Load is called, without waiting
                // for a load event.
                DataManagementScript.dataLoaded = true;
            }
        });
    }

    public void CloudOnceInitializeComplete()
    {
        CloudOnce.Cloud.OnInitializeComplete -= CloudOnceInitializeComplete;
        Debug.Log("CloudOnce Initialize Complete.  Loading Data.");
        CloudOnce.Cloud.OnCloudLoadComplete += CloudOnceLoadComplete;
        CloudOnce.Cloud.Storage.Load();
    }

    public void CloudOnceLoadComplete(bool result)
    {
        CloudOnce.Cloud.OnCloudLoadComplete -= CloudOnceLoadComplete;

        // Both outcomes set the flag, so the loading screen is released even when the cloud load
        // fails.
        if (result)
        {
            Debug.Log("Cloud Load Complete turning off loadscreen.");
            DataManagementScript.dataLoaded = true;
        }
        else
        {
            Debug.Log("Failed to Load Cloud Data turning off loadscreen.");
            DataManagementScript.dataLoaded = true;
        }
    }
}
