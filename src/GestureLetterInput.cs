/*
 * Turns touch strokes into letter input: it forwards touch events to a gesture engine, draws each
 * stroke as a screen line, and reports a letter as typed once the drawn strokes match one of that
 * letter's gestures. StartedShowingLetters or LetterMatched loads the gestures for the current
 * letter, TouchPadDelegate feeds strokes and checks them on touch up, and a match sets
 * _gestureMatched, which TypedKey returns until LetterMatched clears it. Update clears the canvas
 * once autoCheckGestureCountdown seconds pass after a touch up with no new touch down. Awake must
 * run first, since it creates the engine and the pool of lines every other method uses.
 */
using System.Collections.Generic;
using JalmeTro;
using UnityEngine;
using Vectrosity;
using Dollar;

public class GestureLetterInput : MonoBehaviour, ILetterInput
{
    private char _currentLetter;
    private GREngine _grEngine;
    private float _countdownTimeLeft;
    private bool _allowWrite;
    private bool _gestureMatched;
    private struct LineDrawing
    {
        public VectorLine line;
        public Vector2[] linePoints;
    }
    private List<LineDrawing> _lines;
    private int _lineIndex;
    private Vector2 _previousPosition;
    private int _sqrMinPixelMove;
    private bool _canDraw;
	private List<GREGesture> _currentGestures = new List<GREGesture> ();

    public char CurrentLetter
    {
        get { return _currentLetter; }
    }
    public bool IsCanvasDirty
    {
        get { return _grEngine.currentStrokes.Count>0 || _grEngine.StrokeBegan; }
    }
    public GREngine GrEngine
    {
        get { return _grEngine; }
    }
	public List<GREGesture> CurrentGestures {
		get { return _currentGestures; }
	}
    
    public TouchPad touchPad;
    public TextAsset gestureData;
    public float autoCheckGestureCountdown;
    public Color trailColor;
    public Material capMaterial;
    public Texture2D capTex;
    public int maxStrokes = 5;
    public int maxPoints = 1000;
    public int lineWidth = 10;
    public int minPixelMove = 5;

    public void StartedShowingLetters(char letter)
    {
        AddCurrentGestures(letter);
        _allowWrite = true;
        _grEngine.ResetEngine();
        CleanLines();
    }

    public void LetterMatched(char prevLetter, char nextLetter)
    {
        AddCurrentGestures(nextLetter);
        _gestureMatched = false;
    }

    public void SentenceMatched()
    {
        gameObject.SetActive(false);
    }

    public bool TypedKey(char keyToType)
    {
        return _gestureMatched;
    }

	/// <summary>
	/// Looks up gestures by name: for 'a' it tries "A", then "A2", "A3" and so on, and stops at the
	/// first name the engine does not return, so "A3" is never tried when "A2" is missing.
	/// </summary>
	private void AddCurrentGestures(char letter)
	{
		string fileName = letter.ToString().ToUpper();
		_currentGestures.Clear ();

		GREGesture gesture = null;
		do {
			// The suffix is the list count plus one, so the second lookup uses "2", not "1".
			string suffix = _currentGestures.Count == 0? string.Empty : (_currentGestures.Count+1).ToString();
			string name = fileName + suffix;
			gesture = _grEngine.GetGesture(name);
			if(gesture != null)
			{
				_currentGestures.Add(gesture);
			}
		} while(gesture != null);

		_currentLetter = letter;
	}

    public void TouchPadDelegate(TouchPad.TOUCH_EVENT touchEvent, Vector3 touchPosition)
    {
        if (!_allowWrite)
        {
            return;
        }
        if (touchEvent == TouchPad.TOUCH_EVENT.TouchDown)
        {
            _grEngine.BeginStroke(touchPosition.x, touchPosition.y);
            // Setting the countdown to zero here stops a pending auto-reset from wiping a gesture
            // while it is still being drawn.
            _countdownTimeLeft = 0;
            // The engine gets the touch pad position, while the drawn line follows the mouse
            // position in screen pixels.
            BeginLine(Input.mousePosition);
        }
        else
        if (touchEvent == TouchPad.TOUCH_EVENT.TouchMove)
        {
            if (_grEngine.StrokeBegan)
            {
                _grEngine.MoveStroke(touchPosition.x, touchPosition.y);
                AddLinePoint(Input.mousePosition);
            }
        }
        else
        if (touchEvent == TouchPad.TOUCH_EVENT.TouchUp)
        {
            if (_grEngine.StrokeBegan)
            {
                _grEngine.EndStroke();
                _countdownTimeLeft = autoCheckGestureCountdown;
                
				// Matching stops at the first gesture that succeeds, because CheckGesture resets
				// the engine and its strokes on success.
				foreach(GREGesture gesture in _currentGestures)
				{
					if(CheckGesture(gesture))
					{
						break;
					}
				}
            }
        }
    }

