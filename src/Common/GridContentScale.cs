/*
 * Sizes the grid cells once in Awake so that cols by rows cells exactly fill this object's
 * RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Common
{
    [RequireComponent(typeof(GridLayoutGroup))]
    public class GridContentScale : MonoBehaviour
    {

        public int rows = 1;
    
        public int cols = 1;

        void Awake()
        {
            RectTransform rx = gameObject.GetComponent<RectTransform>();
            GridLayoutGroup glg = gameObject.GetComponent<GridLayoutGroup>();

            // For example, a 300 by 200 rect with 3 cols and 2 rows gives 100 by 100 cells. A zero
            // count gives an infinite size rather than an exception.
            glg.cellSize = new Vector2(rx.rect.width / cols, rx.rect.height / rows);
        }
    }
}
