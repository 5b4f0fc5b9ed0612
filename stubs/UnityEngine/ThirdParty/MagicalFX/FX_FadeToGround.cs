// Stand-in for the Magical FX asset's FX_FadeToGround: an effect part the code only collects; nothing fades.
using UnityEngine;

namespace MagicalFX
{
    public class FX_FadeToGround : MonoBehaviour
    {
    }
}