    /// <summary>
    /// Clears the engine's strokes and the drawn lines together, so the screen and the recognizer
    /// agree on an empty canvas.
    /// </summary>
    public void Reset()
    {
        _grEngine.EndStroke();
        _grEngine.ResetEngine();
        CleanLines();
        _countdownTimeLeft = 0;
    }

    private bool CheckGesture(GREGesture gesture)
    {
        var result = gesture.Match(_grEngine.currentStrokes);
        if (result)
        {
            Reset();
            _gestureMatched = true;
            return true;
        }
        return false;
    }

    private void Awake()
    {
        _grEngine = new GREngine();
        // Downloaded gesture data takes precedence over the bundled asset; with neither, no
        // library is loaded.
        if (!string.IsNullOrEmpty(GameSingleton.Instance.gesturesDownloaded))
        {
            _grEngine.LoadLibraryFromString(GameSingleton.Instance.gesturesDownloaded);
        }
        else
        if (gestureData != null)
        {
            _grEngine.LoadLibraryFromString(gestureData.text);
        }
        touchPad.SetTouchPadDelegate(TouchPadDelegate);
        _countdownTimeLeft = 0;
        var timer = GameObject.FindObjectOfType<GameTimer>();
        if (timer!=null)
        {
            timer.gameObject.SetActive(false);
        }
        InitializeLines();
    }

    private void InitializeLines()
    {
        VectorLine.SetEndCap("cap", EndCap.Both, capMaterial, capTex);
        // Squared once here so AddLinePoint can compare against sqrMagnitude without a square
        // root, e.g. minPixelMove 5 gives 25.
        _sqrMinPixelMove = minPixelMove*minPixelMove;

        // Create a few lines to handle a few gestures without having to create more.
        _lines = new List<LineDrawing>();
        // Builds a fixed pool of maxStrokes lines, each with a buffer of maxPoints points, reused
        // for every gesture.
        for (int i = 0; i < maxStrokes; i++)
        {
            LineDrawing line;
            line.linePoints = new Vector2[maxPoints];
            line.line = new VectorLine("DrawnLine", line.linePoints, capMaterial, lineWidth, LineType.Continuous, Joins.Weld);
            line.line.endCap = "cap";
            line.line.SetColor(trailColor);
            _lines.Add(line);
        }
    }

    private void OnDestroy()
    {
        VectorLine.RemoveEndCap("cap");
    }

    private void Update()
    {
        if (_countdownTimeLeft>0)
        {
            _countdownTimeLeft -= Time.deltaTime;
            if (_countdownTimeLeft <= 0)
            {
                _countdownTimeLeft = 0;
                Reset();
            }
        }
    }

    private void BeginLine(Vector2 pos)
    {
        int id = Mathf.Min(_grEngine.currentStrokes.Count, maxStrokes-1);

        var line = _lines[id];
        line.line.minDrawIndex = 0;
        line.line.Draw();

        _previousPosition = pos;
        line.linePoints[0] = pos;
        _lineIndex = 0;
        _canDraw = true;
    }

    private void AddLinePoint(Vector2 pos)
    {
        Vector2 difference = pos - _previousPosition;
        // Moves of minPixelMove pixels or less are dropped, and nothing is added once the line's
        // buffer is full.
        if (difference.sqrMagnitude > _sqrMinPixelMove && _canDraw)
        {
            int id = Mathf.Min(_grEngine.currentStrokes.Count, maxStrokes-1);
            var line = _lines[id];
            _previousPosition = pos;
            line.linePoints[++_lineIndex] = pos;
            // Only the newest segment, from the previous point to this one, is redrawn.
            line.line.minDrawIndex = _lineIndex - 1;
            line.line.maxDrawIndex = _lineIndex;
            line.line.drawEnd = _lineIndex;
            // Stops at maxPoints - 1 so the next ++_lineIndex cannot run past the end of the
            // buffer.
            if (_lineIndex >= maxPoints - 1)
            {
                _canDraw = false;
            }
            line.line.Draw();
        }
    }

    /// <summary>
    /// Empties every line in the pool, including any not used by the current gesture.
    /// </summary>
    public void CleanLines()
    {
        foreach (var line in _lines)
        {
            line.line.ZeroPoints();
            line.line.minDrawIndex = 0;
            line.line.Draw();
        }
    }
}
