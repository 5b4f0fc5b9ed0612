/*
 * Empty MonoBehaviour that adds no fields or behavior of its own.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Props
{
    public class PickableMercsContainer : MonoBehaviour
    {
    }
}
