/*
 * Plays an intro video into a RawImage through a RenderTexture sized to the image, and fades the
 * image and title logo in or out over one second. PlayVideo starts playback and a fade-in, and
 * StopVideo starts a fade-out that hides both objects and stops the player once it finishes.
 * PlayVideo uses the VideoPlayer and texture that Start sets up.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

using UnityEngine.Rendering;
using UnityEngine.Video;

public class IntroVideoController : MonoBehaviour
{
    public RawImage image;
    public Image titleLogo;
    private VideoPlayer videoPlayer;
    private VideoSource videoSource;
    public static IntroVideoController Instance { get; set; }

    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        videoPlayer = gameObject.GetComponent<VideoPlayer>();
        int width = (int)image.rectTransform.rect.width;
        int height = (int)image.rectTransform.rect.height;
        // The texture has a 24-bit depth buffer, and PlayVideo later makes it the video's render
        // target.
        image.texture = new RenderTexture(width, height, 24);
    }

    private bool _LerpFadeIn;
    private bool _LerpFadeOut;
    private float _LerpFadeInStartTime;
    private float _LerpFadeOutStartTime;

    // Update is called once per frame
    void Update()
    {
        if (_LerpFadeIn)
        {
            if (Time.time - _LerpFadeInStartTime <= 1.0f)
            {
                // t is the number of seconds since the fade began, so alpha equals the elapsed
                // time: 0.25 s gives alpha 0.25.
                float t = Time.time - _LerpFadeInStartTime;
                float alpha = Mathf.Lerp(0.0f, 1.0f, t);
                image.color = new Vector4(1.0f, 1.0f, 1.0f, alpha);
                titleLogo.color = new Vector4(1.0f, 1.0f, 1.0f, alpha);
            }
            // The fade ends on the first frame past one second, and alpha keeps the value from the
            // last frame inside that second.
            if (Time.time - _LerpFadeInStartTime > 1.0f)
            {
                _LerpFadeIn = false;
            }
        }
        if (_LerpFadeOut)
        {
            if (Time.time - _LerpFadeOutStartTime <= 1.0f)
            {
                float t = Time.time - _LerpFadeOutStartTime;
                float alpha = Mathf.Lerp(1.0f, 0.0f, t);
                image.color = new Vector4(1.0f, 1.0f, 1.0f, alpha);
                titleLogo.color = new Vector4(1.0f, 1.0f, 1.0f, alpha);
            }
            // Only after the full second of fading out are the image and logo hidden and playback
            // stopped.
            if (Time.time - _LerpFadeOutStartTime > 1.0f)
            {
                _LerpFadeOut = false;
                image.gameObject.SetActive(false);
                videoPlayer.Stop();
                titleLogo.gameObject.SetActive(false);
            }
        }
    }

    public void PlayVideo()
    {
        videoPlayer.targetTexture = image.texture as RenderTexture;
        videoPlayer.Play();
        image.gameObject.SetActive(true);
        titleLogo.gameObject.SetActive(true);
        _LerpFadeInStartTime = Time.time;
        _LerpFadeIn = true;
    }

    public void StopVideo()
    {
        _LerpFadeOutStartTime = Time.time;
        _LerpFadeOut = true;
    }
}
