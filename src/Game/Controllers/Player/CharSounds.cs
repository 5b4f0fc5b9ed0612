/*
 * Owns one character's audio. The constructor removes any AudioSource components already on the
 * character's object and adds one source per sound role, so a weapon swing, a cry and a spell can
 * overlap. Clips come by path from the scene pool under Sounds/Sfx. Attack, hurt and death
 * variants are found by probing numbered names until one is missing. Every Play method checks the
 * sound setting and IsPaused and turns exceptions into a debug log. InitWeaponEffects is a
 * separate call and must come after the controller's animations are set up, because it reads sound
 * names from controller.animations.
 */
using Zenvodor.XQuestARPG1.Common;
namespace Zenvodor.XQuestARPG1.Game.Controllers.Player {
    using Common;
    using Zenvodor.XQuestARPG1.Game.Scenes;
    using System.Collections.Generic;
    using UnityEngine;
    using Utilities;

    public class CharSounds {

    AudioSource steps;
    AudioSource hurtDeath;
    AudioSource impact1;
    AudioSource weapon;
    AudioSource spells1;
    AudioSource spells2;
    AudioSource others;
    AudioSource attack;
    List<AudioClip> hurtClips;
    /// <summary>
    /// Count of death clips found. The clips are not kept; PlayDeathSfx fetches one by number from
    /// the pool each time.
    /// </summary>
    int deathVariants;
    string deathPrefix;
    string charFolder;
    string tauntClipName;
    List<AudioClip> attackClips;
    List<AudioClip> weaponClips;
    /// <summary>
    /// Set through SetPaused so that pausing also stops sounds. While it is true, Update and the
    /// Play methods do nothing.
    /// </summary>
    public bool IsPaused;


    public CharSounds(CharBaseController controller) {
      // Clears sources left on the object before adding a fresh set.
      AudioSource[] previousAudios = controller.gameObject.GetComponents<AudioSource>();
      foreach (var item in previousAudios) {
        AudioSource.Destroy(item);
      }

      if (controller.Char != null) {
        // Each role gets its own volume, with one value for the hero and another for every other
        // character.
        bool isHero = controller.Char.CharType == XQConsts.CharTypes.Hero;
        this.weapon = this.AddAudioSource(controller, isHero ? 0.7F : 0.6F);
        this.spells1 = this.AddAudioSource(controller, isHero ? 1F : 0.7F);
        this.spells2 = this.AddAudioSource(controller, isHero ? 1F : 0.7F);
        this.others = this.AddAudioSource(controller, isHero ? 1F : 0.7F);
        this.attack = this.AddAudioSource(controller, isHero ? 0.8F : 0.7F);
        this.hurtDeath = this.AddAudioSource(controller, isHero ? 0.6F : 0.8F);
        this.impact1 = this.AddAudioSource(controller, isHero ? 0.6F : 1F);
        // Only heroes get a looping steps source. For others, steps stays null, and Update, Stop
        // and StopStepsSounds skip it.
        if (isHero) this.InitStepsEffects(controller);
        this.InitCharEffects(controller);
      } else {
        // No sources or clip lists are created in this case.
        LogHelper.LogDebug("Char is not set when CharSounds is prepared!");
      }
    }

    /// <summary>
    /// Hero sources are 2D (spatialBlend 0) and play without distance falloff. Other characters are
    /// fully 3D, with minDistance 10 and maxDistance 100.
    /// </summary>
    private AudioSource AddAudioSource(CharBaseController controller, float volume)
    {
      AudioSource res = controller.gameObject.AddComponent<AudioSource>();
      res.playOnAwake = false;
      res.loop = false;
      if (controller.Char.CharType == XQConsts.CharTypes.Hero) {
        res.spatialBlend = 0f;
      } else {
        res.spatialBlend = 1f;
        res.minDistance = 10f;
        res.maxDistance = 100f;
      }
      res.volume = volume;
      return res;
    }

    /// <summary>
    /// Pausing stops the playing sources; unpausing only clears the flag and restarts nothing.
    /// </summary>
    public void SetPaused(bool paused)
    {
      this.IsPaused = paused;
      if (this.IsPaused) {
        this.Stop();
      }
    }

