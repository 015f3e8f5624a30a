/*
 * Recognises a letter drawn on a touch pad by comparing the drawn points with a template point
 * cloud for each letter, loaded from JSON at Awake. Touch events from the TouchPad delegate build
 * the drawing stroke by stroke and move a trail, and each touch-up matches the drawing against the
 * current letter's cloud. A match clears the drawing and sets a flag that TypedKey reports until
 * LetterMatched moves to the next letter. A missed drawing is kept so more strokes can be added,
 * and it is cleared if no new stroke starts within autoCheckGestureCountdown seconds.
 */
using System.Collections.Generic;
using Dollar.P;
using SimpleJSON;
using UnityEngine;

public class PointCloudLetterInput : MonoBehaviour, ILetterInput
{
    private Dictionary<char, PointCloud> _letterLibrary = new Dictionary<char, PointCloud>();
    private char _currentLetter;
    private PointCloud _currentPointCloud;

    private List<PointCloudPoint> _currentDrawing = new List<PointCloudPoint>();
    private int _currentStroke;
    private bool gestureMatched;
    private float _countdownTimeLeft;

    public TouchPad touchPad;
    public Transform drawTransform;
    public TextAsset pointCloudData;
    public Vector3 particlesOffset;
    public float autoCheckGestureCountdown;
    public TimedTrailRenderer trail;
    public Color trailColor;


    public char CurrentLetter { get { return _currentLetter; } }
    public bool IsCanvasDirty { get { return _currentDrawing.Count > 0; } }


    /// <summary>
    /// The JSON maps each letter to an array of strokes, each stroke an array of [x, y] pairs.
    /// Stroke ids start at 1, matching the ids TouchDown gives, and only the key's first character
    /// becomes the dictionary key.
    /// </summary>
    private void LoadLetterLibrary()
    {
        JSONNode fileData = JSON.Parse(pointCloudData.text);

        foreach (KeyValuePair<string, JSONNode> pair in fileData.AsObject)
        {
            JSONArray arrayValue = (JSONArray) pair.Value;

            string letter = pair.Key;
            int arrayCount = arrayValue.Count;
            List<PointCloudPoint> points = new List<PointCloudPoint>();

            for(int i = 0; i < arrayCount; i++)
            {
                foreach (JSONNode point in arrayValue[i].Childs)
                {
                    points.Add(new PointCloudPoint(point[0].AsInt, point[1].AsInt, i + 1));
                }
            }

            PointCloud cloud = new PointCloud(letter, points);
            _letterLibrary[letter[0]] = cloud;
        }
    }

    private void SetCurrentPointCloud(char letter)
    {
        _currentStroke = 0;
        _currentDrawing.Clear();
        _currentLetter = letter;
        // The lookup is upper-cased, so a lower-case letter uses its capital's template; a letter
        // with no template throws KeyNotFoundException.
        _currentPointCloud = _letterLibrary[char.ToUpper(letter)];
    }

    public void StartedShowingLetters(char letter)
    {
        SetCurrentPointCloud(letter);
        _currentDrawing.Clear();
        trail.Clear();
    }


    public void LetterMatched(char prevLetter, char nextLetter)
    {
        SetCurrentPointCloud(nextLetter);
        gestureMatched = false;
    }

    public void SentenceMatched()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The key is ignored: the answer is whether the last gesture matched, and it stays true until
    /// LetterMatched clears it.
    /// </summary>
    public bool TypedKey(char keyToType)
    {
        return gestureMatched;
    }

    public void TouchPadDelegate(TouchPad.TOUCH_EVENT touchEvent, Vector3 touchPosition)
    {
        switch (touchEvent)
        {
            case TouchPad.TOUCH_EVENT.TouchDown:
                
                // Each touch-down starts a new stroke id, so strokes drawn before the countdown
                // runs out join one multi-stroke drawing; zeroing the countdown cancels the
                // pending clear.
                _currentStroke++;
                _currentDrawing.Add(new PointCloudPoint(touchPosition.x, touchPosition.y, _currentStroke));

                drawTransform.position = touchPosition + particlesOffset;
                trail.emit = true;
                trail.lifeTime = 10;
                _countdownTimeLeft = 0;

                break;

            case TouchPad.TOUCH_EVENT.TouchMove:
                
                _currentDrawing.Add(new PointCloudPoint(touchPosition.x, touchPosition.y, _currentStroke));
                drawTransform.position = touchPosition + particlesOffset;
                
                break;

            case TouchPad.TOUCH_EVENT.TouchUp:
                trail.emit = false;
                // The countdown is set before the check, so a miss leaves the drawing waiting for
                // more strokes; a match calls Reset, which zeroes it again.
                _countdownTimeLeft = autoCheckGestureCountdown;
                CheckPointCloud();
                break;
        }
    }
    
    public void Reset()
    {
        _currentStroke = 0;
        _currentDrawing.Clear();
        trail.Clear();
        _countdownTimeLeft = 0;
    }

    private bool CheckPointCloud()
    {
        PointCloud currentGesture = new PointCloud("inputGesture", _currentDrawing);

        double result = _currentPointCloud.greedyMatch(currentGesture);
        // correctPct is only logged: a result of 1 gives (1 - 2) / -2 = 0.5, and any result of 2
        // or more gives 0. The match test uses the raw result instead, treating smaller as closer
        // with 2.5 as the limit.
        double correctPct = System.Math.Max((result - 2) / (-2), 0);
        
        Debug.Log("raw: " + result + ", result" + correctPct);
        if(result < 2.5)
        {
            Reset();
            gestureMatched = true;
            return true;
        }
        else
        {
            return false;
        }
    }

    void Awake () {
        touchPad.SetTouchPadDelegate(TouchPadDelegate);
        _countdownTimeLeft = 0;

        GameTimer gameTimer = GameObject.FindObjectOfType<GameTimer>();
        if (gameTimer != null)
        {
            gameTimer.gameObject.SetActive(false);
        }

        // Only the trail's first colour is set here.
        trail.colors[0] = trailColor;
        LoadLetterLibrary();
    }

    void Update()
    {
        // The countdown runs only while a missed drawing is waiting; when it reaches zero the
        // drawing and trail are cleared.
        if(_countdownTimeLeft > 0)
        {
            _countdownTimeLeft -= Time.deltaTime;

            if (_countdownTimeLeft <= 0)
            {
                _countdownTimeLeft = 0;
                Reset();
            }
        }
    }
}
