// Stand-in for TextMesh Pro (TMPro): only what the game calls. No rendering.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
