/*
 * Static helpers for gameplay visuals and audio on Unity objects: a layer-mask test, shader swaps
 * across a hierarchy's renderers, spell particle spawning, effect and UI sound setup, and light
 * probe blending. Spell effects are looked up by name from LevelPrefabs, instantiated, and
 * positioned relative to the casting character or to a transform. Non-weapon effects then go
 * through InitEffectSfx, which either removes the effect's audio or makes it 3D, depending on the
 * sound setting. AddSfxSource creates a 2D source that PlaySfx later fills with a clip loaded from
 * Resources. Errors in the particle, sound and probe helpers are caught and logged rather than
 * thrown.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

namespace Zenvodor.XQuestARPG1.Engine
{
    public class GameUtils
    {
        #region Collision and Mask
        /// <summary>
        /// Treats the mask as a bit set: OR-ing in the layer's bit leaves the mask unchanged only
        /// if that bit was already set. Layer 3 with mask 8 (bit 3) gives 8 | 8 == 8, which is
        /// true; with mask 4 it gives 12, which is false.
        /// </summary>
        public static bool LayerInMask(int layer, LayerMask mask)
        {
            return mask == (mask | (1 << layer));
        }
        #endregion

        #region Shader
        /// <summary>
        /// Swaps the stock mobile diffuse and bumped shaders for their Color variants on every
        /// renderer under parent, inactive ones included. Other shaders are left as they are, and
        /// each replacement shader is looked up once, before the loop.
        /// </summary>
        public static void ApplyMobileDiffuseColorShader(GameObject parent)
        {
            Shader mobileDiffuseColor = Shader.Find("Mobile/DiffuseColor");
            Shader mobileBumpedDiffuseColor = Shader.Find("Mobile/BumpedDiffuseColor");
            Shader mobileBumpedSpecularColor = Shader.Find("Mobile/BumpedSpecularColor");

            Renderer[] renderers = parent.GetComponentsInChildren<Renderer>(true);

            foreach (Renderer renderer in renderers)
            {
                // Reading renderer.material gives this renderer its own material instance, so the
                // swap does not change the shared material asset.
                if (renderer.material.shader.name == "Mobile/Diffuse")
                {
                    renderer.material.shader = mobileDiffuseColor;
                }
                else if (renderer.material.shader.name == "Mobile/Bumped Diffuse")
                {
                    renderer.material.shader = mobileBumpedDiffuseColor;
                }
                else if (renderer.material.shader.name == "Mobile/Bumped Specular")
                {
                    renderer.material.shader = mobileBumpedSpecularColor;
                }
            }
        }

        /// <summary>
        /// Puts the dissolve shader on renderers whose shader is one of the listed mobile,
        /// Color-variant, Standard or cutout legacy shaders. Because the true flag is not passed,
        /// only active renderers are visited.
        /// </summary>
        public static void ApplyMobileDissolveShader(GameObject parent)
        {
            Shader mobileDissolve = Shader.Find("Mobile/Dissolve");

            Renderer[] renderers = parent.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                if (renderer.material.shader.name == "Mobile/Diffuse" ||
                    renderer.material.shader.name == "Mobile/Bumped Diffuse" || renderer.material.shader.name == "Mobile/Bumped Specular" ||
                    renderer.material.shader.name == "Mobile/Bumped Specular" || renderer.material.shader.name == "Mobile/DiffuseColor" ||
                    renderer.material.shader.name == "Mobile/BumpedDiffuseColor" || renderer.material.shader.name == "Mobile/BumpedSpecularColor" ||
                    renderer.material.shader.name == "Standard" ||
                    renderer.material.shader.name == "Legacy Shaders/Transparent/Cutout/Bumped Diffuse" ||
                    renderer.material.shader.name == "Legacy Shaders/Transparent/Cutout/Diffuse"
                    )
                {
                    renderer.material.shader = mobileDissolve;
                }
            }
        }
        #endregion

        #region Effects
        public static List<GameObject> CreateSpellEffects(List<GameCardSpellParticle> effects, CharBaseController controller)
        {
            // Uses the character's own transform as the parent for attached effects.
            return CreateSpellEffects(effects, controller, controller.gameObject.transform);
        }

        /// <summary>
        /// Instantiates one object for each effect whose prefab is found and returns them in input
        /// order. Effects with no prefab are logged and skipped, and weapon effects that cannot be
        /// placed add nothing.
        /// </summary>
        public static List<GameObject> CreateSpellEffects(List<GameCardSpellParticle> effects, CharBaseController controller, Transform parentTransform)
        {
            List<GameObject> Objs = new List<GameObject>();

            foreach (GameCardSpellParticle effect in effects)
            {
                GameObject effPrefab = LevelPrefabs.GetSpellParticlePrefab(effect.EffectName);
                if (effPrefab != null)
                {
                    GameObject effectGameObj = null;

                    // Check if is a character weapon effect
                    if (effect.Position == GameCardSpell.ParticlePositions.Weapon)
                    {
                        // Is a hero?
                        if (controller is HeroController)
                        {
                            // Weapon effects need the hero's Weapon1. The effect sits at the
                            // parent's origin, and its particle shapes are bound to the weapon
                            // mesh. For a non-hero, or a hero without Weapon1, nothing is created.
                            HeroController hero = (HeroController)controller;
                            if (hero.Weapon1 != null)
                            {
                                effectGameObj = UnityEngine.Object.Instantiate(effPrefab, parentTransform);
                                effectGameObj.transform.localPosition = Vector3.zero;

                                // Only particles with shape in Mesh
                                UpdateParticleShapeMesh(effectGameObj, hero.Weapon1.gameObject);
                            }
                        }
                        else
                        {
                            LogHelper.LogDebug("ATTENTION! Trying to use a weapon effect on non hero character.");
                        }
                    }
                    else
                    {
                        // Instantiate using the follow/rotation from parent or not
                        if (effect.FollowTarget)
                        {
                            effectGameObj = UnityEngine.Object.Instantiate(effPrefab, parentTransform);
                        }
                        else
                        {
                            // Without FollowTarget the effect is unparented, so it stays where it
                            // spawned when the character moves.
                            effectGameObj = UnityEngine.Object.Instantiate(effPrefab);

                            // Check if we are considering the given transform rotation
                            if (effectGameObj.transform.localRotation == Quaternion.identity)
                                effectGameObj.transform.rotation = parentTransform.rotation;
                        }

                        // Init Sfx
                        InitEffectSfx(effectGameObj);

                        // Position
                        Vector3 newPosition = Vector3.zero;
                        if (effect.Position == GameCardSpell.ParticlePositions.Feet)
                        {
                            // Because the naim issue
                            var pointAdjust = 0.05f;

                            // Feet keeps the prefab's own offset and raises it by 0.05 units.
                            var actEffPos = effectGameObj.transform.localPosition;
                            newPosition = new Vector3(actEffPos.x,
                                effectGameObj.transform.localPosition.y + pointAdjust,
                                effectGameObj.transform.localPosition.z);
                        }
                        else if (effect.Position == GameCardSpell.ParticlePositions.MiddleRandom)
                        {
                            // MiddleRandom scatters the effect around the body. The x and z
                            // offsets are Rnd integers divided by ten, so a draw of -3 gives -0.3.
                            // The y offset is a fraction of the collider height, so a draw of 7 on
                            // a height of 2 gives 1.4.
                            float x = XQGameContext.Rnd.Next(-3, 3) / 10.0f;
                            float z = XQGameContext.Rnd.Next(-3, 3) / 10.0f;
                            float y = controller.ColliderHeight * (XQGameContext.Rnd.Next(6, 8) / 10.0f);
                            newPosition = new Vector3(x, y, z);
                        }
                        else if (effect.Position == GameCardSpell.ParticlePositions.TopOfHead)
                        {
                            float x = 0;
                            float z = 0;
                            // Places the effect just above the head, 5% over the collider height,
                            // so a height of 2 gives y = 2.1. Positions not handled above keep the
                            // zero offset, which is the character's origin.
                            float y = controller.ColliderHeight + (controller.ColliderHeight * 0.05f);
                            newPosition = new Vector3(x, y, z);
                        }

                        effectGameObj.transform.localPosition = newPosition;
                        // The offset is read in the controller's local space and turned into a
                        // world position. It therefore stays relative to the character even when
                        // the effect is unparented or parented to another transform.
                        effectGameObj.transform.position = controller.transform.TransformPoint(effectGameObj.transform.localPosition);
                    }

                    if (effectGameObj != null)
                    {
                        // Store the effect, it is destroyed when animaion is completed
                        Objs.Add(effectGameObj);
                    }
                }
                else
                {
                    LogHelper.LogDebug("SPELL EFFECT NOT FOUND: " + effect.EffectName);
                }
            }

            return Objs;
        }

        /// <summary>
        /// Binds the first MeshRenderer found under the weapon to the shape module of every
        /// particle system in the effect, so mesh-shaped emission comes from the weapon. If the
        /// weapon has no MeshRenderer, nothing changes.
        /// </summary>
        private static void UpdateParticleShapeMesh(GameObject spellObj, GameObject meshGameObject)
        {
            try
            {
                // Prepare mesh weapon
                MeshRenderer meshWeapMesh = meshGameObject.GetComponentInChildren<MeshRenderer>();

                if (meshWeapMesh != null)
                {
                    // Get all particles
                    ParticleSystem[] allParticles = spellObj.GetComponentsInChildren<ParticleSystem>();
                    foreach (var partSys in allParticles)
                    {
                        // All your particle systems will be updated with this mesh only if they are using shape equal buit-in Mesh
                        var shape = partSys.shape;
                        shape.meshRenderer = meshWeapMesh;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// Spawns each found effect unparented at the transform's world position, keeping the
        /// prefab's rotation and adding no character-based offsets. Missing prefabs are logged and
        /// skipped.
        /// </summary>
        public static List<GameObject> CreateSpellEffects(List<GameCardSpellParticle> effects, Transform transform)
        {
            List<GameObject> Objs = new List<GameObject>();

            foreach (GameCardSpellParticle effect in effects)
            {
                GameObject effPrefab = LevelPrefabs.GetSpellParticlePrefab(effect.EffectName);
                if (effPrefab != null)
                {
                    GameObject effectGameObj = UnityEngine.Object.Instantiate(effPrefab);
                    effectGameObj.transform.position = transform.position;

                    // Init Sfx
                    InitEffectSfx(effectGameObj);

                    Objs.Add(effectGameObj);
                }
                else
                {
                    LogHelper.LogDebug("SPELL EFFECT NOT FOUND: " + effect.EffectName);
                }
            }

            return Objs;
        }

        public static void InitEffectSfx(GameObject effect)
        {

            try
            {
                // Look for an audio source
                var audSource = effect.GetComponent<AudioSource>();
                if (audSource == null)
                    audSource = effect.GetComponentInChildren<AudioSource>();

                if (audSource != null)
                {
                    if (!XQContext.Settings.IsSoundOn)
                    {
                        // With sound off, the AudioSource component is removed, so the effect
                        // stays silent.
                        GameObject.Destroy(audSource);
                    }
                    else
                    {
                        // Makes the source fully 3D at full volume, with attenuation between 10
                        // and 150 units, so the sound fades with distance from the listener.
                        audSource.spatialBlend = 1.0f;
                        audSource.minDistance = 10;
                        audSource.maxDistance = 150;
                        audSource.volume = 1;
                        audSource.playOnAwake = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error init sfx: " + ex);
            }
        }
        #endregion

        #region Sfx
        public static AudioSource AddSfxSource(GameObject parent)
        {
            return AddSfxSource(parent, 1);
        }

        /// <summary>
        /// Adds a new AudioSource on each call; it neither plays nor loops until PlaySfx gives it a
        /// clip.
        /// </summary>
        public static AudioSource AddSfxSource(GameObject parent, float volume)
        {
            var aud = parent.AddComponent<AudioSource>();
            aud.playOnAwake = false;
            aud.loop = false;

            // Only 2D, not needed go deep
            aud.spatialBlend = 0;

            aud.volume = volume;

            return aud;
        }

        public static void PlaySfx(AudioSource sfx, string sfxName)
        {
            try
            {
                if (XQContext.Settings.IsSoundOn)
                {
                    // Stops the current clip first, so a new request cuts off the previous one. If
                    // the named clip does not load, the source is left stopped.
                    if (sfx.isPlaying) sfx.Stop();

                    // Clips are loaded by name from a Resources folder under Sounds/Sfx on every
                    // call.
                    var sfxAudio = Resources.Load<AudioClip>("Sounds/Sfx/" + sfxName);
                    if (sfxAudio != null)
                    {
                        sfx.clip = sfxAudio;

                        sfx.Play();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error playing sfx: " + sfxName + " " + ex);
            }
        }

    #endregion

        #region MeshBlend

    /// <summary>
    /// Makes every renderer under obj, inactive ones included, blend nearby light probes for its
    /// lighting.
    /// </summary>
    public static void SetBlendProbes(GameObject obj)
    {
        try
        {
            Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
            if (renderers != null)
            {
                foreach (Renderer renderer in renderers)
                {
                    renderer.lightProbeUsage = LightProbeUsage.BlendProbes;
                }
            }
        }
        catch (Exception ex)
            {
                LogHelper.LogDebug("Error activating probes:" + ex);
            }
        }
        #endregion
    }
}
