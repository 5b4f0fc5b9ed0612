/*
 * A MonoBehaviour that removes itself as soon as Unity wakes it: Awake calls Destroy on this
 * component and swallows any exception from that call.
 */
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controls
{
    /// <summary>
    /// Элемент графического интерфейса для отображения FPS.
    /// </summary>
    public class FPSDisplay : MonoBehaviour
    {
        private float deltaTime = 0.0f;

        void Awake()
        {
            try
            {
                // Destroy removes only this component and leaves its GameObject in place.
                Destroy(this);
            }
            catch { }
        }

        void Update()
        {
            try
            {

            }
            catch { }
        }

        void OnGUI()
        {
            try
            {
            }
            catch { }
        }
    }
}
