/*
 * Records mouse strokes as points tagged with a stroke number, then names the drawing with the
 * demo point cloud library. Each release closes a stroke; once two or more strokes exist, the
 * gesture is recognized every frame until a positive score shows a caption and clears the points.
 * A timer started on the first press clears the canvas after timeToClear seconds.
 */
using Dollar.P;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TestPointCloud : MonoBehaviour
{
	private enum State
	{
		GESTURE_PROCESSED,
		STROKE_IN_PROGRESS,
		STROKE_COMPLETE,
	}

	private State state;
    private PointCloudLibrary _library = PointCloudLibrary.getDemoLibrary();
    private List<PointCloudPoint> _currentGesture = new List<PointCloudPoint>();
    private int _currentStrokeId;
    private string caption = String.Empty;

    private bool pressingMouse;
    private float timeToClear = 2.0f;
    private float startTime;
    private Vector3 lastMousePosition;

	// Use this for initialization
	void Start ()
	{
        
    }
	
	// Update is called once per frame
	void Update ()
	{
        // input handling stuff
        if (pressingMouse)
        {
            // A held button that did not move since the last frame is handled as a release, which
            // closes the stroke.
            if (Input.GetMouseButton(0) && (Input.mousePosition != lastMousePosition))
            {
                OnMouseDragged(Input.mousePosition);
            }
            else
            {
                OnMouseReleased(Input.mousePosition);
                pressingMouse = false;
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                OnMousePressed(Input.mousePosition);
                pressingMouse = true;
            }
        }

        // count down for clearing canvas
        if (startTime != 0 && Time.time - startTime > timeToClear)
        {
            ClearCanvas();
            // A startTime of zero means no timer is running; if the button is still down, the
            // timer restarts from now.
            startTime = pressingMouse ? Time.time : 0;
        }
        
        // stroke handling stuff
		if (state == State.STROKE_COMPLETE)
		{
			// More than one completed stroke is required before recognizing.
			if (_currentStrokeId > 1)
			{
                PointCloud inputGesture = new PointCloud("input gesture", _currentGesture);
				// The score is max((2 - distance) / 2, 0), so a distance of 0.5 gives 0.75 and any
				// distance of 2 or more gives 0, which keeps the points for more strokes.
				PointCloudMatchResult result = _library.originalRecognize(inputGesture);
				if (result.getScore() > 0) 
				{
                    startTime = 0;
                    caption = "Result: " + result.getName() + " (" + Round(result.getScore(), 2) + ")";
					ClearCanvas();
				}
			}
		}
	}

    void OnGUI()
    {
        if(startTime > 0)
            GUILayout.Label("Time to reset: "+Round(timeToClear - (Time.time - startTime),2));
        GUILayout.Label(caption);
    }

    private void ClearCanvas()
    {
        _currentGesture = new List<PointCloudPoint>();
        _currentStrokeId = 0;
    }

	public void UpdateCloud(Vector3 e)
	{
		PointCloudPoint point = new PointCloudPoint(e.x, e.y, _currentStrokeId);
		_currentGesture.Add(point);
	}

	public void OnMousePressed(Vector3 e)
    {
        if (startTime == 0)
            startTime = Time.time;
		// State starts as GESTURE_PROCESSED, the enum's first value, so the first press starts
		// with a fresh point list.
		if (state == State.GESTURE_PROCESSED)
		{
            _currentGesture = new List<PointCloudPoint>();
        }

        lastMousePosition = e;
        state = State.STROKE_IN_PROGRESS;
		caption = "Capturing stroke: " + (_currentStrokeId+1);
		UpdateCloud(e);
	}

	public void OnMouseReleased(Vector3 e)
	{
		state = State.STROKE_COMPLETE;
		caption = "Stroke " + (_currentStrokeId+1) + " recorded";
		UpdateCloud(e);
		_currentStrokeId++;
	}

	public void OnMouseDragged(Vector3 e)
	{
        lastMousePosition = e;
		state = State.STROKE_IN_PROGRESS;
		UpdateCloud(e);
	}

    /// <summary>
    /// Rounds to d decimals: with d = 2, 0.7567 becomes 75.67, rounds to 76 and returns 0.76.
    /// </summary>
    private double Round(double n, double d)
    {
        d = Math.Pow(10, d);
        return Math.Round(n*d)/d;
    }
}
