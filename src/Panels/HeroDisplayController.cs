using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Panels
{
    /// <summary>
    /// A hero model shown in the menus (male, female or the tutorial boy), dressed with the hero's equipment.
    /// </summary>
    public class HeroDisplayController : MonoBehaviour
    {
        [HideInInspector]
        public Hero Hero;

        /// <summary>
        /// Hero is stored for every model, including the tutorial one, even when no equipment is
        /// mounted.
        /// </summary>
        public void SetHero(Hero hero, bool isTutorialHero)
        {
            Hero = hero;

            // The tutorial boy keeps his own outfit; a model without an equipment holder has nothing to dress
            if (!isTutorialHero && transform.Find("Model/Equipment") != null)
            {
                HeroInitializer.MountEquipments(gameObject, hero);
            }
        }
    }
}
