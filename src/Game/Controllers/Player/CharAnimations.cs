/*
 * Holds per-animation timing, weapon-trail, trail-offset and sound-effect settings for one
 * character and answers lookups either by animation name or by attack slot. One of the two Init
 * overloads must run before any getter is used. Both overloads first read clip lengths from the
 * override controller into BaseLengths. They then fill the other four tables, either from an Enemy
 * (its own values with fallbacks) or from the equipped item's animation category (hard-coded
 * values). Slot-based getters map an attack option and a ranged flag to a name such as Attack2 or
 * AttackRange1, then use the name-based lookups, substituting a fallback and logging where a value
 * is missing.
 */
using UnityEngine;



namespace Zenvodor.XQuestARPG1.Game.Controllers.Player {
    using Zenvodor.XQuestARPG1.Controllers.Enemies;
    using Zenvodor.XQuestARPG1.Domain.Cards;
    using System.Collections.Generic;
  using Zenvodor.XQuestARPG1.Domain.Chars;

    public class CharAnimations {
    /// <summary>
    /// Clip lengths in seconds, keyed by clip name. Only positive lengths are kept, and the first
    /// clip with a given name wins.
    /// </summary>
    Dictionary<string, float> BaseLengths;
    /// <summary>
    /// Target durations per animation name, stored under the same keys as BaseLengths. A missing
    /// entry reads as 0 through GetTargetLength(string).
    /// </summary>
    Dictionary<string, float> TargetLengths;
    /// <summary>
    /// Trail direction codes per animation name. GetTrailDirection(int, bool) falls back to "RL"
    /// when an entry is missing.
    /// </summary>
    Dictionary<string, string> TrailDirections;
    /// <summary>
    /// Trail offsets per animation name. Only the equipment path adds entries (Attack3 for Sword1H
    /// and Mace2H); other names read as Vector3.zero.
    /// </summary>
    Dictionary<string, Vector3> TrailOffsets;
    /// <summary>
    /// Weapon sound names per animation name. CharSounds.InitWeaponEffects turns them into clip
    /// paths under Sounds/Sfx/Weapons.
    /// </summary>
    Dictionary<string, string> SfxTypes;


    public CharAnimations() {}

    /// <summary>
    /// Enemy setup. Base lengths must be read first because AddEnemyTargetLength falls back to
    /// BaseLengths.
    /// </summary>
    public void Init(EnemyController enemyController, AnimatorOverrideController controller, Enemy enemy)
    {
      InitBaseLengths(controller);
      InitEnemyParams(enemy);
    }

    /// <summary>
    /// Recreates all four tables, so a second Init replaces earlier values. Enemies get melee
    /// Attack1–3 and ranged AttackRange1–3 but no Attack4, so Attack4 lookups for an enemy fall
    /// through to the slot getters' defaults.
    /// </summary>
    private void InitEnemyParams(Enemy enemy) {
      TrailDirections = new Dictionary<string, string>();
      TrailOffsets = new Dictionary<string, Vector3>();
      TargetLengths = new Dictionary<string, float>();
      SfxTypes = new Dictionary<string, string>();


      this.AddEnemyTargetLength(TargetLengths, enemy, "Attack1");
      this.AddEnemyTargetLength(TargetLengths, enemy, "Attack2");
      this.AddEnemyTargetLength(TargetLengths, enemy, "Attack3");
      this.AddEnemyTargetLength(TargetLengths, enemy, "AttackRange1");
      this.AddEnemyTargetLength(TargetLengths, enemy, "AttackRange2");
      this.AddEnemyTargetLength(TargetLengths, enemy, "AttackRange3");

      // Only the three melee attacks get trail directions. Ranged slots end up with the "RL"
      // fallback in GetTrailDirection(int, bool), and TrailOffsets stays empty on this path.
      this.AddEnemyTrailDirection(TrailDirections, enemy, "Attack1", "RL");
      this.AddEnemyTrailDirection(TrailDirections, enemy, "Attack2", "LR_UD");
      this.AddEnemyTrailDirection(TrailDirections, enemy, "Attack3", "LR");

      this.AddEnemyWeaponSfx(SfxTypes, enemy, "Attack1", "Short1");
      this.AddEnemyWeaponSfx(SfxTypes, enemy, "Attack2", "Short2");
      this.AddEnemyWeaponSfx(SfxTypes, enemy, "Attack3", "Short3");
      this.AddEnemyWeaponSfx(SfxTypes, enemy, "AttackRange1", "Bow2");
      this.AddEnemyWeaponSfx(SfxTypes, enemy, "AttackRange2", "Bow2");
      this.AddEnemyWeaponSfx(SfxTypes, enemy, "AttackRange3", "Bow2");
    }

