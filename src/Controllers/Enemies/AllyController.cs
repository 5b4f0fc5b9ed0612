/*
 * Base for ally characters built on EnemyController. Generate adds the concrete controller to a
 * GameObject and runs Init. Init instantiates the ally's prefab as the visual, sets up enemy
 * state, adds a wider trigger capsule, loads animation clips and applies evocation layering.
 * Activate starts following the hero, and each frame Update counts down an optional lifetime and
 * kills the ally when it runs out.
 */
using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public abstract class AllyController : EnemyController
    {
        private CharBaseController followController;

        protected float durationTime;

        /// <summary>
        /// Char viewed as Ally; the cast throws if Char holds another type.
        /// </summary>
        public Ally Ally => (Ally) Char;

        public override bool IsAllyMain => true;
        /// <summary>
        /// String form of AllyType, so all controllers of one ally type share a key.
        /// </summary>
        public override string CacheKey => string.Empty + Ally.AllyType;

        public virtual bool IsSpellEvocation => false;
        public virtual bool IsNotAttackableEvocation => false;

        /// <summary>
        /// controllerType must derive from AllyController, or the cast throws after the component
        /// has already been added.
        /// </summary>
        public static AllyController Generate(GameObject allyGo, Ally ally, Type controllerType)
        {
            var controller = (AllyController) allyGo.AddComponent(controllerType);
            controller.Init(allyGo, ally);
            return controller;
        }

        /// <summary>
        /// Char is set first because InitVisual reads it through Ally to pick the prefab.
        /// InitAllyCollider copies charCollider, which must already be set when it runs.
        /// </summary>
        public virtual void Init(GameObject allyGo, Ally ally)
        {
            Char = ally;
            InitVisual(allyGo);
            InitEnemy();
            InitAllyCollider(); //less restrictive; for collisions with collectibles
            SetupVisual();
            SetupSpellEvocations();
        }

        private void InitAllyCollider()
        {
            // Same shape as charCollider but 0.15 units wider and a trigger, so overlaps such as
            // the hero in OnTriggerEnter register before the solid colliders touch.
            triggerCollider = gameObject.AddComponent<CapsuleCollider>();
            triggerCollider.isTrigger = true;
            triggerCollider.height = charCollider.height;
            triggerCollider.radius = charCollider.radius + .15f;
            triggerCollider.center = charCollider.center;
            triggerCollider.direction = charCollider.direction;
        }

        public override void InitVisual(GameObject allyGo)
        {
            var allyPrefab = LevelPrefabs.GetAllyPrefab(Ally);
            // The prefab is created as a child of allyGo and placed at its origin.
            Visual = Instantiate(allyPrefab, allyGo.transform);
            Visual.transform.localPosition = Vector3.zero;
        }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this, string.Empty);
        }

        protected virtual void SetupSpellEvocations()
        {
            // Both flags must be true; the whole hierarchy is then moved to the IgnoreRaycast
            // layer.
            if (IsSpellEvocation && IsNotAttackableEvocation)
            {
                //dont react on attacking
                gameObject.SetLayerRecursively(XQContext.Layers.IgnoreRaycast);
            }
        }

        public override LayerMask AttackTargetMask => XQContext.Layers.AllyAttackTargetMask;
        public override LayerMask AttackMeleeIgnoreMask => XQContext.Layers.AllyAttackIgnoreMask;
        public override LayerMask SpellEnemyTargetMask => XQContext.Layers.AllySpellEnemyTargetMask;
        public override LayerMask SpellEnemyIgnoreTargetMask => XQContext.Layers.AllySpellEnemyIgnoreMask;
        public override LayerMask SpellAllyTargetMask => XQContext.Layers.AllySpellAllyTargetMask;
        public override LayerMask SpellAllyIgnoreTargetMask => XQContext.Layers.AllySpellAllyIgnoreMask;

        public override float SightAngle => 180f;
        public override float SightDistance => 9f;
        public override float WakeDistance => 7f;

        /// <summary>
        /// Remembers the hero and passes it with the Follow status to the base Activate.
        /// </summary>
        public virtual void Activate(CharBaseController heroController)
        {
            followController = heroController;
            base.Activate(AIStatuses.Follow, heroController);
        }

        /// <summary>
        /// When a hero enters the trigger, the ally is pushed 0.05 units along the horizontal part
        /// of the direction away from the hero. Example: a hero at (0,0,0) moves an ally at (1,0,0)
        /// to (1.05,0,0). Errors are only logged.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            try
            {
                var getController = other.gameObject.GetComponent<HeroController>();
                if (getController != null) //to avoid ally collision with hero characterController
                {
                    var position = other.transform.position;
                    var selfPosition = gameObject.transform.position;
                    var dir = (selfPosition - position).normalized;
                    dir.y = 0;

                    selfPosition += ((dir) * .05f);
                    gameObject.transform.position = selfPosition;
                }
            }
            catch (Exception e)
            {
                LogHelper.LogDebug("Error on ally trigger collision: " + e);
            }
        }

        /// <summary>
        /// Sets a lifetime in seconds; 0 or less means no limit, since Update only counts down
        /// while the value is above 0.
        /// </summary>
        public void SetMaxDuration(float lengthTime)
        {
            durationTime = lengthTime;
        }

        protected override void Update()
        {
            base.Update();

            // The countdown pauses while IsPlaying is false. Example: SetMaxDuration(10) kills the
            // ally after about ten seconds of play; the timer is clamped to 0, so Kill runs once.
            if (durationTime > 0 && IsPlaying)
            {
                durationTime -= Time.deltaTime;
                if (durationTime < 0)
                {
                    durationTime = 0;
                    Kill();
                }
            }
        }
    }
}
