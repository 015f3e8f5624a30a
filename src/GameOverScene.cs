/*
 * After waitTime seconds, sends NextLevel to this object's components, so its LevelTransition
 * moves on.
 */
using UnityEngine;
using System.Collections;

public class GameOverScene : MonoBehaviour {
    public float waitTime = 2.0f;

	// Use this for initialization
	void Start () {
        StartCoroutine(WaitAndFadeToTitle());
	}
	
    IEnumerator WaitAndFadeToTitle()
    {
        yield return new WaitForSeconds(waitTime);
        SendMessage("NextLevel");
    }	
}
