// Stand-in for 2D Toolkit's text mesh (tk2dTextMesh): nothing is drawn; it keeps its text.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}
