using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// This simply destroys the GameObject this behaviour is attached to.
    /// </summary>
    public class DestroyOnStartPlaceholder : MonoBehaviour
    {
        void Awake()
        {
            // The object removes itself as soon as it is loaded or instantiated.
            Destroy(this.gameObject);
        }
    }
}
