using UnityEngine;

/// <summary>
/// Basic timer that counts down from a certain 
/// amount of seconds
/// </summary>
public class GameTimer : MonoBehaviour {
    
    public float timeToWait = 15;
    public float rotationSpeed = 5;
    public bool count = true;

    private Transform bg;
    private TextMesh text;
    
    private float elapsed = 0;

	void Start () {
        bg = transform.FindChild("BG");
        text = transform.FindChild("Text").GetComponent<TextMesh>();
	}

    public float getTimeElapsed() {
        return elapsed;
    }

    /// <summary>
    /// Count the time and reduce the text
    /// </summary>
	void FixedUpdate () {
        if (count) {
        // Clearing count pauses the countdown while the text and spinner keep updating.
        elapsed += Time.deltaTime;
        }

        // Rounds up, so with 15 s to wait and 0.8 s elapsed it shows 15, and 1 until time is up.
        text.text = Mathf.CeilToInt(timeToWait - elapsed).ToString();
            

        // Disabling after GameOver makes sure it is called only once.
        if  (elapsed > timeToWait) {
            LevelTransition lt = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelTransition>();
            lt.GameOver();
            enabled = false;
        }

        bg.Rotate(new Vector3(0,0,rotationSpeed*Time.deltaTime));
	}
}
