/*
 * Configures one level from inspector values. Start builds the message and key objects under
 * wordkeys, loads the background through lwfLoader, then copies the colors and timings into
 * levelTransition.
 */
using UnityEngine;

public class GameTemplate : MonoBehaviour {

    public LWFSampleObject lwfLoader;
    public LevelTransition levelTransition;
    public WordKeys wordkeys;
    public Transform keyPrefab;

    public bool fadeFirstLetter = false;
    public string message = "This is a test";
    public string keys = "TEST";
    public string background = "Scene19.swf/Scene19";
    public string audioClip = string.Empty;
    public Color fadeOutColor = new Color(1,1,1);
    public Color fadeInColor = new Color(0,0,0);
    
    public float timeBeforeShowingMessage = 4;
    public float timeToWaitBeforeFadeOut = 6;
    
	void Start () {
        CreateMessage();

        lwfLoader.LoadLWF(background);

        levelTransition.fadeInColor = fadeInColor;
        levelTransition.fadeOutColor = fadeOutColor;
        levelTransition.timeToWaitBeforeFadeOut = timeToWaitBeforeFadeOut;
        levelTransition.timeBeforeShowingMessage = timeBeforeShowingMessage;
	}

	void Update () {
	
	}

    private void CreateMessage() {
        wordkeys.fadeFirstLetter = fadeFirstLetter;
        wordkeys.GetComponent<TextMesh>().text = message;

        // An empty audioClip leaves the wordkeys audio clip as it is.
        if (audioClip != string.Empty) {
            Debug.Log ("audioClip");
            WWW request = new WWW(audioClip);
            wordkeys.audio.clip = request.audioClip;
        }

        // Makes one key child per character, named from 1: keys "TEST" makes children "1" to "4"
        // showing T, E, S and T at local x 0, 0.1, 0.2 and 0.3.
        for (int i=0; i<keys.Length; i++) {
            Debug.Log ("instantiating " + (i+1));
            Transform t = Instantiate(keyPrefab) as Transform;
            t.name = (i+1).ToString();
            t.parent = wordkeys.transform;
            t.FindChild("Text").GetComponent<TextMesh>().text = keys[i].ToString();
            t.localPosition = new Vector3(i * 0.1f,0);
        }
    }
}
