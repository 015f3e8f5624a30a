/*
 * Waits for the word input to report a finished sentence, then plays the LWF animation. With the
 * default timings, a thunder clip plays 6.7 seconds later, and at 7.7 seconds the main camera's
 * level transition starts with no extra delay.
 */
using UnityEngine;

public class KnightScene : MonoBehaviour {
    public float timeToWait = 7.7f;
    public float timeToThunder = 6.7f;
    public AudioClip thunder;
    float startTime = 0;
    bool playedThunder = false;
    bool wkFound = false;

	// Use this for initialization
	void Start () 
    {
        startTime = 0;
	}

    void HandleSentenceCompleted()
    {
        startTime = Time.time;

        LWFSampleObject anim = FindObjectOfType<LWFSampleObject>();
        anim.lwf.rootMovie.Play();
    }
	
	// Update is called once per frame
	void Update () 
    {
        // WordKeys is searched for every frame until found, because FindObjectOfType skips
        // inactive objects and the input may be hidden at first.
        if (!wkFound)
        {
            WordKeys wordKeys = FindObjectOfType<WordKeys>();
            if (wordKeys != null)
            {
                wordKeys.SentenceCompleted += HandleSentenceCompleted;
                wkFound = true;
            }
        }

        // A startTime of 0 means no sentence has been completed yet.
        if (startTime == 0)
        {
            return;
        }

        if (!playedThunder && Time.time - startTime > timeToThunder)
        {
            audio.PlayOneShot(thunder);
            playedThunder = true;
        }

        if (Time.time - startTime > timeToWait)
        {
            // we're done waiting
            LevelTransition levelTrans = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelTransition>();
            levelTrans.StopAllCoroutines();
            levelTrans.timeToWaitBeforeFadeOut = 0f;
            levelTrans.NextLevel();

            // Disabling the component stops Update, so NextLevel is called only once.
            enabled = false;
        }
	}
}
