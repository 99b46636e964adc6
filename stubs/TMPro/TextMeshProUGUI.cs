// Stand-in for TextMesh Pro's UI text component: a Graphic (color) that holds its text.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text { get; set; }
    }
}
