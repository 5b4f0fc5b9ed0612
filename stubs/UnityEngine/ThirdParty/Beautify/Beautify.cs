// Stand-in for the Beautify image effect: a camera component keeping its profile; nothing is rendered.
using UnityEngine;

namespace BeautifyEffect
{
    public class BeautifyProfile : ScriptableObject
    {
    }

    public class Beautify : MonoBehaviour
    {
        public BeautifyProfile profile;
    }
}
