// Stand-in for the Pegasus fly-through asset's manager: only looked up by the code; it drives nothing.
using UnityEngine;

namespace Pegasus
{
    public class PegasusManager : MonoBehaviour
    {
    }
}
