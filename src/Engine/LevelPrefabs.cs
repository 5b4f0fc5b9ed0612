/*
 * Builds Resources paths from character types, enemy and ally fields and card data, then loads
 * prefabs and sprites or instantiates them. Character and UI creation run through a chain of
 * CreateInstance overloads that ends in the path-based one, which instantiates the prefab and
 * strips the clone suffix. Every UI panel gets a fresh canvas of its own. Only spell particle
 * prefabs are cached, in a static dictionary shared by all callers that PreLoadSpellsEffects can
 * fill ahead of time; every other load goes to Resources again on each call.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Assets.Scripts.Controllers.Characters.Horse;

namespace Zenvodor.XQuestARPG1.Engine
{
    /// <summary>
    /// Loads the game prefabs and icons from Resources and creates their instances:
    /// characters, UI panels (each in its own canvas), weapons, equipment parts, effects and projectiles.
    /// </summary>
    public class LevelPrefabs
    {
        /// <summary>
        /// Hero prefabs sit in this folder, each named after its controller type; for example,
        /// HeroController is loaded from "GameScene/Characters/HeroController".
        /// </summary>
        private const string CHARACTERS_FOLDER = "GameScene/Characters";

        /// <summary>
        /// Keyed by effect name and shared across scenes, since it is static; an entry whose prefab
        /// is null is loaded again on the next request.
        /// </summary>
        private static readonly Dictionary<string, GameObject> spellParticles = new Dictionary<string, GameObject>();

        #region Characters

        public static HeroController CreateHeroController(Transform parent, Vector3 position, Quaternion rotation)
        {
            return CreateCharacter<HeroController>(parent, position, rotation);
        }

        public static FightingBaseController CreateHeroFightController(Transform parent, Vector3 position, Quaternion rotation)
        {
            // The prefab and component are FightingHeroController, returned as its
            // FightingBaseController base type.
            return CreateCharacter<FightingHeroController>(parent, position, rotation);
        }

        public static HorseHeroController CreateHeroHorseController(Transform parent, Vector3 position, Quaternion rotation)
        {
            return CreateCharacter<HorseHeroController>(parent, position, rotation);
        }

        private static T CreateCharacter<T>(Transform parent, Vector3 position, Quaternion rotation) where T : Component
        {
            // The prefab name comes from typeof(T).Name, so renaming a controller class also
            // changes which prefab is loaded.
            T controller = CreateInstance<T>(CHARACTERS_FOLDER, parent);
            controller.transform.position = position;
            controller.transform.rotation = rotation;
            return controller;
        }

        public static GameObject GetEnemyPrefab(Enemy enemy)
        {
            // For example, EnemyType A with EnemyVariant 2 loads "Enemies/A_2". Null is returned
            // when no prefab has that name.
            return Resources.Load<GameObject>("Enemies/" + enemy.EnemyType + "_" + enemy.EnemyVariant);
        }

        public static GameObject GetAllyPrefab(Ally ally)
        {
            return Resources.Load<GameObject>("Allies/" + ally.AllyType);
        }

        public static GameObject GetAllyNpcPrefab(Ally ally)
        {
            // Same type names as GetAllyPrefab, looked up in the npc subfolder instead.
            return Resources.Load<GameObject>("Allies/npc/" + ally.AllyType);
        }

        #endregion

        #region Instances

        /// <summary>
        /// Instance of the prefab folder/name under parent, returning its component T.
        /// </summary>
        public static T CreateInstance<T>(string folder, string name, Transform parent) where T : Component
        {
            GameObject instance = CreateInstance(folder + "/" + name, parent);
            // The search starts at the root and also looks at inactive children, so a component on
            // a disabled child is still found.
            T component = instance.GetComponentInChildren<T>(true);
            if (component == null)
            {
                // Adding the component to the root when the prefab lacks it means callers always
                // get a component back.
                component = instance.AddComponent<T>();
            }
            return component;
        }

        /// <summary>
        /// Instance of the prefab named like its component T in folder.
        /// </summary>
        public static T CreateInstance<T>(string folder, Transform parent) where T : Component
        {
            return CreateInstance<T>(folder, typeof(T).Name, parent);
        }

        public static GameObject CreateInstance(string path, Transform parent)
        {
            // When the path matches no prefab, prefab is null, and Instantiate throws instead of
            // returning.
            GameObject prefab = Resources.Load<GameObject>(path);
            GameObject instance = Object.Instantiate(prefab, parent);
            // Unity appends "(Clone)" to instance names; restoring the prefab name keeps names
            // predictable for lookups by name.
            instance.name = prefab.name;
            return instance;
        }

        /// <summary>
        /// A canvas named canvasName under parent, drawn at sortingOrder.
        /// </summary>
        public static Canvas CreateCanvas(string folder, string canvasName, Transform parent, int sortingOrder)
        {
            // The canvas comes from a prefab named "Canvas" in the panel's own folder; the rename
            // makes the separate canvases easy to tell apart.
            Canvas canvas = CreateInstance<Canvas>(folder, "Canvas", parent);
            canvas.gameObject.name = canvasName;
            canvas.sortingOrder = sortingOrder;
            return canvas;
        }

        public static T CreateUIInstance<T>(string folder, Transform parent, int sortingOrder, string canvasName,
            bool isActive = true) where T : Component
        {
            return CreateUIInstance<T>(folder, typeof(T).Name, parent, sortingOrder, canvasName, isActive);
        }

        /// <summary>
        /// Instance of the UI prefab folder/name inside a new canvas, active or not.
        /// </summary>
        public static T CreateUIInstance<T>(string folder, string name, Transform parent, int sortingOrder, string canvasName,
            bool isActive = true) where T : Component
        {
            // Each call creates its own canvas, so sortingOrder sets this panel's drawing order
            // against the other panels.
            Canvas canvas = CreateCanvas(folder, canvasName, parent, sortingOrder);
            T instance = CreateInstance<T>(folder, name, canvas.transform);
            instance.gameObject.SetActive(isActive);
            return instance;
        }

        #endregion

        #region Equipment

        public static GameObject GetWeaponPrefab(GameCardEquipment equip)
        {
            // When the card has no PrefabName, the equipment type name is used as the prefab name.
            string prefabName = string.IsNullOrEmpty(equip.PrefabName) ? equip.EquipmentType.ToString() : equip.PrefabName;
            return Resources.Load<GameObject>("Weapons/" + prefabName);
        }

        /// <summary>
        /// Prefabs of the parts of a body equipment: EquipmentType + "_FB1"/"_MB1" (female/male), then "_2", "_3"... for the
        /// next parts; the lower parts that come with a body equipment end with "_lower".
        /// </summary>
        public static List<GameObject> GetEquipmentPrefabs(GameCardEquipment equip, bool isFemale, bool isLowerFromBody)
        {
            int partsCount;
            if (isLowerFromBody)
            {
                // With isLowerFromBody, the counts for the lower parts are used instead of the
                // main part counts.
                partsCount = isFemale ? equip.NumberOfPartsFLower : equip.NumberOfPartsMLower;
            }
            else
            {
                partsCount = isFemale ? equip.NumberOfPartsF : equip.NumberOfPartsM;
            }
            // A count of zero or less still loads the first part.
            if (partsCount < 1)
            {
                partsCount = 1;
            }

            // For example, with EquipmentType T, female, a count of 3 and lower parts, the loads
            // are "Equipment/T_FB1_lower", "T_FB1_lower_2" and "T_FB1_lower_3".
            string baseName = equip.EquipmentType + (isFemale ? "_FB1" : "_MB1") + (isLowerFromBody ? "_lower" : string.Empty);
            List<GameObject> prefabs = new List<GameObject>();
            for (int i = 0; i < partsCount; i++)
            {
                // Missing parts add null entries, so the list length always equals partsCount.
                prefabs.Add(Resources.Load<GameObject>("Equipment/" + baseName + (i == 0 ? string.Empty : "_" + (i + 1))));
            }
            return prefabs;
        }

        public static GameObject GetPickablePrefab(XQConsts.ItemCardTypes itemType)
        {
            return Resources.Load<GameObject>("Pickable/" + itemType);
        }

        #endregion

        #region Icons

        public static Sprite GetEquipmentIcon(GameCardEquipment equip)
        {
            // An explicit IconName takes precedence over the card's image file name.
            string iconName = string.IsNullOrEmpty(equip.IconName) ? equip.GetImageFileNameNoPath() : equip.IconName;
            return Resources.Load<Sprite>("Icons/Equipment/" + iconName);
        }

        public static Sprite GetItemIcon(GameCardItem item)
        {
            return Resources.Load<Sprite>("Icons/Items/" + item.GetImageFileNameNoPath());
        }

        public static Sprite GetSpellIcon(GameCardSpell spell)
        {
            return Resources.Load<Sprite>("Icons/Spells/" + spell.GetImageFileNameNoPath());
        }

        public static Sprite GetGemIcon(EquipmentAffix affix)
        {
            // Gem icons are chosen by the affix type alone, not by the card.
            return Resources.Load<Sprite>("Icons/Gems/" + affix.Type);
        }

        public static Sprite GetMinimapIcon(string iconName)
        {
            return Resources.Load<Sprite>("Icons/Minimap/" + iconName);
        }

        #endregion

        #region Effects

        public static GameObject GetEffectPrefab(string effectName)
        {
            return Resources.Load<GameObject>("Particles/Effects/" + effectName);
        }

        public static GameObject GetSpellParticlePrefab(string effectName)
        {
            GameObject prefab;
            // The null test also catches cached prefabs that Unity has destroyed, which compare
            // equal to null.
            if (!spellParticles.TryGetValue(effectName, out prefab) || prefab == null)
            {
                prefab = Resources.Load<GameObject>("Particles/Spells/" + effectName);
                // A failed load is stored as null and, by the check above, loaded again on the
                // next call.
                spellParticles[effectName] = prefab;
            }
            return prefab;
        }

        /// <summary>
        /// Loads beforehand the particles of the hero's spells.
        /// </summary>
        public static void PreLoadSpellsEffects()
        {
            // Without a hero or spell list there is nothing to preload.
            if (XQContext.Hero == null || XQContext.Hero.Spells == null)
            {
                return;
            }

            // The loaded prefabs are thrown away here; the only point of the calls is to fill
            // spellParticles, so later casts do not wait on Resources.
            foreach (GameCardSpell spell in XQContext.Hero.Spells)
            {
                if (spell.CasterEffects != null)
                {
                    foreach (GameCardSpellParticle particle in spell.CasterEffects)
                    {
                        GetSpellParticlePrefab(particle.EffectName);
                    }
                }
                if (spell.Effects != null)
                {
                    foreach (GameCardSpellEffect effect in spell.Effects)
                    {
                        if (effect.TargetEffects != null)
                        {
                            foreach (GameCardSpellParticle particle in effect.TargetEffects)
                            {
                                GetSpellParticlePrefab(particle.EffectName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The projectile container, named after the controller it carries; the projectile visual is added by the controller.
        /// </summary>
        public static GameObject GetProjectileContainerPrefab(ProjectileStats stats)
        {
            // Area projectiles use their own container prefab; all other projectiles share the
            // plain one.
            return Resources.Load<GameObject>(stats.IsArea ? "Projectiles/AreaProjectileController" : "Projectiles/ProjectileController");
        }

        #endregion
    }
}
