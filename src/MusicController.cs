/*
 * Plays menu or in-game music on this object's AudioSource, which ignores the listener volume and
 * is muted at Start when music is turned off in Configuration.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

    [SerializeField] AudioClip MenuMusic;
    [SerializeField] AudioClip[] IngameMusic;

    int indiceIngameMusic;



    void Start () {
        GetComponent<AudioSource>().ignoreListenerVolume = true;

        indiceIngameMusic = 0;

        if(!Configuration.Instance.getMusic())
        {
            GetComponent<AudioSource>().volume = 0f;
        }

    }
	
	void Update () {

	}

    public void setInGameMusic()
    {
        // With int arguments Random.Range excludes the upper bound, so any clip in IngameMusic can
        // be picked; an empty array makes the index access throw.
        int iLast = Random.Range(0, IngameMusic.Length); 
        GetComponent<AudioSource>().clip = IngameMusic[iLast];

        GetComponent<AudioSource>().Play();
    }

    public void setMenuMusic()
    {
        GetComponent<AudioSource>().clip = MenuMusic;

        GetComponent<AudioSource>().Play();
    }
}