    /// <summary>
    /// Uses the enemy's own sound name when its table has the key; otherwise uses the given
    /// default. A null enemy table counts as missing. Dictionary.Add throws on a duplicate key, so
    /// each animation name may be passed only once per Init.
    /// </summary>
    private void AddEnemyWeaponSfx(Dictionary<string, string> sfxTypes, Enemy enemy, string animation, string defaultValue)
    {
      if (enemy.SfxTypes != null && enemy.SfxTypes.ContainsKey(animation)) {
        sfxTypes.Add(animation, enemy.SfxTypes[animation]);
      } else {
        sfxTypes.Add(animation, defaultValue);
      }
    }

    /// <summary>
    /// Resolves the length in three steps: the enemy's override, then the clip's own length from
    /// BaseLengths, then 1 second with an error log. For example, with no override and a 1.2 s
    /// Attack1 clip, the result is 1.2.
    /// </summary>
    private void AddEnemyTargetLength(Dictionary<string, float> targetLengths, Enemy enemy, string animation)
    {
      if (enemy.TargetLengths != null && enemy.TargetLengths.ContainsKey(animation)) {
        targetLengths.Add(animation, enemy.TargetLengths[animation]);
      } else if (BaseLengths.ContainsKey(animation)) {
        targetLengths.Add(animation, BaseLengths[animation]);
      } else {
        Debug.LogError("TARGET LENGTH NOT AVAILABLE FOR ENEMY ANIMATION: " + animation);
        targetLengths.Add(animation, 1f);
      }
    }

    /// <summary>
    /// Same fallback pattern as AddEnemyWeaponSfx: the enemy's own direction if present, otherwise
    /// the default.
    /// </summary>
    private void AddEnemyTrailDirection(Dictionary<string, string> trailDirs, Enemy enemy, string animation, string defaultValue)
    {
      if (enemy.TrailDirections != null && enemy.TrailDirections.ContainsKey(animation)) {
        trailDirs.Add(animation, enemy.TrailDirections[animation]);
      } else {
        trailDirs.Add(animation, defaultValue);
      }
    }

    /// <summary>
    /// Player setup from equipment. It uses the same order as the enemy overload, although here the
    /// tables do not read BaseLengths.
    /// </summary>
    public void Init(AnimatorOverrideController controller, GameCardEquipment equip) {
      this.InitBaseLengths(controller);
      this.InitEquipmentParams(equip);
    }

    /// <summary>
    /// Collects lengths from the controller's clips. Null and zero-length clips are skipped, so
    /// GetBaseLength returns 1 for them.
    /// </summary>
    private void InitBaseLengths(AnimatorOverrideController controller)
    {
      BaseLengths = new Dictionary<string, float>();

      foreach (AnimationClip clip in controller.animationClips) {
        if (clip != null) {
          string name = clip.name;
          float length = clip.length;
          if (length > 0 && !BaseLengths.ContainsKey(name)) {
            BaseLengths.Add(name, length);
          }
        }
      }
    }

