// Stand-ins for Unity's standard image effects (UnityStandardAssets.ImageEffects): camera effects are
// a renderer's work, so these are empty components.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour { }
    public class CC_Vintage : MonoBehaviour { }
}
