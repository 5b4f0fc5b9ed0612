/*
 * Shows the hero model in a menu scene using one of three controllers: the boy controller for the
 * tutorial hero, otherwise the female or male one according to the hero's IsFemale flag. Start
 * places the container at the tablet or phone anchor. SetHero passes the hero to the chosen
 * controller and activates only that controller's object.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using UnityEngine;
using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class HeroDisplayEnv : MonoBehaviour
    {
        public Transform heroContainer;

        public HeroDisplayController controllerFemale;
        public HeroDisplayController controllerMale;
        public HeroDisplayController controllerBoy;

        public Transform phoneHolder;
        public Transform tabletHolder;

        [HideInInspector]
        public HeroDisplayController ActiveController;

        public GameObject bgImage;
        public bool LargerScaleBg = false;

        public void Start()
        {
            if (XQContext.IsScreen43)
            {
                heroContainer.transform.position = tabletHolder.transform.position;
            }
            else
            {
                heroContainer.transform.position = phoneHolder.transform.position;
            }

            if (XQContext.IsScreenHighRatio && bgImage != null)
            {
                // LargerScaleBg picks a background x scale of 2.15 instead of 2.1, while y and z
                // stay 1.
                bgImage.transform.localScale = new Vector3(LargerScaleBg ? 2.15f : 2.1f, 1, 1);
            }
        }

        public void SetHero(Hero hero, bool isTutorialHero)
        {
            heroContainer.gameObject.SetActive(hero != null);

            if (hero != null)
            {
                if (isTutorialHero)
                {
                    ActiveController = controllerBoy;
                }
                else
                {
                    if (hero.IsFemale)
                    {
                        ActiveController = controllerFemale;
                    }
                    else
                    {
                        ActiveController = controllerMale;
                    }
                }

                ActiveController.SetHero(hero, isTutorialHero);

                // These three conditions match the choice made above, so exactly one controller is
                // active; with a null hero all three keep their previous state while the container
                // is hidden.
                controllerFemale.gameObject.SetActive(hero.IsFemale && !isTutorialHero);
                controllerMale.gameObject.SetActive(!hero.IsFemale && !isTutorialHero);
                controllerBoy.gameObject.SetActive(isTutorialHero);
            }

            // The layer is applied to this whole hierarchy even when hero is null.
            this.gameObject.SetLayerRecursively(XQContext.Layers.EnvMenu);
        }

    }
}
