// Stand-in for Unity's UI: the image and text members that the game's scripts call. Draws nothing.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