    /// <summary>
    /// The tables are emptied before the null check, so with no equipment every name lookup returns
    /// its empty default. Each category fills only the slots it uses; for example, Bow sets
    /// AttackRange1 (0.86) and Attack1 (0.92) but no trail directions. An unknown category leaves
    /// all tables empty, the same as null.
    /// </summary>
    private void InitEquipmentParams(GameCardEquipment equip)
    {
      TargetLengths = new Dictionary<string, float>();
      TrailDirections = new Dictionary<string, string>();
      TrailOffsets = new Dictionary<string, Vector3>();
      SfxTypes = new Dictionary<string, string>();
      if (equip == null) return;

      if (equip.AnimationCategory == "Sword1H") {
        TargetLengths.Add("Attack1", 0.8F);
        TrailDirections.Add("Attack1", "RL");
        SfxTypes.Add("Attack1", "Short1");

        TargetLengths.Add("Attack2", 0.8F);
        TrailDirections.Add("Attack2", "LR");
        SfxTypes.Add("Attack2", "Short2");

        TargetLengths.Add("Attack3", 0.92F);
        TrailDirections.Add("Attack3", "LR_UD2");
        SfxTypes.Add("Attack3", "Short3");
        // Shifts the trail forward along z for this swing only.
        TrailOffsets.Add("Attack3", new Vector3(0f, 0f, 0.5f));

        TargetLengths.Add("Attack4", 1.15F);
        TrailDirections.Add("Attack4", "UD_L2");
        SfxTypes.Add("Attack4", "Short3");

        TargetLengths.Add("AttackRange1", 0.8F);
        SfxTypes.Add("AttackRange1", "Short1");

        TargetLengths.Add("AttackRange2", 0.8F);
        SfxTypes.Add("AttackRange2", "Short2");

        TargetLengths.Add("AttackRange3", 0.8F);
        SfxTypes.Add("AttackRange3", "Short3");

        // Non-attack animations such as Roll-Forward and Block also get target lengths, so they
        // can be looked up by name.
        TargetLengths.Add("Roll-Forward", 1.15F);
      } else if (equip.AnimationCategory == "Axe2H") {
        TargetLengths.Add("Attack1", 1.15F);
        TrailDirections.Add("Attack1", "RL");
        SfxTypes.Add("Attack1", "Med1");

        TargetLengths.Add("Attack2", 1.15F);
        TrailDirections.Add("Attack2", "LR");
        SfxTypes.Add("Attack2", "Med2");

        TargetLengths.Add("Attack3", 1.15F);
        TrailDirections.Add("Attack3", "UD_R");
        SfxTypes.Add("Attack3", "Med3");

        TargetLengths.Add("Block", 1.15F);
      } else if (equip.AnimationCategory == "Mace1H") {
        TargetLengths.Add("Attack1", 0.8F);
        TrailDirections.Add("Attack1", "RL_UD");
        SfxTypes.Add("Attack1", "Short1");

        TargetLengths.Add("Attack2", 0.8F);
        TrailDirections.Add("Attack2", "LR_UD");
        SfxTypes.Add("Attack2", "Short2");

        TargetLengths.Add("Attack3", 0.8F);
        TrailDirections.Add("Attack3", "UD_R");
        SfxTypes.Add("Attack3", "Short3");
      } else if (equip.AnimationCategory == "Mace2H") {
        TargetLengths.Add("Attack1", 1.15F);
        TrailDirections.Add("Attack1", "RL");
        SfxTypes.Add("Attack1", "Med1");

        TargetLengths.Add("Attack2", 1.15F);
        TrailDirections.Add("Attack2", "RL_UD");
        SfxTypes.Add("Attack2", "Med2");

        TargetLengths.Add("Attack3", 1.15F);
        TrailDirections.Add("Attack3", "UD_R");
        SfxTypes.Add("Attack3", "Med3");
        TrailOffsets.Add("Attack3", new Vector3(0f, 0f, 0.5f));

        TargetLengths.Add("Block", 1.15F);

        TargetLengths.Add("Roll-Forward", 1.15F);
      } else if (equip.AnimationCategory == "Sword2H") {
        TargetLengths.Add("Attack1", 1.03F);
        TrailDirections.Add("Attack1", "RL_UD");
        SfxTypes.Add("Attack1", "Short1");

        TargetLengths.Add("Attack2", 1.03F);
        TrailDirections.Add("Attack2", "LR");
        SfxTypes.Add("Attack2", "Short2");

        TargetLengths.Add("Attack3", 1.03F);
        TrailDirections.Add("Attack3", "UD_R");
        SfxTypes.Add("Attack3", "Short3");

        TargetLengths.Add("Roll-Forward", 1.15F);
      } else if (equip.AnimationCategory == "Bow") {
        TargetLengths.Add("AttackRange1", 0.86F);
        SfxTypes.Add("AttackRange1", "Bow1");

        TargetLengths.Add("Attack1", 0.92F);
        SfxTypes.Add("Attack1", "Short1");
      } else if (equip.AnimationCategory == "Staff2H") {
        TargetLengths.Add("Attack1", 1.03F);
        TrailDirections.Add("Attack1", "RL");
        SfxTypes.Add("Attack1", "Med1");

        TargetLengths.Add("Attack2", 1.03F);
        TrailDirections.Add("Attack2", "LR");
        SfxTypes.Add("Attack2", "Med2");

        TargetLengths.Add("Attack3", 1.03F);
        TrailDirections.Add("Attack3", "RL_UD");
        SfxTypes.Add("Attack3", "Med3");
      } else if (equip.AnimationCategory == "Staff1H") {
        TargetLengths.Add("AttackRange1", 0.98F);
        // CharSounds.InitWeaponEffects skips "NA", so this slot loads no weapon clip.
        SfxTypes.Add("AttackRange1", "NA");

        TargetLengths.Add("Attack1", 0.92F);
        SfxTypes.Add("Attack1", "Short1");
      }
    }

