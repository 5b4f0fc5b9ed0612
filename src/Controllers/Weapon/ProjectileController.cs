/*
 * Drives one projectile from spawn to end. Initialize stores the owner, target, stats and spell,
 * loads the visual from Resources under "Projectiles/" plus the projectile type, and scales the
 * object. An area projectile applies its hit once, right away, through HitArea. After that it only
 * ages until its lifetime runs out. A moving projectile raycasts one frame's travel ahead each
 * Update against HitMask. It either moves to the hit point and calls Hit, or advances the full
 * step. Hit passes spell hits, or ranged attacks plus ranger effects, to GameScene, and then
 * always calls Explode. Explode runs once, leaves explosion particles when asked to, and destroys
 * the projectile.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Scenes;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Weapon
{
    /// <summary>
    /// A projectile shot by a ranged weapon or a spell (arrows, bullets, fire balls, area spells).
    /// A moving projectile flies straight ahead and hits the first character, breakable or wall on its way;
    /// an area projectile stays where it was spawned and hits its area at once.
    /// </summary>
    public class ProjectileController : MonoBehaviour
    {
        /// <summary>
        /// Turns ProjectileSpeed into units per second: speed 1 flies 20 units per second, about
        /// 0.33 per frame at 60 fps.
        /// </summary>
        private const float SPEED_FACTOR = 20f;
        /// <summary>
        /// Lifetime used when the stats give none, and also how long explosion particles stay.
        /// </summary>
        private const float DEFAULT_LIFETIME = 3f;

        [HideInInspector]
        public string ProjectileAttackId;

        [HideInInspector]
        public float DamageFactor = 1f;

        protected CharBaseController owner;
        protected GameObject target;
        protected ProjectileStats stats;
        protected GameCardSpell spell;
        protected GameCardSpell rangerAbility;
        protected bool isInitialized;
        protected bool isExploded;
        protected float lifeTime;

        public void Initialize(CharBaseController owner, GameObject target, ProjectileStats stats, Vector3 sourcePosition,
            GameCardSpell spell, string magicId, float damageFactor, bool isBounce, GameCardSpell rangerAbility)
        {
            this.owner = owner;
            this.target = target;
            this.stats = stats;
            this.spell = spell;
            this.rangerAbility = rangerAbility;
            ProjectileAttackId = magicId;
            DamageFactor = damageFactor;
            // A zero or negative ProjectileLifetime falls back to 3 seconds.
            lifeTime = stats.ProjectileLifetime > 0 ? stats.ProjectileLifetime : DEFAULT_LIFETIME;

            // Projectile visual
            if (!string.IsNullOrEmpty(stats.ProjectileType))
            {
                GameObject visualPrefab = Resources.Load<GameObject>("Projectiles/" + stats.ProjectileType);
                if (visualPrefab != null)
                {
                    GameObject visual = Instantiate(visualPrefab, transform);
                    visual.transform.localPosition = Vector3.zero;
                    visual.transform.localRotation = Quaternion.identity;
                }
            }
            if (stats.ProjectileSize > 0)
            {
                // Multiplies the current scale: a prefab at scale 1 with size 2 ends at scale 2.
                transform.localScale = transform.localScale * stats.ProjectileSize;
            }

            // Until this is set, Update does nothing, so a projectile that is never initialized
            // neither moves nor expires.
            isInitialized = true;

            if (stats.IsArea)
            {
                // Areas following the caster stay attached to it
                if (stats.ProjectileSpawnPosition == GameCardSpell.ProjectilePositions.GroundFollowHero && owner != null)
                {
                    // Passing true keeps the area's current world placement while it moves along
                    // with the owner.
                    transform.SetParent(owner.transform, true);
                }
                // The area hits only here. The object stays until its lifetime ends and then calls
                // Explode(false), so no explosion particles appear.
                HitArea();
            }
        }

        protected virtual void Update()
        {
            if (!isInitialized || isExploded)
            {
                return;
            }

            lifeTime -= Time.deltaTime;
            if (lifeTime <= 0)
            {
                Explode(false);
                return;
            }

            // Area and zero-speed projectiles only age.
            if (stats.IsArea || stats.ProjectileSpeed <= 0)
            {
                return;
            }

            // A missing owner ends the flight, and HitMask could not be read without the owner's
            // masks.
            if (owner == null)
            {
                Explode(false);
                return;
            }

            // Move ahead, checking what is on the way
            float step = stats.ProjectileSpeed * SPEED_FACTOR * Time.deltaTime;
            Vector3 direction = transform.forward;
            RaycastHit hit;
            // The ray is exactly this frame's step long, so nothing between the old and the new
            // position is skipped. Only the first collider hit counts.
            if (Physics.Raycast(transform.position, direction, out hit, step, HitMask))
            {
                transform.position = hit.point;
                Hit(hit.collider);
            }
            else
            {
                transform.position = transform.position + direction * step;
            }
        }

        protected int HitMask
        {
            get
            {
                // Weapon shots use the owner's attack mask. Spells use the ally or enemy spell
                // mask depending on the main effect's target.
                LayerMask targetMask = owner.AttackTargetMask;
                if (spell != null)
                {
                    targetMask = (spell.MainEffect != null && spell.MainEffect.Target == GameCardSpell.SpellTargets.Ally)
                        ? owner.SpellAllyTargetMask : owner.SpellEnemyTargetMask;
                }
                // Environment layers are always included, so walls stop the projectile too.
                return targetMask | XQContext.Layers.EnvironmentMask;
            }
        }

        protected void Hit(Collider collider)
        {
            GameObject hitObject = null;
            // Colliders on child objects still find their character. For a breakable, the
            // collider's own object is passed on rather than the breakable's.
            CharBaseController character = collider.GetComponentInParent<CharBaseController>();
            if (character != null)
            {
                hitObject = character.gameObject;
            }
            else if (collider.GetComponentInParent<BreakableObject>() != null)
            {
                hitObject = collider.gameObject;
            }

            if (hitObject != null && GameScene.Instance != null)
            {
                if (spell != null)
                {
                    GameScene.Instance.ApplyHitSpellEffects(owner, hitObject, spell, transform);
                }
                else
                {
                    // The last argument tells whether this projectile has an explosion.
                    GameScene.Instance.HandleRangedAttack(owner, hitObject, this, !string.IsNullOrEmpty(stats.ProjectileExplosion));
                    // Ranger effects apply to characters only, never to breakables.
                    if (rangerAbility != null && character != null)
                    {
                        GameScene.Instance.ApplyHitRangerEffects(owner, hitObject, rangerAbility, transform);
                    }
                }
            }

            // A wall or any other unhandled collider still ends the projectile, with its
            // explosion.
            Explode(true);
        }

        protected void HitArea()
        {
            if (GameScene.Instance == null || owner == null)
            {
                return;
            }

            if (spell != null)
            {
                // A spell area is applied even with no target. A weapon area needs a target.
                GameScene.Instance.ApplyHitSpellEffects(owner, target, spell, transform);
            }
            else if (target != null)
            {
                GameScene.Instance.HandleRangedAttack(owner, target, this, !string.IsNullOrEmpty(stats.ProjectileExplosion));
            }
        }

        /// <summary>
        /// Ends the projectile: with effects it leaves its explosion particles where it is.
        /// </summary>
        public virtual void Explode(bool withEffects)
        {
            // The guard stops a second call from spawning particles twice or destroying the object
            // twice.
            if (isExploded)
            {
                return;
            }
            isExploded = true;

            if (withEffects && stats != null && !string.IsNullOrEmpty(stats.ProjectileExplosion))
            {
                GameObject explosionPrefab = LevelPrefabs.GetSpellParticlePrefab(stats.ProjectileExplosion);
                if (explosionPrefab != null)
                {
                    GameObject explosion = Instantiate(explosionPrefab);
                    explosion.transform.position = transform.position;
                    // The explosion object removes itself after DEFAULT_LIFETIME, which is 3
                    // seconds.
                    Destroy(explosion, DEFAULT_LIFETIME);
                }
            }

            Destroy(gameObject);
        }
    }
}
