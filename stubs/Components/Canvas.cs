// Stand-in for Unity's UI canvas component (UnityEngine.Canvas). It draws nothing: it marks the
// root of the UI and keeps its render mode and sorting order.

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public class Canvas : Behaviour
    {
        // How the canvas is placed: a screen-space overlay by default. Kept only.
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;

        // Draw order among canvases. Kept only.
        public int sortingOrder;
    }
}