    /// <summary>
    /// Stops each source that exists and is playing; any exception is ignored.
    /// </summary>
    public void Stop()
    {
      try {
        if (this.steps != null && this.steps.isPlaying) {
          this.steps.Stop();
        }
        if (this.hurtDeath != null && this.hurtDeath.isPlaying) {
          this.hurtDeath.Stop();
        }
        if (this.impact1 != null && this.impact1.isPlaying) {
          this.impact1.Stop();
        }
        if (this.weapon != null && this.weapon.isPlaying) {
          this.weapon.Stop();
        }
        if (this.spells1 != null && this.spells1.isPlaying) {
          this.spells1.Stop();
        }
        if (this.spells2 != null && this.spells2.isPlaying) {
          this.spells2.Stop();
        }
        if (this.others != null && this.others.isPlaying) {
          this.others.Stop();
        }
      } catch {}
    }

    public void StopStepsSounds()
    {
      try {
        if (this.steps != null && this.steps.isPlaying) {
          this.steps.Stop();
        }
      } catch {}
    }

    private void InitStepsEffects(CharBaseController controller) {
      this.steps = this.AddAudioSource(controller, 0.55f);
      // Looping lets Update start the clip once and leave it running while the character moves.
      this.steps.loop = true;
      this.steps.playOnAwake = false;
      this.steps.volume = 0.55f;
      if (!string.IsNullOrEmpty(controller.Char.SfxSteps)) {
        AudioClip clip = GameScene.Instance.Pool.GetAudioClip("Sounds/Sfx/Steps/" + controller.Char.SfxSteps);
        if (clip != null) {
          this.steps.clip = clip;
        } else {
          LogHelper.LogDebug("Steps SFX not found: " + controller.Char.SfxSteps);
        }
      } else {
        LogHelper.LogDebug("Steps SFX not set for controller: " + controller.gameObject.name);
      }
    }

    /// <summary>
    /// Only horizontal movement counts (x or z nonzero), so a purely vertical velocity stops the
    /// steps. Play is called only when the clip is not already playing, so repeated calls while
    /// moving do not restart the loop.
    /// </summary>
    public void Update(Vector3 velocity)
    {
      try {
        if (XQContext.Settings.IsSoundOn && !this.IsPaused && this.steps != null) {
          if (velocity.x != 0f || velocity.z != 0f) {  // Walking step sound
            if (!this.steps.isPlaying) {
              this.steps.Play();
            }
          } else if (this.steps.isPlaying) {
            this.steps.Stop();
          }
        }
      } catch (System.Exception e) {
        LogHelper.LogDebug("SFX ERROR: " + e);
      }
    }

    /// <summary>
    /// In the tutorial the hero keeps only the taunt name and gets empty attack and hurt lists and
    /// zero death variants. No folder is set in that case.
    /// </summary>
    private void InitCharEffects(CharBaseController controller) {

      this.tauntClipName = controller.Char.SfxTaunt;

      if (!XQContext.IsTutorial || !controller.IsCharHero) {
        this.charFolder = "Enemies";
        if (controller.IsCharHero) {
          this.charFolder = "Hero";
        } else if (controller.IsCharAlly) {
          this.charFolder = "Ally";
        }

        // A null, empty or "NA" attack prefix leaves attackClips empty.
        string prefix = controller.Char.SfxAttackName;
        this.attackClips = new List<AudioClip>();
        if (!string.IsNullOrEmpty(prefix) && prefix != "NA") {
          // Probes prefix1, prefix2 and so on until the pool returns null, so variants must be
          // numbered from 1 without gaps. For example, clips ending in 1 and 2 with no 3 give two
          // clips.
          while (true) {
            AudioClip clip = GameScene.Instance.Pool.GetAudioClip("Sounds/Sfx/" + this.charFolder + "/" + prefix + (this.attackClips.Count + 1));
            if (clip != null) {
              this.attackClips.Add(clip);
            } else {
              break;
            }
          }
        }

        prefix = controller.Char.SfxHurtName;
        this.hurtClips = new List<AudioClip>();
        // A hurt prefix of "NA" disables hurt sounds. Otherwise the same numbered probing as for
        // attacks applies.
        if (prefix != "NA") {
          while (true) {
            AudioClip clip = GameScene.Instance.Pool.GetAudioClip("Sounds/Sfx/" + this.charFolder + "/" + prefix + (this.hurtClips.Count + 1));
            if (clip != null) {
              this.hurtClips.Add(clip);
            } else {
              break;
            }
          }
          if (this.hurtClips.Count == 0) {
            LogHelper.LogDebug("There are no Hurt SFX clips for folder: " + this.charFolder + "/" + prefix);
          }
        }

        this.deathPrefix = controller.Char.SfxDeathName;
        this.deathVariants = 0;
        // Death clips are only counted here; PlayDeathSfx rebuilds the path from deathPrefix and a
        // random number.
        if (this.deathPrefix != "NA") {
          while (true) {
            AudioClip clip = GameScene.Instance.Pool.GetAudioClip("Sounds/Sfx/" + this.charFolder + "/" + this.deathPrefix + (this.deathVariants + 1));
            if (clip != null) {
              this.deathVariants++;
            } else {
              break;
            }
          }
          if (this.deathVariants == 0) {
            LogHelper.LogDebug("There are no Death SFX clips for folder: " + this.charFolder + "/" + this.deathPrefix);
          }
        }
      } else {
        this.attackClips = new List<AudioClip>();
        this.deathVariants = 0;
        this.hurtClips = new List<AudioClip>();
      }
    }

