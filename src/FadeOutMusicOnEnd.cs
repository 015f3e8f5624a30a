using UnityEngine;

/// <summary>
/// Fades out music once the keys/word/sentence completes
/// </summary>
public class FadeOutMusicOnEnd : MonoBehaviour {

	void Start () {
        WordKeys wordkeys = GetComponent<WordKeys>();
        wordkeys.SentenceCompleted += delegate() {
            print ("test");
            // The coroutine is owned by this component and stops if this object is deactivated.
            StartCoroutine(GameObject.FindObjectOfType<MusicManager>().FadeOut());
        };
	}
	
	void Update () {
	
	}
}
