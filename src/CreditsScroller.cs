/*
 * Auto-scrolls a credits panel between a top and a bottom position, lets the user drag it, and
 * resumes on its own afterwards. Update eases creditsContainer's local y from currentTop to
 * currentBot, or back, over scrollDuration using unscaled time, so it keeps moving whatever the
 * game's time scale. Every stop, whether from a finished pass, the end of a drag or enabling the
 * object, goes through ResetScrollDown. That method snaps the panel to an end if it is within one
 * unit and starts a 3-second wait, after which Update picks the direction and length of the next
 * pass.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CreditsScroller : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public RectTransform creditsContainer;
    /// <summary>
    /// The direction flags choose the way the panel moves; autoScrollAllowed gates any movement and
    /// is cleared by a drag; resumeScroll lets only one drag end per resume start a new wait.
    /// </summary>
    private bool autoScrollDown = true;
    private bool autoScrollUp;
    private bool autoScrollAllowed;
    private bool resumeScroll;

    private float creditHeight;

    private float scrollDuration;
    private float _StartScrollTime;

    /// <summary>
    /// Local y at the top (274) and at the bottom (content height minus 274); currentTop and
    /// currentBot are the ends of the pass under way.
    /// </summary>
    private float baseTop;
    private float baseBot;
    private float currentTop;
    private float currentBot;

    /// <summary>
    /// Set by ResetScrollDown; Update then counts unscaled seconds up to 3 before planning the next
    /// pass.
    /// </summary>
    private bool resetTimerOn;
    private float resetScrollDownTimer;

    void Start()
    {
        //credits height
        creditHeight = creditsContainer.rect.height;
        // A full pass takes 30 s.
        scrollDuration = 30f;

        baseTop = 274f;
        currentTop = baseTop;
        baseBot = creditHeight - baseTop;
        currentBot = baseBot;
    }

    void Update()
    {
        if(resetTimerOn)
        {
            resetScrollDownTimer += Time.unscaledDeltaTime;
            if(resetScrollDownTimer >= 3f)
            {
                resetTimerOn = false;
                resetScrollDownTimer = 0f;

                //snapped into place, immediately scroll
                if (creditsContainer.localPosition.y == baseBot || creditsContainer.localPosition.y == baseTop)
                {
                    if(creditsContainer.localPosition.y == baseBot)
                    {
                        autoScrollDown = false;
                        autoScrollUp = true;
                    }
                    else
                    {
                        autoScrollDown = true;
                        autoScrollUp = false;
                    }

                    scrollDuration = 30f;
                    currentTop = baseTop;
                    currentBot = baseBot;
                }
                else
                {
                    //adjust speed of scrolling to make it fair
                    if (autoScrollDown)
                    {
                        // Resumes downward at the pace of a full pass; e.g. with baseTop 274,
                        // baseBot 1274 and y 774, half the range remains, so the pass takes 15 s
                        // from 774.
                        scrollDuration = 30f * ((baseBot - creditsContainer.localPosition.y) / (baseBot - baseTop));
                        currentTop = creditsContainer.localPosition.y;
                    }
                    else
                    {
                        // Also reached after a finished scroll, when neither direction is set:
                        // the credits then go back up to the top.
                        autoScrollUp = true;
                        // Upward, the duration scales with the distance to the top; y 774 in the
                        // same range gives 30 × (1 - 0.5) = 15 s, easing from there to baseTop.
                        scrollDuration = 30f * (1f - ((baseBot - creditsContainer.localPosition.y) / (baseBot - baseTop)));
                        currentTop = baseTop;
                        currentBot = creditsContainer.localPosition.y;
                    }
                }

                // Restarts the ease clock; resumeScroll lets the next drag end start a new wait.
                autoScrollAllowed = true;
                _StartScrollTime = Time.unscaledTime;
                resumeScroll = true;
            }
        }

        if (autoScrollAllowed)
        {
            //for scroller down
            if (autoScrollDown)
            {
                //check if scroll is still going on
                if ((Time.unscaledTime - _StartScrollTime) <= scrollDuration)
                {
                    // SmoothStep eases in and out, so the panel starts and ends slowly; halfway
                    // through in time it is halfway between the ends.
                    float percentageComplete = (Time.unscaledTime - _StartScrollTime) / scrollDuration;
                    float localY = Mathf.Lerp(currentTop, currentBot, Mathf.SmoothStep(0f, 1f, percentageComplete));

                    creditsContainer.localPosition = new Vector3(0, localY, 0);
                }
                //scrolling down, auto is now complete
                else
                {
                    autoScrollDown = false;

                    //Start timeout
                    ResetScrollDown();
                }
            }

            //for scroller up
            if (autoScrollUp)
            {
                //check if scroll is still going on
                if ((Time.unscaledTime - _StartScrollTime) <= scrollDuration)
                {
                    float percentageComplete = (Time.unscaledTime - _StartScrollTime) / scrollDuration;
                    float localY = Mathf.Lerp(currentBot, currentTop, Mathf.SmoothStep(0f, 1f, percentageComplete));

                    creditsContainer.localPosition = new Vector3(0, localY, 0);
                }
                //scrolling up, auto is now complete
                else
                {
                    autoScrollUp = false;

                    //Start timeout
                    ResetScrollDown();
                }
            }
        }
        
    }

    /// <summary>
    /// Snapping within one unit lets the exact end checks in Update succeed after a pass or a drag
    /// that stops close to an end.
    /// </summary>
    private void ResetScrollDown()
    {
        if (creditsContainer.localPosition.y > (baseBot - 1f) && creditsContainer.localPosition.y < (baseBot + 1f))
        {
            creditsContainer.localPosition = new Vector3(0, baseBot);
        }

        if (creditsContainer.localPosition.y > (baseTop - 1f) && creditsContainer.localPosition.y < (baseTop + 1f))
        {
            creditsContainer.localPosition = new Vector3(0, baseTop);
        }

        //start reset on event
        resetTimerOn = true;
    }

    /// <summary>
    /// Any drag freezes auto-scrolling; the panel then follows the user's drag.
    /// </summary>
    public void OnBeginDrag(PointerEventData data)
    {
        if (autoScrollAllowed)
        {
            autoScrollAllowed = false;
        }
    }

    /// <summary>
    /// A drag that interrupted a scroll starts a new wait; clearing resumeScroll makes later drag
    /// ends do nothing until the next resume.
    /// </summary>
    public void OnEndDrag(PointerEventData data)
    {
        if (autoScrollAllowed == false && resumeScroll == true)
        {
            resumeScroll = false;
            ResetScrollDown();
        }
    }

    /// <summary>
    /// Leaving the credits puts the panel back at the top with full-range ends, so the next opening
    /// starts fresh.
    /// </summary>
    void OnDisable()
    {
        autoScrollAllowed = false;
        creditsContainer.localPosition = new Vector3(0, baseTop);
        resumeScroll = false;
        currentTop = baseTop;
        currentBot = baseBot;
    }

    /// <summary>
    /// Starts the 3-second wait, after which the panel, left at the top, scrolls down.
    /// </summary>
    void OnEnable()
    {
        ResetScrollDown();
    }
}
