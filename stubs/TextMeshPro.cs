// Stand-in for the TextMesh Pro plug-in (TMPro), not rebuilt: the text is kept, not drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; }
    }
}
