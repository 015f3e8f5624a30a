using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Alternative to the editor combo box thing so you can annotate
/// each letter as separate gestures.
/// Contains the gesture training as well as the download and saving.
/// </summary>
public class GestureTool : MonoBehaviour {

    /// <summary>
    /// Downloading until the library loads, then LetterMenu; Training while a letter is drawn;
    /// Saving during upload.
    /// </summary>
    private enum State {
        Downloading,
        LetterMenu,
        Training,
        Saving
    };

    private State _state;
    private GestureLetterInput _input;

    private char _currentLetter;
    private TextMesh _titleText;
    private TextMesh _debugText;
    private GREngine _grEngine;

    /// <summary>
    /// True only after a gesture or variation is added, and false again once a save starts,
    /// until it fails.
    /// </summary>
    private bool _canSave = false;

	void Start () {
        _input = GameObject.FindObjectOfType<GestureLetterInput>();
        _titleText = GameObject.Find("TitleText").GetComponent<TextMesh>();
        _debugText = GameObject.Find("DebugMessage").GetComponent<TextMesh>();
        _input.gameObject.SetActive(false);
        _debugText.text = string.Empty;
        _grEngine = _input.GrEngine;
        _canSave = false;
        // The letter menu appears only after the download succeeds.
        StartCoroutine(LoadLibrary ());
	}
	
    /// <summary>
    /// If the player is typing the training letter, allow it without saving the gesture
    /// </summary>
	void Update () {
        // A shown message blocks this check, so a typed match is reported once until the player
        // draws again.
        if (_debugText.text == string.Empty) {
            if (_input.TypedKey(_currentLetter)) {
                DebugText("Gesture already in dictionary",true);
                _input.LetterMatched(_currentLetter,_currentLetter);
            }
        }

        // Drawing again clears the message, which re-arms the typed-key check above.
        if (_input.IsCanvasDirty && _debugText.text != string.Empty) {
            _debugText.text = string.Empty;
        }
	}

    /// <summary>
    /// Letter buttons and training buttons
    /// </summary>
    void OnGUI() {
        // The save button is drawn on top of whatever state is active.
        if (_canSave) {
            if (GUI.Button(new Rect(Screen.width/2,40,100,40),
                           "SAVE")) {
                StartCoroutine(SaveLibrary ());
            }
        }
            switch (_state) {
            case State.Downloading:
                break;
            case State.LetterMenu:
                for(char c = 'A'; c<='Z';c++) {
                    // Eight buttons per row at 100 px pitch; e.g. 'J' is index 9, row 1, column 1,
                    // at (110, 240).
                    int index = c - 'A';
                    if (GUI.Button(new Rect(10 + (index%8)*100,140 + (index/8)*100,90,90),c.ToString())) {
                        OnEnterTraining(c);
                        // The state has changed, so the remaining letter buttons are not drawn
                        // this pass.
                        break;
                    }
                }
                break;
            case State.Training:
                if (GUI.Button(new Rect(10,50,100,40),
                               "Back")) {
                    OnBack();
                }
                
                if (_input.IsCanvasDirty) {
                    if (GUI.Button(new Rect(Screen.width*0.9f,50,100,60),
                                   "Add gesture")) {
                        AddGesture();
                    }
                }
                break;
            case State.Saving:
            _debugText.text = "Saving library...";
                break;
            }
    }

    private void OnEnterTraining(char letter) {
        _state = State.Training;
        _input.gameObject.SetActive(true);
        _input.StartedShowingLetters(letter);
        _currentLetter = letter;
        _titleText.text = "Write the letter "+letter;
    }

    private void OnBack() {
        _state = State.LetterMenu;
        _input.CleanLines();
        _input.gameObject.SetActive(false);
        _titleText.text = "Gesture Tool";
        _debugText.text = string.Empty;
    }
    
    private void AddGesture() {
        GREGesture gesture = null;
        string message = string.Empty;
        
        // A drawing with the same stroke count as an existing gesture becomes a variation of it;
        // otherwise it starts a new gesture.
        foreach(GREGesture g in _input.CurrentGestures) {
            if (g.Strokes.Count == _grEngine.currentStrokes.Count) {
                gesture = g;
                break;
            }
        }
        
        if (gesture == null) {
            // Named as GestureLetterInput looks them up: the letter alone for the first, then the
            // letter plus running count, e.g. "A3" when two gestures already exist.
            string gestureName = _currentLetter.ToString()+(_input.CurrentGestures.Count == 0 ? string.Empty : (_input.CurrentGestures.Count+1).ToString());
            
            // The name and current strokes are joined with ':' into the single string AddGesture
            // takes.
            gesture = _grEngine.AddGesture(gestureName + ":" + _grEngine.GetCurrentStrokesString());
            DebugText("Added gesture",true);
            _canSave = true;
            // Clearing the canvas lets the next sample be drawn straight away.
            _input.Reset();
            _input.LetterMatched(_currentLetter,_currentLetter);
        } else {
            bool success = gesture.AddVariation(_grEngine.currentStrokes, ref message);
            if (!success) {
                // On failure the drawing stays on the canvas and _canSave is unchanged.
                DebugText("Error:" + message,true);
                return;
            }
            DebugText("Added gesture variation",true);
            _canSave = true;
            _input.Reset();
            _input.LetterMatched(_currentLetter,_currentLetter);
        }
    }

    private void DebugText(string text, bool debugLog = true) {
        _debugText.text = text;
    }
    
    /// <summary>
    /// Download the library from the web with PHP
    /// </summary>
    private IEnumerator LoadLibrary() {
        DebugText("Downloading library...",true);
        _state = State.Downloading;
        WWW www = new WWW ("http://studio.example/iamabraveknight/gesturetool.php");
        yield return www;
        
        // On error the state stays Downloading, so no letter menu is shown.
        if (!string.IsNullOrEmpty(www.error)) {            
            DebugText(www.error);
        } else {            
            _grEngine.LoadLibraryFromString(www.text);

            _state = State.LetterMenu;
            DebugText("Download successful!",true);
        }
    }
    
    private IEnumerator SaveLibrary() {
        // Cleared first so the button disappears and a second save cannot start during upload.
        _canSave = false;
        DebugText("Saving library...",true);
        _state = State.Saving;

        string libraryString = _grEngine.SaveLibraryToString();

        var form = new WWWForm();
        // The whole library goes in one "library" field to the same script the download reads
        // from.
        form.AddField( "library", libraryString );
        WWW www = new WWW ("http://studio.example/iamabraveknight/gesturetool.php",form);
        yield return www;
        
        if (!string.IsNullOrEmpty(www.error)) {
            // Back to the menu with the save button, so the upload can be tried again.
            _state = State.LetterMenu;
            _canSave = true;
            DebugText(www.error);
        } else {
            _state = State.LetterMenu;
            DebugText("Save successful!",true);
        }
    }
}
