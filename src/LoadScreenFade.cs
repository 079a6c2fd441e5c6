/*
 * Runs a black load screen. Start begins the intro video and the start loop. Once data has loaded
 * and loadDelayTime has passed, it stops the video exactly once and refreshes the stored game
 * values and daily quests. It then fades the screen out over loadFadeTime seconds and disables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadScreenFade : MonoBehaviour
{
    public float loadDelayTime;
    public float loadFadeTime;
    public AudioSource startLoop;
    private Image loadScreenColor;
    private float baseTime;
    private bool videoStopped;

    // Start is called before the first frame update
    void Start()
    {
        loadScreenColor = gameObject.GetComponent<Image>();
        baseTime = Time.time + loadDelayTime;
        IntroVideoController.Instance.PlayVideo();
        startLoop.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (DataManagementScript.dataLoaded && Time.time >= baseTime)
        {
            // The flag keeps the stop-and-refresh calls to a single time even though this block
            // runs every frame.
            if (!videoStopped)
            {
                videoStopped = true;
                IntroVideoController.Instance.StopVideo();
                GameController.GC_Instance.UpdateStoredValues();
                DailyQuestController.Instance.InitDailyQuests();
            }

            // Time is counted from baseTime, not from when loading finished. With loadFadeTime 2,
            // one second past baseTime gives alpha 0.5, and if data arrives after baseTime + 2 the
            // screen vanishes at once.
            float t = (Time.time - baseTime) / loadFadeTime;
            float alpha = Mathf.Lerp(1.0f, 0.0f, t);
            loadScreenColor.color = new Vector4(0.0f, 0.0f, 0.0f, alpha);
            if (t >= 1.0f)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
