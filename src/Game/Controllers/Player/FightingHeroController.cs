using com.ootii.Actors;
using System;
using UnityEngine;
using ControlFreak2;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Cards;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player {
    /// <summary>
    /// A controller for a character that is engaging in fighting
    /// </summary>
    [RequireComponent(typeof(CharacterController))]
	public class FightingHeroController : FightingBaseController {
        #region properties and constructors
        // Inspector

        [HideInInspector]
        public Hero Hero;
        
        /// <summary>
        /// The mount points container
        /// </summary>
        protected MountPoints mountPoints;

        /// <summary>
        /// The system used for collisions
        /// </summary>
        protected CharacterController cc;
        #endregion

        /// <summary>
        /// Get the MountPoints object
        /// </summary>
        public MountPoints GetMountPoints() {
            return mountPoints;
        }

        // Input command variables

        /// <summary>
        /// Current input vector requested by the player
        /// </summary>
        protected Vector3 inputVec;
        /// <summary>
        /// Identifies if the controller has been activated by the user (CC set manually to true)
        /// </summary>
        protected bool isActivated = false;
        /// <summary>
        /// Is input to move right requested
        /// </summary>
        protected bool inputRight;
        /// <summary>
        /// Is input to move left requested
        /// </summary>
        protected bool inputLeft;
        /// <summary>
        /// Is input to block high actions
        /// </summary>
        protected bool inputBlockH;
        /// <summary>
        /// Is input to block low actions
        /// </summary>
        protected bool inputBlockL;
        /// <summary>
        /// Is input to perform attack 1
        /// </summary>
        protected bool inputAttack1;
        /// <summary>
        /// Is input to perform attack 2
        /// </summary>
        protected bool inputAttack2;
        /// <summary>
        /// Is input to perform attack 3
        /// </summary>
        protected bool inputAttack3;
        /// <summary>
        /// Is input to perform attack 4
        /// </summary>
        protected bool inputAttack4;

        #region Unity events

        /// <summary>
        /// Default collider height
        /// </summary>
        public override float ColliderHeight {
            get { return cc.height; }
        }
        /// <summary>
        /// Default collider radius
        /// </summary>
        public override float ColliderRadius {
            get { return cc.radius; }
        }
        
        /// <summary>
        /// If from hero is public (of player)
        /// </summary>
        public override bool IsHero {
            get { return true; }
        }

        /// <summary>
        /// Hero must be set before any of the voice paths are read.
        /// </summary>
        public override string SfxWin {
            get { return "Hero/" + (Hero.IsFemale ? "TauntF1" : "TauntM1"); }
        }

        public override string SfxDeath {
            get { return "Hero/" + (Hero.IsFemale ? "DeathF1" : "DeathM1"); }
        }

        public override string SfxHurtLow {
            get { return "Hero/" + (Hero.IsFemale ? "HurtF1" : "HurtM1"); }
        }

        public override string SfxHurtMed {
            get { return "Hero/" + (Hero.IsFemale ? "HurtF2" : "HurtM2"); }
        }

        public override string SfxHurtHigh {
            get { return "Hero/" + (Hero.IsFemale ? "HurtF3" : "HurtM3"); }
        }

        public override string SfxAttackLow {
            get { return "Weapons/FightingAttack1"; }
        }

        public override string SfxAttackMed {
            get { return "Weapons/FightingAttack2"; }
        }

        public override string SfxAttackHigh {
            get { return "Weapons/FightingAttack3"; }
        }

        public override string SfxBlockMed {
            get { return "Weapons/FightingBlock1"; }
        }

        public override string SfxImpactMed {
            get { return "Weapons/FightingImpact1"; }
        }

        /// <summary>
        /// Set the hero (player) for this controller
        /// </summary>
        /// <param name="hero">The playable hero</param>
        public void SetHero(Hero hero) {
            // Hero must be assigned before Initialize, since InitEquipment reads Hero.IsFemale.
            Hero = hero;
            Initialize();
        }

        /// <summary>
        /// Enable control of the hero, GC and animator is stopped otherwise
        /// </summary>
        public void Activate() {
            isActivated = true;
        }

        /// <summary>
        /// Run script initialization logic
        /// </summary>
        public override void Initialize() {
            // Guards repeated calls, for example SetHero called twice, from mounting equipment
            // again.
            if ( !isInitialized ) {
                cc = gameObject.GetComponent<CharacterController>();
                mountPoints = gameObject.GetComponent<MountPoints>();
                if ( mountPoints == null ) {
                    // Mount points might be under SkeletonUtility (AnimatorTools)
                    mountPoints = gameObject.GetComponentInChildren<MountPoints>();
                }
                // cc must be fetched first because the blob is placed from the collider's center.
                InitCharacterBlob(cc.center.x, 0.05f, cc.center.z, 1.3f);

                InitEquipment();

                base.Initialize();
            }
        }

        public void InitEquipment() {

            // A separate Hero is built so the assigned hero's own equipment slots are left
            // unchanged; only gender is copied.
            Hero newHero = new Hero();
            newHero.SetFemale(Hero.IsFemale);
            // Random equipment
            newHero.EquipmentSlots.Set(XQConsts.EquipSlots.Lower, new GameCardEquipment(XQConsts.EquipCardTypes.LowerPoor1, XQConsts.EquipRarities.A_Common));
            newHero.EquipmentSlots.Set(XQConsts.EquipSlots.Body, new GameCardEquipment(XQConsts.EquipCardTypes.BodyPoor1, XQConsts.EquipRarities.A_Common));
            newHero.EquipmentSlots.Set(XQConsts.EquipSlots.Boots, new GameCardEquipment(XQConsts.EquipCardTypes.BootsPoor1, XQConsts.EquipRarities.A_Common));

            HeroInitializer.MountEquipments(gameObject, newHero);
        }

        /// <summary>
        /// Unity standard method called every game update
        /// </summary>
        protected override void Update() {
            // Nothing runs until both Initialize and Activate have been called.
            if ( isInitialized && isActivated ) {
                if ( IsDead ) {
                    return;
                }

                // Gather input
                inputRight = inputLeft = inputBlockH = inputBlockL = false;
                inputAttack1 = inputAttack2 = inputAttack3 = inputAttack4 = false;

                if ( animators != null && animators.Count > 0 ) {
                    if ( canAction ) {
                        inputRight = CF2Input.GetButton("Right");
                        inputLeft = CF2Input.GetButton("Left");
                        inputBlockH = CF2Input.GetButton("FBlock1");
                        // GetButtonDown is true only on the press frame, so holding an attack
                        // button triggers one attack.
                        inputAttack1 = CF2Input.GetButtonDown("FAttack1");
                        inputAttack2 = CF2Input.GetButtonDown("FAttack2");
                        inputAttack3 = CF2Input.GetButtonDown("FAttack3");


                        if ( canMove) {
                            // Calculate the input vector
                            inputVec = inputRight ? Vector3.right : (inputLeft ? Vector3.left : Vector3.zero);
                        } else {
                            inputVec = new Vector3(0, 0, 0);
                        }

                        // Perform attacks
                        if ( inputAttack1 || inputAttack2 || inputAttack3 || inputAttack4 ) {
                            // Priority is attack 2, then attack 3; attack 1 or 4 alone falls back
                            // to PunchL.
                            XQConsts.Fighting.AttackTypes attackType = XQConsts.Fighting.AttackTypes.PunchL;

                            if ( inputAttack2 ) {
                                attackType = XQConsts.Fighting.AttackTypes.PunchH;
                            } else if ( inputAttack3 ) {
                                attackType = XQConsts.Fighting.AttackTypes.PunchX;
                            }

                            AttackMelee(attackType);
                        }
                    }

                } else {
                    Debug.LogError("ERROR: There is no animator for character.");
                }

            }
        }

        protected override void FixedUpdate() {

            // Blocking is updated first so that a block started this step already stops movement
            // below.
            UpdateBlocking();

            // Reset so the reported speed is 0 whenever the hero cannot move or is blocking.
            currSpeed = 0;
            if ( canMove ) {
                if ( !IsBlocking ) {
                    currSpeed = UpdateMovement();
                }
            }
        }
        #endregion

        /// <summary>
        /// Updates the blocking
        /// </summary>
        private void UpdateBlocking() {
            IsBlockingH = canAction && inputBlockH;
            animatorSetBool("BlockingH", IsBlockingH);
        }

        /// <summary>
        /// Perform movement
        /// </summary>
        protected float UpdateMovement() {
            // Calculate the direction our character is and should be moving
            Vector3 nVec = inputVec;
            // inputVec is a unit axis or zero, and normalizing zero leaves zero, so the character
            // stays still with no input.
            nVec.Normalize();
            Vector3 delta = nVec * MoveSpeed;
            // Movement is confined to the X axis; Y and Z are cleared even if MoveSpeed or the
            // input carried them.
            delta.y = 0;
            delta.z = 0;

            // Perform the movement on the capsule collider
            cc.Move(delta * Time.deltaTime);

            // Signed speed: moving left at MoveSpeed 4 returns -4.
            return delta.x;
        }

    }
}
