/*
 * Turns mouse or first-touch input into tap and four-direction swipe flags, which other scripts
 * read through the properties. Every flag is cleared at the start of each Update, so a flag is
 * true only during the frame its gesture was detected. Tap fires on the press frame even if the
 * press later becomes a swipe.
 */
using UnityEngine;

// class designed to detect and return swipe gestures, attach to prefab to send defined message
public class SwipeGestures : MonoBehaviour
{
    // touch detected
    bool tap = false;
    // swipe detection variables 
    bool swipeLeft = false;
    bool swipeRight = false;
    bool swipeDown = false;
    bool swipeUp = false;
    // check if dragging
    bool isDragging = false;
    // swipe start position
    Vector2 startPosition = new Vector2();
    // hold data about swipe directrion
    Vector2 positionDetla = new Vector2();

    public bool Tap { get { return tap; } }
    public bool SwipeLeft { get { return swipeLeft; } }
    public bool SwipeRight { get { return swipeRight; } }
    public bool SwipeDown { get { return swipeDown; } }
    public bool SwipeUp { get { return swipeUp; } }

    private void Update()
    {
        // Readers must poll in the same frame the gesture occurs, since the next Update clears the
        // flags again.
        tap = swipeLeft = swipeRight = swipeDown = swipeUp = false;

        #region Standalone Inputs
        if (Input.GetMouseButtonDown(0))
        {
            tap = true;
            isDragging = true;
            startPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isDragging = false; Reset();
        }
        #endregion

        #region Mobile Input
        // Touch handling runs after mouse handling and writes the same fields. Only touch 0 is
        // tracked.
        if (Input.touchCount > 0)
        {

            if (Input.touches[0].phase == TouchPhase.Began)
            {
                tap = true;
                isDragging = true;
                startPosition = Input.touches[0].position;
            }
            else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
            {
                isDragging = false;
                Reset();
            }
        }
        #endregion

        // Calculate distance
        positionDetla = Vector2.zero;
        // While dragging, touch takes priority over the mouse for the delta. With neither held,
        // the delta stays zero.
        if (isDragging)
        {
            if (Input.touchCount > 0)
                positionDetla = Input.touches[0].position - startPosition;
            else if (Input.GetMouseButton(0))
                positionDetla = (Vector2)Input.mousePosition - startPosition;
        }

        // Check if we are outside the tolerance to detect a swipe
        if (positionDetla.magnitude > 100)
        {
            // Beyond 100 pixels of movement, the larger axis decides the direction. For example,
            // delta (-150, 60) is a left swipe and (50, 120) is an up swipe. Ties go to the
            // vertical branch.
            float x = positionDetla.x;
            float y = positionDetla.y;
            if (Mathf.Abs(x) > Mathf.Abs(y))
            {
                if (x < 0)
                    swipeLeft = true;
                else
                    swipeRight = true;
            }
            else
            {
                if (y < 0)
                    swipeDown = true;
                else
                    swipeUp = true;
            }
            // Ending the drag here means one press yields at most one swipe. Further movement
            // needs a new press to register.
            Reset();
        }
    }

    /// <summary>
    /// Clears the drag state and start point. It runs on release and right after a swipe is
    /// detected.
    /// </summary>
    private void Reset()
    {
        isDragging = false;
        startPosition = positionDetla = Vector2.zero;
    }
}
