// Stand-in for Unity's video player (UnityEngine.Video.VideoPlayer, VideoSource). It decodes and
// renders nothing: it keeps the target texture it is given and whether Play/Stop left it playing.

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1
    }

    public class VideoPlayer : Behaviour
    {
        private bool playing;

        // Where the video would be drawn. Kept only.
        public RenderTexture targetTexture;

        // How many times Play and Stop were called. For the host and tests.
        public int playCount;
        public int stopCount;

        // True from Play() until Stop(); videos have no length here, so none ends on its own.
        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
            playCount++;
        }

        public void Stop()
        {
            playing = false;
            stopCount++;
        }

        // A clone has played nothing yet.
        internal override void AfterClone()
        {
            base.AfterClone();
            playing = false;
            playCount = 0;
            stopCount = 0;
        }
    }
}