    /// <summary>
    /// Returns 0 to mean "not set". GetTargetLength(int, bool) turns that into 1 with an error log.
    /// </summary>
    public float GetTargetLength(string animName)
    {
      if (TargetLengths.ContainsKey(animName)) return TargetLengths[animName];
      return 0f;
    }

    /// <summary>
    /// Unknown names return 1 second, never 0.
    /// </summary>
    public float GetBaseLength(string animName)
    {
      if (BaseLengths.ContainsKey(animName)) return BaseLengths[animName];
      return 1f;
    }

    public string GetTrailDirection(string animName)
    {
      if (TrailDirections.ContainsKey(animName)) return TrailDirections[animName];
      return string.Empty;
    }

    public string GetSfxType(string animName)
    {
      if (SfxTypes.ContainsKey(animName)) return SfxTypes[animName];
      return string.Empty;
    }

    public Vector3 GetTrailOffset(string animName)
    {
      if (TrailOffsets.ContainsKey(animName)) return TrailOffsets[animName];
      return Vector3.zero;
    }

    /// <summary>
    /// Maps slots 0–3 to Attack1–Attack4 for melee and slots 0–2 to AttackRange1–3 for ranged.
    /// Because GetBaseLength(string) never returns 0, the zero check fires only for unmapped slots,
    /// for example (3, true) or (-1, false), and then returns 1 after logging.
    /// </summary>
    public float GetBaseLength(int attackOption, bool isRanged)
    {
      float res = 0f;
      if (!isRanged) {
        if (attackOption == 0) {
          res = this.GetBaseLength("Attack1");
        } else if (attackOption == 1) {
          res = this.GetBaseLength("Attack2");
        } else if (attackOption == 2) {
          res = this.GetBaseLength("Attack3");
        } else if (attackOption == 3) {
          res = this.GetBaseLength("Attack4");
        }
      } else {
        if (attackOption == 0) {
          res = this.GetBaseLength("AttackRange1");
        } else if (attackOption == 1) {
          res = this.GetBaseLength("AttackRange2");
        } else if (attackOption == 2) {
          res = this.GetBaseLength("AttackRange3");
        }
      }
      if (res == 0f) {
        Debug.LogError("== ERROR BASE LENGTH NOT FOUND FOR ATTACK OPTION: " + attackOption);
        return 1f;
      }
      return res;
    }