    /// <summary>
    /// Plays a random hurt clip when XQGameContext.RndPct(70) passes. It never interrupts whatever
    /// is already on the shared hurtDeath source, including a death clip.
    /// </summary>
    public void PlayHurtSfx()
    {
      try {
        if (XQContext.Settings.IsSoundOn && !this.IsPaused) {
          if (this.hurtClips != null && this.hurtClips.Count > 0) {
            if (!this.hurtDeath.isPlaying && XQGameContext.RndPct(70)) {
              this.hurtDeath.clip = this.hurtClips[XQGameContext.Rnd.Next(this.hurtClips.Count)];
              this.hurtDeath.Play();
            }
          }
        }
      } catch(System.Exception e) {
        LogHelper.LogDebug("SFX ERROR: " + e);
      }
    }

    /// <summary>
    /// Builds a numbered clip name from one of four families chosen by the ranged and death flags,
    /// then plays it on impact1, stopping any impact already playing.
    /// </summary>
    public void PlayImpactSfx(bool isRanged, bool isDeath)
    {
      try {
        if (XQContext.Settings.IsSoundOn && !this.IsPaused) {
          var audio = this.impact1;
          var name = string.Empty;
          if (isDeath) {
            if (isRanged) {
              name = "Stab_Death" + XQGameContext.Rnd.Next(1, 4);
            } else {
              name = "Impact_Death" + XQGameContext.Rnd.Next(1, 6);
            }
          } else {
            if (isRanged) {
              name = "Stab_Hit" + XQGameContext.Rnd.Next(1, 3);
            } else {
              name = "Impact_Hit" + XQGameContext.Rnd.Next(1, 7);
            }
          }
          if (audio.isPlaying) {
            audio.Stop();
          }
          // Queries the pool only when the chosen name differs from the loaded clip, so repeating
          // a variant reuses it. If the clip is missing, the previously loaded clip stays and
          // plays instead.
          if (audio.clip == null || audio.clip.name != name) {
            AudioClip clip = GameScene.Instance.Pool.GetAudioClip("Sounds/Sfx/Impact/" + name);
            if (clip != null) {
              audio.clip = clip;
            } else {
              LogHelper.LogDebug("IMPACT CLIP NOT FOUND: " + name);
            }
          }
          if (audio.clip != null) {
            audio.Play();
          }
        }
      } catch(System.Exception e) {
          LogHelper.LogDebug("SFX ERROR: " + e);
      }
    }

    /// <summary>
    /// Stops any hurt clip first, so the death sound is never blocked by a cry on the shared
    /// source.
    /// </summary>
    public void PlayDeathSfx()
    {
      try {
        if (XQContext.Settings.IsSoundOn && !this.IsPaused) {
          if (this.deathVariants > 0) {
            if (this.hurtDeath.isPlaying) {
              this.hurtDeath.Stop();
            }

            int index = XQGameContext.Rnd.Next(this.deathVariants);
            AudioClip clip = GameScene.Instance.Pool.GetAudioClip("Sounds/Sfx/" + this.charFolder + "/" + this.deathPrefix + (index + 1));
            this.hurtDeath.clip = clip;
            this.hurtDeath.Play();
          }
        }
      } catch (System.Exception e) {
        LogHelper.LogDebug("SFX ERROR: " + e);
      }
    }

