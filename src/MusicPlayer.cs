using UnityEngine;

public sealed class MusicPlayer : MonoBehaviour {
	
	/// <summary>
	/// Each new Awake overwrites this, so the most recent player becomes Instance.
	/// </summary>
	static MusicPlayer instance = null;
	public static MusicPlayer Instance
	{
		get{ return instance; }
	}
	
	public bool isPlaying = false;
	
	// Use this for initialization
	void Awake()
	{
		// store a reference to the script
		instance = this;
		
		// preserve the game object for new levels
		DontDestroyOnLoad(this.gameObject);
	}
}
