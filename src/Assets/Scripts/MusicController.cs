/*
 * Plays menu music or cycles through in-game tracks on one audio source that survives scene loads.
 * It ignores listener volume, so the sound setting does not mute it; only the music setting
 * silences it.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {
	
    [SerializeField]
    private AudioClip MenuMusic;

    [SerializeField]
    private AudioClip[] IngameMusic;
    private int indiceIngameMusic;

	// Use this for initialization
	void Start () {

        DontDestroyOnLoad(gameObject);
        audio.ignoreListenerVolume = true;

        indiceIngameMusic = 0;

        setMenuMusic();

        // Mutes only this source's own volume, separate from the global listener volume.
        if (!Configuration.Instance.getMusic())
        {
            audio.volume = 0;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setInGameMusic()
    {
        audio.clip = IngameMusic[indiceIngameMusic];
        audio.Play();

        // Moves to the next track, wrapping to 0; with 4 tracks each new session plays 0, 1, 2, 3,
        // 0 and so on.
        indiceIngameMusic++;

        if (indiceIngameMusic == IngameMusic.Length)
            indiceIngameMusic = 0;
    }

    public void setMenuMusic()
    {
        audio.clip = MenuMusic;
        audio.Play();
    }
}