    /// <summary>
    /// Builds weapon clips for slots 0 to MaxAttackOptions - 1 from the animation table's sound
    /// names. Slots whose name is empty or "NA", or whose clip is missing, add nothing, so later
    /// clips shift down one index.
    /// </summary>
    public void InitWeaponEffects(CharBaseController controller)
    {
      this.weaponClips = new List<AudioClip>();
      if (controller.Char.Weapon != null) {
        var attackOptions = controller.MaxAttackOptions;
        var isRanged = controller.Char.Weapon.IsRanged;
        for (int i=0;i<attackOptions;i++) {
          string attackType = controller.animations.GetSfx(i, isRanged);
          if (!string.IsNullOrEmpty(attackType) && attackType != "NA") {
            AudioClip clip = GameScene.Instance.Pool.GetAudioClip("Sounds/Sfx/Weapons/" + attackType);
            if (clip != null) {
              weaponClips.Add(clip);
            } else {
              LogHelper.LogDebug("Weapons SFX not found: " + attackType);
            }
          }
        }
      }
    }

    public void PlayAttackSfx(int attackOption, bool isRanged)
    {
      try {
        if (XQContext.Settings.IsSoundOn && !this.IsPaused) {
          if (this.weaponClips != null && this.weaponClips.Count > 0) {
            // Slots past the end of weaponClips use the first clip; for example, with three clips,
            // slot 3 plays clip 0.
            if (attackOption >= this.weaponClips.Count) {
              attackOption = 0;
            }
            if (this.weapon.isPlaying) {
              this.weapon.Stop();
            }
            AudioClip clip = this.weaponClips[attackOption];
            this.weapon.clip = clip;
            this.weapon.Play();
          }
          if (this.attackClips != null && this.attackClips.Count > 0) {
            // Adds a voice line when Rnd.Next(101) is at most 30 and the attack source is free.
            int chance = 30;
            if (XQGameContext.Rnd.Next(101) <= chance && !this.attack.isPlaying) {
              int index = XQGameContext.Rnd.Next(this.attackClips.Count);
              AudioClip clip = this.attackClips[index];
              this.attack.clip = clip;
              this.attack.Play();
            }
          }
        }
      } catch (System.Exception e) {
          LogHelper.LogDebug("SFX ERROR: " + e);
      }
    }

    public void PlaySpellSfx(string sfxName, bool isFemale)
    {
      try {
        if (XQContext.Settings.IsSoundOn && !this.IsPaused && !string.IsNullOrEmpty(sfxName)) {
          // A "*" in the name becomes F or M from isFemale, so one spell entry can name gendered
          // clips.
          sfxName = sfxName.Replace("*", isFemale ? "F" : "M");
          // Uses spells2 when spells1 is busy. If both are busy, spells2 is stopped and reused.
          AudioSource spellsSrc = this.spells1;
          if (this.spells1.isPlaying) {
            spellsSrc = this.spells2;
          }
          if (spellsSrc.isPlaying) {
            spellsSrc.Stop();
          }
          AudioClip clip = GameScene.Instance.Pool.GetAudioClip("Sounds/Sfx/Spells/" + sfxName);
          if (clip != null) {
            spellsSrc.clip = clip;
            spellsSrc.Play();
          } else {
            LogHelper.LogDebug("SPELLS CLIP NOT FOUND: " + sfxName);
          }
        }
      } catch (System.Exception e) {
          LogHelper.LogDebug("SFX ERROR: " + e);
      }
    }

    public void PlayTauntSfx()
    {
      try {
        if (XQContext.Settings.IsSoundOn && !this.IsPaused && !string.IsNullOrEmpty(this.tauntClipName)) {
          if (this.others.isPlaying) { // Play new Taunt even if already playing one.
            this.others.Stop();
          }
          // Loads the taunt from the folder chosen in InitCharEffects.
          AudioClip clip = GameScene.Instance.Pool.GetAudioClip("Sounds/Sfx/" + this.charFolder + "/" + this.tauntClipName);
          if (clip != null) {
            this.others.clip = clip;
            this.others.Play();
          }
        }
      } catch (System.Exception e) {
          LogHelper.LogDebug("SFX ERROR: " + e);
      }
    }
  }
}