    /// <summary>
    /// Uses the same slot mapping as GetBaseLength(int, bool). Here the zero check also catches
    /// names missing from TargetLengths. For example, Bow equipment with (1, true) maps to
    /// AttackRange2, which is not in the table, so the method logs and returns 1.
    /// </summary>
    public float GetTargetLength(int attackOption, bool isRanged)
    {
      float res = 0f;
      if (!isRanged) {
        if (attackOption == 0) {
          res = this.GetTargetLength("Attack1");
        } else if (attackOption == 1) {
          res = this.GetTargetLength("Attack2");
        } else if (attackOption == 2) {
          res = this.GetTargetLength("Attack3");
        } else if (attackOption == 3) {
          res = this.GetTargetLength("Attack4");
        }
      } else {
        if (attackOption == 0) {
          res = this.GetTargetLength("AttackRange1");
        } else if (attackOption == 1) {
          res = this.GetTargetLength("AttackRange2");
        } else if (attackOption == 2) {
          res = this.GetTargetLength("AttackRange3");
        }
      }
      if (res == 0f) {
        Debug.LogError("TARGET LENGTH CANNOT BE FOUND FOR ATTACK OPTION: " + attackOption + " " + isRanged);
        return 1;
      }
      return res;
    }

    /// <summary>
    /// Single slot-to-name table shared by the trail, sfx and offset getters. It returns an empty
    /// string for slots outside the ranges.
    /// </summary>
    public string GetAnimation(int attackOption, bool isRanged)
    {
      if (!isRanged) {
        if (attackOption == 0) {
          return "Attack1";
        } else if (attackOption == 1) {
          return "Attack2";
        } else if (attackOption == 2) {
          return "Attack3";
        } else if (attackOption == 3) {
          return "Attack4";
        }
      } else {
        if (attackOption == 0) {
          return "AttackRange1";
        } else if (attackOption == 1) {
          return "AttackRange2";
        } else if (attackOption == 2) {
          return "AttackRange3";
        }
      }
      return string.Empty;

    }

    /// <summary>
    /// Returns "RL" with an error log when the slot has no name or the name has no direction, as
    /// with every ranged slot.
    /// </summary>
    public string GetTrailDirection(int attackOption, bool isRanged)
    {
      var path = string.Empty;
      var animation = this.GetAnimation(attackOption, isRanged);
      if (!string.IsNullOrEmpty(animation)) path = this.GetTrailDirection(animation);
      if (string.IsNullOrEmpty(path)) {
        Debug.LogError("== ERROR TRAIL DIRECTION NOT FOUND FOR ATTACK OPTION: " + attackOption);
        return "RL";
      }
      return path;
    }

    /// <summary>
    /// Unlike the trail getter, this has no fallback value: an empty string is returned after the
    /// log, and InitWeaponEffects skips it.
    /// </summary>
    public string GetSfx(int attackOption, bool isRanged)
    {
      var path = string.Empty;
      var animation = this.GetAnimation(attackOption, isRanged);
      if (!string.IsNullOrEmpty(animation)) path = this.GetSfxType(animation);
      if (string.IsNullOrEmpty(path))
        Debug.LogError("== ERROR SFX NOT FOUND FOR ATTACK OPTION: " + attackOption);
      return path;
    }

    /// <summary>
    /// No logging here; a missing offset yields Vector3.zero.
    /// </summary>
    public Vector3 GetTrailOffset(int attackOption, bool isRanged)
    {
      var path = Vector3.zero;
      var animation = this.GetAnimation(attackOption, isRanged);
      if (!string.IsNullOrEmpty(animation)) path = this.GetTrailOffset(animation);
      return path;
    }
  }
}
