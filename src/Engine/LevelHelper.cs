/*
 * Static helpers that the level code calls to equip characters, scale enemies and allies, place
 * cameras, add minimap icons and price services. The equipment category, slot and mount-point
 * mappings feed MountWeapon, where the mount-point name decides whether a melee trail is built.
 * Level values start from the hero's level, are clamped by location or mercenary quest data and
 * then raised by enemy grade and game difficulty. Shared state is read from XQContext (Slot,
 * ActiveQuest, ActiveAct), so results depend on which quest and act are active when a method is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Controllers.Weapon;
using Zenvodor.XQuestARPG1.Items.Game;
using DMM;
using com.ootii.Actors;
using Zenvodor.XQuestARPG1.Engine.Stats;

namespace Zenvodor.XQuestARPG1.Engine
{
    public class LevelHelper
    {
        /// <summary>
        /// Bows are checked before shields and go to the left hand, so a bow never gets the shield
        /// point; every other item, armour included, falls through to "RHand".
        /// </summary>
        public static string GetEquipmentMountPoint(GameCardEquipment equip)
        {
            // A bow that is also in the Shield category still returns "LHand", because this test
            // runs first.
            if (equip.EquipmentSubCategory == XQConsts.EquipSubCategories.Bow)
            {
                return "LHand";
            }
            if (equip.EquipmentCategory == XQConsts.EquipCategories.Shield)
            {
                return "LShield";
            }
            
            return "RHand";
        }

        public static XQConsts.EquipSlots GetEquipmentSlot(GameCardEquipment equip)
        {
            return GetEquipmentSlot(equip.EquipmentCategory);
        }

        /// <summary>
        /// Armour categories map one to one onto their slots, and Shield maps to the secondary
        /// weapon slot.
        /// </summary>
        public static XQConsts.EquipSlots GetEquipmentSlot(XQConsts.EquipCategories category)
        {
            switch (category)
            {
                case XQConsts.EquipCategories.Accessories:
                    return XQConsts.EquipSlots.Accessories;
                case XQConsts.EquipCategories.Belt:
                    return XQConsts.EquipSlots.Belt;
                case XQConsts.EquipCategories.Body:
                    return XQConsts.EquipSlots.Body;
                case XQConsts.EquipCategories.Boots:
                    return XQConsts.EquipSlots.Boots;
                case XQConsts.EquipCategories.Gloves:
                    return XQConsts.EquipSlots.Gloves;
                case XQConsts.EquipCategories.Head:
                    return XQConsts.EquipSlots.Head;
                case XQConsts.EquipCategories.Lower:
                    return XQConsts.EquipSlots.Lower;
                case XQConsts.EquipCategories.Shield:
                    return XQConsts.EquipSlots.WeaponSecondary;
            }

            // Any category not listed above, including Weapon, lands in the primary weapon slot.
            return XQConsts.EquipSlots.WeaponPrimary;
        }

        /// <summary>
        /// Inverse of GetEquipmentSlot: WeaponSecondary maps back to Shield, so Shield and its slot
        /// round-trip.
        /// </summary>
        public static XQConsts.EquipCategories GetEquipmentCategory(XQConsts.EquipSlots slot)
        {
            switch (slot)
            {
                case XQConsts.EquipSlots.Accessories:
                    return XQConsts.EquipCategories.Accessories;
                case XQConsts.EquipSlots.Belt:
                    return XQConsts.EquipCategories.Belt;
                case XQConsts.EquipSlots.Body:
                    return XQConsts.EquipCategories.Body;
                case XQConsts.EquipSlots.Boots:
                    return XQConsts.EquipCategories.Boots;
                case XQConsts.EquipSlots.Gloves:
                    return XQConsts.EquipCategories.Gloves;
                case XQConsts.EquipSlots.Head:
                    return XQConsts.EquipCategories.Head;
                case XQConsts.EquipSlots.Lower:
                    return XQConsts.EquipCategories.Lower;
                case XQConsts.EquipSlots.WeaponSecondary:
                    return XQConsts.EquipCategories.Shield;
            }

            // WeaponPrimary and any other unlisted slot map to Weapon.
            return XQConsts.EquipCategories.Weapon;
        }

        /// <summary>
        /// Returns null when the equipment has no weapon prefab; otherwise builds the weapon under
        /// parent, links its Mount to the named mount point and attaches a WeaponController holding
        /// the trail and the tip.
        /// </summary>
        public static WeaponController MountWeapon(GameObject parent, MountPoints mountPoints, string mountPointName, GameCardEquipment equip)
        {
            WeaponController weaponController = null;
            GameObject weaponPrefab = LevelPrefabs.GetWeaponPrefab(equip);
            if (weaponPrefab != null)
            {
                GameObject weapon = (GameObject)MonoBehaviour.Instantiate(weaponPrefab, parent.transform);
                // Only the weapon's root object takes the parent's layer here.
                weapon.layer = parent.layer;

                // The Mount may sit on the root or on a child; when neither has one, no mount
                // point is connected.
                Mount mount = weapon.GetComponent<Mount>();
                if (mount == null)
                {
                    mount = weapon.GetComponentInChildren<Mount>();
                }

                if (mount != null)
                {
                    mountPoints.ConnectMountPoints(mountPointName, mount.Point);
                }

                // The tip is a child object named "TIP"; when it is absent the controller's Tip
                // stays null.
                GameObject tipDummy = weapon.FindByName("TIP");
                Transform tip = null;
                if (tipDummy != null)
                {
                    tip = tipDummy.transform;
                }

                WeaponTrail trail = null;
                // Trails are built only for melee weapons in the right hand, so bows, shields and
                // ranged weapons leave Trail null.
                if (mountPointName == "RHand")
                {
                    if (!equip.IsRanged)
                    {
                        // Every WeaponTrail already under the parent is destroyed first, so
                        // re-equipping does not stack trails.
                        WeaponTrail[] trails2D = parent.GetComponentsInChildren<WeaponTrail>();
                        foreach (WeaponTrail trail2D in trails2D)
                        {
                            MonoBehaviour.Destroy(trail2D.gameObject);
                        }

                        string trailName = "SmoothBlue";
                        bool defaultTrailColor = false;
                        // Element checks run in a fixed order: a weapon with both fire and ice
                        // damage gets the fire trail.
                        if (equip.HasFireDamage())
                        {
                            trailName = "SmoothFire";
                        }
                        else if (equip.HasIceDamage())
                        {
                            trailName = "SmoothIce";
                        }
                        else if (equip.HasLightningDamage())
                        {
                            trailName = "SmoothLight";
                        }
                        else if (equip.HasPoisonDamage())
                        {
                            trailName = "SmoothPoison";
                        }
                        else
                        {
                            // With no element, the "SmoothBlue" prefab is used and the trail is
                            // told to keep its default colour.
                            defaultTrailColor = true;
                        }

                        // The prefab is loaded from the Resources "Trails" folder by the chosen
                        // name, for example "Trails/SmoothIce".
                        GameObject trailPrefab = Resources.Load("Trails/" + trailName) as GameObject;
                        trail = ((GameObject)MonoBehaviour.Instantiate(trailPrefab, parent.transform)).GetComponent<WeaponTrail>();
                        trail.Init(parent, equip, defaultTrailColor);
                    }
                }

                weaponController = weapon.AddComponent<WeaponController>();
                weaponController.Equipment = equip;
                weaponController.Trail = trail;
                weaponController.Tip = tip;
            }

            return weaponController;
        }

        public static string GetCurrentGameScene()
        {
            return XQContext.Slot.LocationId;
        }

		/// <summary>
		/// Case-insensitive prefix match; a null type returns false.
		/// </summary>
		public static bool IsArrow(string projectileType)
		{
			return ((projectileType != null) && (projectileType.ToUpper().StartsWith("ProjectileArrow".ToUpper())));
		}

		public static bool IsBullet(string projectileType)
		{
			return ((projectileType != null) && (projectileType.ToUpper().StartsWith("ProjectileBullet".ToUpper())));
		}

		public static bool IsArrowOrBullet(string projectileType)
		{
			return (IsArrow(projectileType) || IsBullet(projectileType));
		}
        
        /// <summary>
        /// Exact case-insensitive match on "AREA"; unlike IsArrow, the argument must not be null.
        /// </summary>
        public static bool IsAreaProjectile(string projectileType)
        {
            return (projectileType.ToUpper() == "AREA");
        }

        /// <summary>
        /// Clamps the hero's level into the location's monster range; for an unknown location the
        /// hero level is returned unchanged.
        /// </summary>
        public static int GetMonstersAreaLevel(Hero hero, string locationId)
        {
            int areaLevel = hero.CharLevel;
            GameLocationInfo locationInfo = QuestsHelper.GetLocationById(locationId);
            if (locationInfo != null)
            {
                // Example: hero level 12 with range 15 to 20 gives 15, and level 25 gives 20.
                // Because the minimum is applied before the maximum, the maximum wins if the range
                // is inverted.
                if (areaLevel < locationInfo.MonsterMinAreaLevel)
                {
                    areaLevel = locationInfo.MonsterMinAreaLevel;
                }

                if (areaLevel > locationInfo.MonsterMaxAreaLevel)
                {
                    areaLevel = locationInfo.MonsterMaxAreaLevel;
                }
            }

            return areaLevel;
        }

        /// <summary>
        /// Same clamp as GetMonstersAreaLevel, but against the location's reward range.
        /// </summary>
        public static int GetRewardAreaLevel(Hero hero, string locationId)
        {
            int areaLevel = hero.CharLevel;
            GameLocationInfo locationInfo = QuestsHelper.GetLocationById(locationId);
            if (locationInfo != null)
            {
                if (areaLevel < locationInfo.RewardMinAreaLevel)
                {
                    areaLevel = locationInfo.RewardMinAreaLevel;
                }

                if (areaLevel > locationInfo.RewardMaxAreaLevel)
                {
                    areaLevel = locationInfo.RewardMaxAreaLevel;
                }
            }

            return areaLevel;
        }

        /// <summary>
        /// Clamps against the quest's own monster range; quest must not be null, since there is no
        /// fallback.
        /// </summary>
        public static int GetMercenaryMonstersAreaLevel(Hero hero, MercenaryQuestInfo quest)
        {
            int areaLevel = hero.CharLevel;
            if (areaLevel < quest.MonsterMinAreaLevel)
            {
                areaLevel = quest.MonsterMinAreaLevel;
            }

            if (areaLevel > quest.MonsterMaxAreaLevel)
            {
                areaLevel = quest.MonsterMaxAreaLevel;
            }

            return areaLevel;
        }

        /// <summary>
        /// Same clamp as GetMercenaryMonstersAreaLevel, but against the quest's reward range.
        /// </summary>
        public static int GetMercenaryRewardAreaLevel(Hero hero, MercenaryQuestInfo quest)
        {
            int areaLevel = hero.CharLevel;
            if (areaLevel < quest.RewardMinAreaLevel)
            {
                areaLevel = quest.RewardMinAreaLevel;
            }

            if (areaLevel > quest.RewardMaxAreaLevel)
            {
                areaLevel = quest.RewardMaxAreaLevel;
            }

            return areaLevel;
        }

        /// <summary>
        /// A running mercenary quest takes precedence and locationId is then not consulted; level 1
        /// is the fallback for an unknown location.
        /// </summary>
        public static int GetAllyLevel(string locationId)
        {
            if (XQContext.IsPlayingMercenaryQuest())
            {
                MercenaryQuestInfo mercenarylocationInfo = QuestsHelper.GetMercenaryQuestById(XQContext.ActiveQuest.QuestId);
                return mercenarylocationInfo.AllyLevel;
            }

            GameLocationInfo locationInfo = QuestsHelper.GetLocationById(locationId);
            if (locationInfo != null)
            {
                return locationInfo.AllyLevel;
            }

            return 1;
        }

        /// <summary>
        /// The base level comes from the mercenary quest or from the location, then grade and
        /// difficulty are added in that order, so the difficulty percentage also scales the grade
        /// bonus.
        /// </summary>
        public static int GetEnemyLevel(Hero hero, string locationId, XQConsts.EnemiesTypes enemyType, XQConsts.EnemiesVariants enemyVariant, XQConsts.EnemiesGrades enemyGrade)
        {
            int monstersAreaLevel = 0;
            if (XQContext.IsPlayingMercenaryQuest())
            {
                MercenaryQuestInfo mercenaryInfo = QuestsHelper.GetMercenaryQuestById(XQContext.ActiveQuest.QuestId);
                monstersAreaLevel = GetMercenaryMonstersAreaLevel(hero, mercenaryInfo);
            }
            else
            {
                monstersAreaLevel = GetMonstersAreaLevel(hero, locationId);
            }

            // Leaders get +4 and minibosses +8; other grades keep the area level.
            if (enemyGrade == XQConsts.EnemiesGrades.leader)
            {
                monstersAreaLevel += 4;
            }
            else if (enemyGrade == XQConsts.EnemiesGrades.miniboss)
            {
                monstersAreaLevel += 8;
            }

            // Difficulty 0, any value above 2, or a missing slot adds nothing.
            if (XQContext.Slot != null)
            {
                if (XQContext.Slot.GameDifficulty == 1)
                {
                    // Convert.ToInt32 rounds to the nearest integer rather than truncating.
                    // Example: base 20, leader, difficulty 2: 20+4=24, 24*0.3=7.2 gives 7, so the
                    // result is 31.
                    int difAdd = System.Convert.ToInt32((float)monstersAreaLevel * 0.2f);
                    // Low levels still get a floor bonus: level 5 at difficulty 1 gives 1.0, which
                    // is raised to 2, so the result is 7.
                    if (difAdd < 2)
                    {
                        difAdd = 2;
                    }

                    monstersAreaLevel += difAdd;
                }
                else if (XQContext.Slot.GameDifficulty == 2)
                {
                    int difAdd = System.Convert.ToInt32((float)monstersAreaLevel * 0.3f);
                    if (difAdd < 4)
                    {
                        difAdd = 4;
                    }

                    monstersAreaLevel += difAdd;
                }
            }

            return monstersAreaLevel;
        }

        /// <summary>
        /// Builds a fixed list of six ally types at the hero's level.
        /// </summary>
        public static List<Ally> GetAlliesForHire(string locationId, int heroLevel)
        {
            List<Ally> availableAllies = new List<Ally>();

            int addLevel = heroLevel;
            availableAllies.Add(new Ally(XQConsts.AllyTypes.barbarian1, addLevel));
            availableAllies.Add(new Ally(XQConsts.AllyTypes.wizard1, addLevel));
            availableAllies.Add(new Ally(XQConsts.AllyTypes.paladin1, addLevel));
            availableAllies.Add(new Ally(XQConsts.AllyTypes.thief1, addLevel));
            availableAllies.Add(new Ally(XQConsts.AllyTypes.shaman1, addLevel));
            availableAllies.Add(new Ally(XQConsts.AllyTypes.dwarf1, addLevel));

            foreach (Ally ally in availableAllies)
            {
                // Allies that are already hired are offered at zero gold and zero arcanes cost.
                if (XQContext.IsAllyAlreadyHired(ally.AllyType))
                {
                    ally.HireGoldCost = 0;
                    ally.HireArcanesCost = 0;
                }
            }

            return availableAllies;
        }

        /// <summary>
        /// The camera is placed on a hinge point in the character's local space (up 3, along local
        /// z 4), so it follows the character's rotation and scale, and then looks at a point above
        /// the character's feet.
        /// </summary>
        public static void PlaceCameraOnChar(Camera camera, GameObject charGo)
        {
            Vector3 localPointCameraHinge = new Vector3(0f, 3f, 4f);

            Vector3 targetPoint = charGo.transform.position;
            float colliderHeight = 1.5f;
            CharBaseController charController = charGo.GetComponentInChildren<CharBaseController>();
            if (charController != null)
            {
                colliderHeight = charController.ColliderHeight;
            }
            else
            {
                // basic char
                localPointCameraHinge.y += 1f;
                localPointCameraHinge.x += 1f;
            }

            // The look target is 0.5 above the collider top. Example: height 1.8 aims 2.3 above
            // the transform position.
            targetPoint.y += colliderHeight + 0.5f;

            camera.transform.position = charGo.transform.TransformPoint(localPointCameraHinge);
            camera.transform.LookAt(targetPoint);
            // A 5 degree yaw after LookAt turns the character slightly off centre in the view.
            camera.transform.Rotate(0, 5f, 0);
        }

        public static void PlaceCameraOnChar(Camera camera, CharBaseController character)
        {
            Vector3 localPointCameraHinge = new Vector3(0f, 3f, 4f);

            Vector3 targetPoint = character.transform.position;
            // This overload aims at half the collider height instead of above the head.
            targetPoint.y += character.ColliderHeight * 0.5f;

            camera.transform.position = character.transform.TransformPoint(localPointCameraHinge);
            camera.transform.LookAt(targetPoint);
            camera.transform.Rotate(0, 5f, 0);
        }

        /// <summary>
        /// Adds a new DMMapIcon on each call, so calling it twice on one object gives two icons.
        /// </summary>
        public static void CreateMinimapIcon(GameObject gameObject, string iconName, bool rotate = false, bool rotateWithMap = false, string directionalIcon = null, GameObject linkedGameObject = null, GameObject linkedGameObjectInverse = null)
        {
            DMMapIcon icon = gameObject.AddComponent<DMMapIcon>();
            icon.icon = LevelPrefabs.GetMinimapIcon(iconName);
            icon.tint = new Color32(255, 255, 255, 255);
            icon.rotate = rotate;
            icon.rotateWithMap = rotateWithMap;
            // The direction indicator and its sprite are set only when directionalIcon is neither
            // null nor empty.
            icon.useDirectionIndicator = !string.IsNullOrEmpty(directionalIcon);
            icon.linkedGameObject = linkedGameObject;
            icon.linkedGameObjectInverse = linkedGameObjectInverse;

            if (!string.IsNullOrEmpty(directionalIcon))
            {
                icon.directionIcon = LevelPrefabs.GetMinimapIcon(directionalIcon);
            }
        }

        /// <summary>
        /// Thresholds are strict greater-than tests checked from the top. Example: level 5 gives 8,
        /// 6 gives 10, 11 through 20 give 12, 21 through 40 give 14, and 61 and above give 20.
        /// </summary>
        public static float GetAllyDeathTime(LevelCharacter ally)
        {
            float deathTime = 8f;
            if (ally.CharLevel > 60)
            {
                deathTime = 20f;
            }
            else if (ally.CharLevel > 50)
            {
                deathTime = 18f;
            }
            else if (ally.CharLevel > 40)
            {
                deathTime = 16f;
            }
            else if (ally.CharLevel > 20)
            {
                deathTime = 14f;
            }
            else if (ally.CharLevel > 10)
            {
                deathTime = 12f;
            }
            else if (ally.CharLevel > 5)
            {
                deathTime = 10f;
            }

            return deathTime;
        }

        /// <summary>
        /// All three costs stay 0 with no active act or in act 1. Act 2 costs 5/5/8, and act 3 and
        /// later cost 10/10/15, so resetting both together is cheaper than the two resets apart.
        /// </summary>
        public static void GetRespectCosts(out int statsCost, out int skillsCost, out int statsAndSkillsCost)
        {
            statsCost = 0;
            skillsCost = 0;
            statsAndSkillsCost = 0;

            if (XQContext.ActiveAct != null)
            {
                if (XQContext.ActiveAct.ActNumber == 2)
                {
                    statsCost = 5;
                    skillsCost = statsCost;
                    statsAndSkillsCost = 8;
                }
                else if (XQContext.ActiveAct.ActNumber >= 3)
                {
                    statsCost = 10;
                    skillsCost = statsCost;
                    statsAndSkillsCost = 15;
                }
            }
        }

        /// <summary>
        /// Gold cost is a quarter of the item's gold value, truncated, and arcanes rise with
        /// rarity.
        /// </summary>
        public static void GetIdentifyItemCosts(GameCardEquipment equip, out int goldCost, out int arcanesCost)
        {
            goldCost = (int)(equip.GoldCost * 0.25f);
            if (goldCost > 10)
            {
                // Above 10, the cost is rounded down to a multiple of 5. Example: GoldCost 130
                // gives 32, which becomes 30; GoldCost 44 gives 11, which becomes 10.
                goldCost = goldCost - (goldCost % 5);
            }

            // One arcane base plus the rarity rank: Uncommon costs 2 and Unique costs 6, and other
            // rarities keep 1.
            arcanesCost = 1;
            if (equip.Rarity == XQConsts.EquipRarities.B_Uncommon)
            {
                arcanesCost += 1;
            }
            else if (equip.Rarity == XQConsts.EquipRarities.C_Rare)
            {
                arcanesCost += 2;
            }
            else if (equip.Rarity == XQConsts.EquipRarities.D_Heroic)
            {
                arcanesCost += 3;
            }
            else if (equip.Rarity == XQConsts.EquipRarities.E_Legendary)
            {
                arcanesCost += 4;
            }
            else if (equip.Rarity == XQConsts.EquipRarities.F_Unique)
            {
                arcanesCost += 5;
            }
        }

        /// <summary>
        /// Level 1 or lower costs a flat 1000 gold; above that the cost is 5000 per level past the
        /// first, so level 3 costs 10000. Enchanting never costs arcanes.
        /// </summary>
        public static void GetEnchantSocketsCosts(EquipmentAffix affix, out int goldCost, out int arcanesCost)
        {
            if (affix.Level <= 1)
            {
                goldCost = 1000;
            }
            else
            {
                goldCost = (affix.Level - 1) * 5000;
            }

            arcanesCost = 0;
        }

        /// <summary>
        /// Extraction costs no gold and one arcane per affix level, with a minimum of 1 for level 0
        /// or negative levels.
        /// </summary>
        public static void GetExtractSocketsCosts(EquipmentAffix affix, out int goldCost, out int arcanesCost)
        {
            goldCost = 0;
            arcanesCost = affix.Level;
            if (arcanesCost <= 0)
            {
                arcanesCost = 1;
            }
        }
    }
}
