// Stand-in for Unity's UI canvas component (UnityEngine.Canvas). It draws nothing: it marks the
// root of the UI and keeps its sorting order.

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        // Draw order among canvases. Kept only.
        public int sortingOrder;
    }
}
