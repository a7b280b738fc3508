using UnityEngine;

/// <summary>
/// Runs a one-frame-per-step startup sequence; after step 2 the counter keeps rising and no case
/// matches, so the sequence never repeats.
/// </summary>
public class AssetLoader : MonoBehaviour
{

    int state = 0; //For the initial game load

    // Use this for initialization
    void Start ()
    {
        state = 0;
	}

    void OnDestroy()
    {
    }

	// Update is called once per frame
	void Update ()
    {
        // Step 1 is an empty frame between creating the music prefab and broadcasting loadgame.
        switch (state)
        {
            case 0: //Setting everything up - Music, Prefabs
                loadPrefab("MusicSource", true);
                break;
            case 1:
                //Let Music Source Initialise
                break;
            case 2:
                GameMessenger.Broadcast(GameMessageType.loadgame);
                break;
        }
        state++;
	}

    private void loadMusic(string pName)
    {
        Resources.Load(pName);
    }

    private GameObject loadPrefab(string pName, bool pPersist)
    {
        GameObject lNewPrefab = (GameObject)GameObject.Instantiate (Resources.Load(pName));
        if (pPersist)
        {
            lNewPrefab.name = pName;
            // A persisted prefab is parented under the Main object, so a Main must exist in the
            // scene when this runs.
            lNewPrefab.transform.parent = GameObject.FindObjectOfType<Main>().transform;
        } else {
            GameObject.Destroy (lNewPrefab);
        }
        return lNewPrefab;
    }
}
