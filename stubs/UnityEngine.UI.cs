// Stand-in for Unity's UI package (UnityEngine.UI), part of the engine that is not rebuilt: the
// members of Image and Text that the scripts use.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
    }
}
