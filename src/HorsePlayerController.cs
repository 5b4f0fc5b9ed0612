/*
 * Drives a lane-based horse runner. Update reads touch input once per frame: a jump press is held
 * in a flag, sprint is set, and the target lane moves between -1 and 1. FixedUpdate then ramps the
 * walk speed, turns it into a per-step forward distance, and moves the horse along the scene's
 * checkpoint path. It also slides the horse sideways toward the target lane, snaps it to the
 * ground found by a linecast, and integrates jump height. Collider events turn obstacle and
 * powerup hits into bonus score, a stumble or a death. Initialize must run before input or sound
 * is handled, and every step reads HorseGameScene.Instance.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using Assets.Scripts.Controllers.Characters.Horse;
using Assets.Scripts.Controllers.Characters.Horse.Animset;
using Assets.Scripts.Controllers.Characters.Horse.EndlessRunnerKit;
using UnityEngine;


public class HorsePlayerController : CoroutineBehavior
{
    /// <summary>
    /// Update skips input and sound until Initialize has created the controllers and wired the
    /// colliders.
    /// </summary>
    protected bool isInitialized;
    /// <summary>
    /// Placed at the ground contact height under the horse every step, even mid-jump, so it keeps
    /// tracking the ground.
    /// </summary>
    public Transform Blob;

    /// <summary>
    /// Its local Y angle is set to the negated path angle, and its world height seeds the ground
    /// linecast.
    /// </summary>
    public Transform RotationContainer;

    [HideInInspector]
    public HorseHeroController HeroController;

    [HideInInspector]
    public HorseHorseController HorseController;

    public GameObject frontCollider;

    public GameObject sideCollider;

    private HorseCharSounds sounds;
    /// <summary>
    /// Ramps toward 25, or toward 35 while sprinting, starting from fMoveSpeedMin after InitGame.
    /// </summary>
    float fCurrentWalkSpeed;

    float tCurrentAngle = 0.0f;

    float fCurrentUpwardVelocity = 0.0f;

    float fCurrentHeight = 0.0f;
    /// <summary>
    /// Ground height from the latest linecast; it serves as the landing floor for jumps and as the
    /// blob height.
    /// </summary>
    float fContactPointY;

    bool bInAir = false;

    /// <summary>
    /// Set by Update on a jump press and consumed by the next FixedUpdate, so a press is kept until
    /// a physics step sees it.
    /// </summary>
    bool bJumpFlag = false;

    /// <summary>
    /// Stays true from jump start until landing; while set, SetForwardSpeed halves the target
    /// forward distance.
    /// </summary>
    bool bInJump = false;

    bool bExecuteLand = false;

    private bool bInSprint = false;

    Vector3 CurrentDirection;

    RaycastHit hitInfo;
    bool bGroundhit = false;

    /// <summary>
    /// Signed sideways offset from the path midpoint: lane +1 gives -6 along the left-pointing
    /// perpendicular, which is 6 units to the right.
    /// </summary>
    float fHorizontalDistance = 0.0f;
    public const float strafeDistance = 6.0f;

    /// <summary>
    /// Path distance plus the randomizer's covered distance; this is the distance part of
    /// CurrentScore.
    /// </summary>
    float fCurrentDistance = 0.0f;

    float fPitFallLerpValue = 0.0f;

    float fPitFallForwardSpeed = 0.0f;

    float fPitPositionX = 0.0f;

    float fDeathAnimStartTime = 0.0f;

    /// <summary>
    /// Each call adds a new HorsePlayerCollider to both collider objects and subscribes to it. The
    /// hero must exist before the reins loop, because each IKReins takes the hero's Animator.
    /// </summary>
    public void Initialize(Hero hero)
    {
        sounds = new HorseCharSounds(this);

        HorseController = GetComponentInChildren<HorseHorseController>();
        HorseController.Initialize();

        HeroController = LevelPrefabs.CreateHeroHorseController(transform, Vector3.zero, Quaternion.identity);
        // The position is set in world space before SetParent with worldPositionStays true, so the
        // hero keeps this world placement under the bone.
        HeroController.transform.position = new Vector3(0, -0.06f, 0);
        HeroController.transform.rotation = Quaternion.identity;
        HeroController.transform.SetParent(HorseController.heroParentBone, true);
        HeroController.gameObject.name = "Hero";
        HeroController.SetHero(hero);

        HorsePlayerCollider frontColliderBehavior = this.frontCollider.AddComponent<HorsePlayerCollider>();
        frontColliderBehavior.Init(HorsePlayerCollider.HorsePlayerColliderTypes.Front);
        frontColliderBehavior.OnObstacleCollision += FrontCollider_OnObstacleCollision;
        frontColliderBehavior.OnPowerupCollision += FrontCollider_OnPowerupCollision;

        HorsePlayerCollider sideColliderBehavior = this.sideCollider.AddComponent<HorsePlayerCollider>();
        sideColliderBehavior.Init(HorsePlayerCollider.HorsePlayerColliderTypes.Side);
        sideColliderBehavior.OnObstacleCollision += SideCollider_OnObstacleCollision;
        sideColliderBehavior.OnPowerupCollision += SideCollider_OnPowerupCollision;

        IKReins[] ikReins = GetComponentsInChildren<IKReins>();

        foreach (IKReins ikReinsItem in ikReins)
        {
            ikReinsItem.RiderAnimator = HeroController.GetComponent<Animator>();
            ikReinsItem.Initialize();
        }

        InitGame();

        isInitialized = true;
    }

    /// <summary>
    /// Resets all run state and places the horse on the path at distance 5. Both controllers are
    /// left not moving until StartGame.
    /// </summary>
    void InitGame()
    {
        bInAir = false;
        fCurrentDistanceOnPath = 5f;
        fCurrentDistance = 0;
        tCurrentAngle = 0;
        fPitFallLerpValue = 0;
        fPitFallForwardSpeed = 0;
        fPitPositionX = 0;
        fDeathAnimStartTime = 0;
        bGroundhit = false;
        bJumpFlag = false;
        bInJump = false;
        bInSprint = false;
        fCurrentUpwardVelocity = 0;
        fCurrentHeight = 0;
        bonusScore = 0;
        currentLevelSpeed = 1f;
        HorseController.SetMoving(false);
        HeroController.SetMoving(false);

        iLanePosition = 0;
        fCurrentWalkSpeed = fMoveSpeedMin;
        SetTransform();
        // Captured after SetTransform has run, so CurrentScore counts distance from this point and
        // starts at 0 plus bonus.
        distanceScoreOffset = fCurrentDistance;
    }

    public void StartGame()
    {
        HorseController.SetMoving(true);
        HeroController.SetMoving(true);
    }

    void Update()
    {
        // Input and sound stop as soon as the scene leaves Normal status.
        if (HorseGameScene.Instance.GameStatus != HorseGameScene.GameStatuses.Normal)
        {
            return;
        }

        if (isInitialized)
        {
            UpdateInput();
            UpdateSounds();
        }
    }

    /// <summary>
    /// A failure in sound handling is logged at debug level and swallowed, so it cannot break the
    /// frame.
    /// </summary>
    private void UpdateSounds()
    {
        try
        {
            bool isOnGround = !IsInAir();

            sounds.Update(isOnGround, bInSprint);
        }
        catch (System.Exception ex)
        {
            LogHelper.LogDebug("Error: " + ex.ToString());
        }
    }

    /// <summary>
    /// Lanes run from -1 to 1. If right and left are both pressed in one frame from lane 0, right
    /// moves to 1 and left moves back to 0. Sprint uses IsInAir, which includes a pending jump
    /// flag, so a jump press cancels sprint in that same frame.
    /// </summary>
    private void UpdateInput()
    {
        inputRight = inputLeft = inputJump = inputSprint = false;
        inputRight = ControlFreak2.CF2Input.GetButtonDown("Right");
        inputLeft = ControlFreak2.CF2Input.GetButtonDown("Left");
        inputJump = ControlFreak2.CF2Input.GetButtonDown("Jump");
        inputSprint = ControlFreak2.CF2Input.GetButton("Sprint");

        if (inputJump && !bInAir)
        {
            bJumpFlag = true;
        }

        bInSprint = inputSprint && !IsInAir();

        HorseController.SetSprinting(bInSprint);
        HeroController.SetSprinting(bInSprint);

        if (inputRight && iLanePosition != 1)
        {
            iLanePosition++;
        }
        if (inputLeft && iLanePosition != -1)
        {
            iLanePosition--;
        }
    }

    /// <summary>
    /// Also keeps running after a successful game over, so the horse keeps moving after a win. The
    /// jump starts only after the transform update, and it takes its start height from the position
    /// just set.
    /// </summary>
    void FixedUpdate()
    {
        if (HorseGameScene.Instance.GameStatus == HorseGameScene.GameStatuses.Normal || HorseGameScene.Instance.GameOverIsSuccess)
        {
            SetForwardSpeed();
            SetTransform();
            if (bJumpFlag)
            {
                bJumpFlag = false;
                bExecuteLand = true; //when jumping automatically land is executed
                bInJump = true;
                bInAir = true;

                bInSprint = false;
                HorseController.JumpAnimation();
                fCurrentUpwardVelocity = fJumpPush;
                fCurrentHeight = transform.position.y;
            }
            // Target speed is 25, or 35 when sprinting. Below the target the speed rises by 5/s,
            // or 25/s when sprinting; above it, it falls by 20/s. For example, releasing sprint at
            // 35 brings the speed down to 25 in about 0.5 s.
            float fsprintingSpeed = bInSprint ? fMoveSpeedSprint : fMoveSpeedMax;
            if (fCurrentWalkSpeed < fsprintingSpeed)
            {
                fCurrentWalkSpeed += ((bInSprint ? fMoveSprintAcceleration : fMoveAcceleration) * Time.fixedDeltaTime);
            }
            else if (fCurrentWalkSpeed > fsprintingSpeed)
            {
                fCurrentWalkSpeed -= fMoveSprintDeceleration * Time.fixedDeltaTime;
            }

            var speedMax = 10f;
            var speedCurrent = fCurrentWalkSpeed - fMoveSpeedMin;

            // Maps walk speed to an animation factor: 15 gives 0, 25 gives 1 and 35 gives 2.
            HorseController.SetSpeedFactor(speedCurrent / speedMax);
        }
    }

    /// <summary>
    /// Advances along the checkpoint path by the per-step forward distance, then applies the path
    /// rotation and the lateral lane offset. A linecast from 20 units above to 100 below the target
    /// point, against environment layers, finds the ground. On the ground the horse sits 0.01 above
    /// the contact point; in the air the jump integration sets its height.
    /// </summary>
    void SetTransform()
    {
        int strafeDirection = iLanePosition;
        CheckPointsMainCS _CheckPointsMain = HorseGameScene.Instance.CheckPointsMain;


        PatchesRandomizerCS _PathRandomizer = HorseGameScene.Instance.PatchesRandomizer;


        fCurrentDistanceOnPath = _CheckPointsMain.SetNextMidPointandRotation(fCurrentDistanceOnPath, fCurrentForwardSpeed);
        fCurrentDistance = fCurrentDistanceOnPath + _PathRandomizer.getCoveredDistance();

        tCurrentAngle = _CheckPointsMain.getCurrentAngle();
        RotationContainer.localEulerAngles = new Vector3(RotationContainer.localEulerAngles.x, -tCurrentAngle, RotationContainer.localEulerAngles.z);

        CurrentDirection = _CheckPointsMain.getCurrentDirection();

        Vector3 Desired_Horinzontal_Pos = CalculateHorizontalPosition(strafeDirection);

        bGroundhit = Physics.Linecast(Desired_Horinzontal_Pos + new Vector3(0, 20, 0), Desired_Horinzontal_Pos + new Vector3(0, -100, 0), out hitInfo, (int)XQContext.Layers.EnvironmentMask);
        fContactPointY = hitInfo.point.y;

        if (!bInAir)
        {
            transform.position = new Vector3(transform.position.x, fContactPointY + 0.01f, transform.position.z);
        }
        else
        {
            setCurrentJumpHeight();

            transform.position = new Vector3(transform.position.x, fCurrentHeight, transform.position.z);
        }

        transform.position = new Vector3(Desired_Horinzontal_Pos.x, transform.position.y, Desired_Horinzontal_Pos.z);
        Blob.position = new Vector3(transform.position.x, fContactPointY + 0.01f, transform.position.z);
    }

    /// <summary>
    /// Casts straight down from the current position and snaps to the ground. On death this drops a
    /// mid-jump horse to the ground.
    /// </summary>
    void PushToGround()
    {
        Vector3 currentPosition = transform.position;
        bGroundhit = Physics.Linecast(currentPosition, currentPosition + new Vector3(0, -100, 0), out hitInfo, (int)XQContext.Layers.EnvironmentMask);
        fContactPointY = hitInfo.point.y;

        transform.position = new Vector3(transform.position.x, fContactPointY + 0.01f, transform.position.z);
    }

    int getJumpAccleration()
    {
        return 8;
    }

    /// <summary>
    /// Gravity of 8/s² lowers the upward velocity, clamped to plus or minus fJumpPush. With a push
    /// of 5, the rise stops after 0.625 s at about 1.56 units up, and the horse lands on flat
    /// ground after about 1.25 s. Landing clears both air flags.
    /// </summary>
    void setCurrentJumpHeight()
    {

        fCurrentUpwardVelocity -= (Time.fixedDeltaTime * getJumpAccleration());

        fCurrentUpwardVelocity = Mathf.Clamp(fCurrentUpwardVelocity, -fJumpPush, fJumpPush);

        fCurrentHeight += (fCurrentUpwardVelocity * Time.fixedDeltaTime);
        if (fCurrentHeight < fContactPointY)
        {
            fCurrentHeight = fContactPointY;
            bInAir = false;
            bInJump = false;
        }

    }

    /// <summary>
    /// Casts down from a point offset 5 units along world z, in front for a non-negative direction
    /// and behind otherwise, and returns true when nothing is hit. The result also overwrites the
    /// shared hitInfo.
    /// </summary>
    bool reConfirmPitFalling(Vector3 Desired_Horinzontal_Pos, float iStrafeDirection)
    {
        bool bgroundhit = false;

        if (iStrafeDirection >= 0)
        {
            bgroundhit = Physics.Linecast(Desired_Horinzontal_Pos + new Vector3(1, 20, 5.0f), Desired_Horinzontal_Pos + new Vector3(0, -100, 5.0f), out hitInfo, 512);
        }
        else
        {
            bgroundhit = Physics.Linecast(Desired_Horinzontal_Pos + new Vector3(1, 20, -5.0f), Desired_Horinzontal_Pos + new Vector3(0, -100, -5.0f), out hitInfo, 512);
        }

        if (!bgroundhit)
            return true;
        return false;
    }

    /// <summary>
    /// Produces a distance per fixed step, not per second. For example, with dt 0.02, walk speed 25
    /// and level speed 1, the target is 0.5 per step, or 0.25 during a jump. Each step closes dt×2
    /// of the gap on the ground and dt×1 in the air.
    /// </summary>
    void SetForwardSpeed()
    {
        float fDesiredSpeed = bInAir ? 1f : 2f;

        if (bInJump)
        {
            fCurrentForwardSpeed = Mathf.Lerp(fCurrentForwardSpeed, (fCurrentWalkSpeed * Time.fixedDeltaTime * 0.5f) * currentLevelSpeed, (Time.fixedDeltaTime * fDesiredSpeed));
        }
        else
        {
            fCurrentForwardSpeed = Mathf.Lerp(fCurrentForwardSpeed, (fCurrentWalkSpeed * Time.fixedDeltaTime) * currentLevelSpeed, (Time.fixedDeltaTime * fDesiredSpeed));
        }
    }

    /// <summary>
    /// Rotating the path direction (x,z) by +90° gives the left-hand perpendicular: forward (0,1)
    /// becomes (-1,0). The strafe position then moves toward the target lane at 5 per second, so a
    /// one-lane change takes 0.2 s.
    /// </summary>
    Vector3 CalculateHorizontalPosition(int iStrafeDirection)
    {
        Vector2 Horizontal_Direction;
        Vector2 Desired_Horinzontal_Pos;
        CheckPointsMainCS _CheckPointsMain = HorseGameScene.Instance.CheckPointsMain;

        Horizontal_Direction = rotateAlongZAxis(new Vector2(CurrentDirection.x, CurrentDirection.z), 90);
        Horizontal_Direction.Normalize();

        if (iStrafeDirection == -1)
        {
            if (fCurrentStrafePosition > -1)
            {
                fCurrentStrafePosition -= (fStrafeSpeedMultiplier * Time.fixedDeltaTime);


                if (fCurrentStrafePosition <= -1)
                {
                    fCurrentStrafePosition = -1;
                }
            }
        }
        else if (iStrafeDirection == (int)StrafeDirection.Strafe_Right)
        {
            if (fCurrentStrafePosition < 1)
            {
                fCurrentStrafePosition += (fStrafeSpeedMultiplier * Time.fixedDeltaTime);


                if (fCurrentStrafePosition >= 1)
                {
                    fCurrentStrafePosition = 1;
                }
            }
        }
        else if (iStrafeDirection == 0 && fCurrentStrafePosition != 0)
        {
            if (fCurrentStrafePosition < 0)
            {
                fCurrentStrafePosition += (fStrafeSpeedMultiplier * Time.fixedDeltaTime);


                if (fCurrentStrafePosition >= 0)
                {
                    fCurrentStrafePosition = 0;
                }
            }
            else if (fCurrentStrafePosition > 0)
            {
                fCurrentStrafePosition -= (fStrafeSpeedMultiplier * Time.fixedDeltaTime);


                if (fCurrentStrafePosition <= 0)
                {
                    fCurrentStrafePosition = 0;
                }
            }
        }

        fHorizontalDistance = -fCurrentStrafePosition * strafeDistance;
        fHorizontalDistance = Mathf.Clamp(fHorizontalDistance, -20, fHorizontalDistance);

        // The midpoint plus the lateral offset is a 2D point whose components become world x and
        // z.
        Desired_Horinzontal_Pos = _CheckPointsMain.GetCurrentMidPoint() + Horizontal_Direction * fHorizontalDistance;

        return new Vector3(Desired_Horinzontal_Pos.x, RotationContainer.position.y, Desired_Horinzontal_Pos.y);
    }

    Vector2 rotateAlongZAxis(Vector2 inputVector, float angletoRotate)
    {
        Vector2 returnVector = Vector2.zero;
        // Converts degrees to radians using about 57.3 degrees per radian, then applies the
        // standard 2D rotation.
        angletoRotate = angletoRotate / 57.3f;
        //x = a1 cos B - a2 sin B
        returnVector.x = (Mathf.Cos(angletoRotate) * inputVector.x) - (Mathf.Sin(angletoRotate) * inputVector.y);
        //y = a1 sin B + a2 cos B
        returnVector.y = (Mathf.Sin(angletoRotate) * inputVector.x) + (Mathf.Cos(angletoRotate) * inputVector.y);
        return returnVector;
    }

    public float GetCurrentForwardSpeed()
    {
        return fCurrentForwardSpeed;
    }

    public int GetCurrentLane()
    {
        return iLanePosition;
    }

    /// <summary>
    /// Returns the same path angle as GetCurrentPlayerRotation.
    /// </summary>
    public float GetCurrenRotationContainer()
    {
        return tCurrentAngle;
    }

    public float GetCurrentWalkSpeed()
    {
        return fCurrentWalkSpeed;
    }

    public float GetCurrentPlayerRotation()
    {
        return tCurrentAngle;
    }

    public void SetPitFallLerpValue(float iValue)
    {
        fPitFallLerpValue = iValue;
    }

    public void SetPitFallForwardSpeed(float iValue)
    {
        fPitFallForwardSpeed = iValue;
    }

    /// <summary>
    /// Rebases the path distance; the next SetTransform continues from this value.
    /// </summary>
    public void SetCurrentDistanceOnPath(float iValue)
    {
        fCurrentDistanceOnPath = iValue;
    }

    /// <summary>
    /// Also true between a jump press and the FixedUpdate that consumes it.
    /// </summary>
    public bool IsInAir()
    {
        return this.bInAir || this.bJumpFlag || this.bInJump;
    }

    /// <summary>
    /// A side hit is only a stumble, unless the enemy is already chasing, in which case it kills
    /// the player.
    /// </summary>
    private void StumblePlayer()
    {
        bool isChasedByDog = HorseGameScene.Instance.enemyController.IsChasingPlayer();

        if (isChasedByDog)
        {
            this.KillPlayer();
        }
        else
        {
            HorseGameScene.Instance.ProcessStumble();
        }
    }

    /// <summary>
    /// Plays both death animations and grounds the body. Running sounds are stopped before the
    /// death effect plays, and the scene is then notified with false.
    /// </summary>
    private void KillPlayer()
    {
        HorseController.DeathAnimation();
        HeroController.DeathAnimation();
        PushToGround();

        sounds.Stop();
        sounds.PlayDeathSfx();

        HorseGameScene.Instance.NotifyCharacterDeath(false);
    }

    /// <summary>
    /// Side powerup hits are handled exactly like front ones.
    /// </summary>
    private void SideCollider_OnPowerupCollision(PowerupScriptCS powerup, GameObject collisionObject)
    {
        this.FrontCollider_OnPowerupCollision(powerup, collisionObject);
    }

    /// <summary>
    /// Side hits on bonus obstacles are ignored; only non-bonus obstacles cause a stumble.
    /// </summary>
    private void SideCollider_OnObstacleCollision(ObstacleScriptCS obstacle, GameObject collisionObject, bool isBonus)
    {
        try
        {
            if (HorseGameScene.Instance.GameStatus != HorseGameScene.GameStatuses.Normal)
            {
                return; // disable all further collisions (object passes through its user)
            }

            if (!isBonus)
            {
                StumblePlayer();
            }
        }
        catch (System.Exception ex)
        {
            LogHelper.LogDebug("ERROR: " + ex);
        }
    }

    private void FrontCollider_OnPowerupCollision(PowerupScriptCS powerup, GameObject collisionObject)
    {
        try
        {
            // Once the scene leaves Normal status, every further hit passes through without
            // effect.
            if (HorseGameScene.Instance.GameStatus != HorseGameScene.GameStatuses.Normal)
            {
                return; // disable all further collisions (object passes through its user)
            }

            // Each powerup adds 30 to the bonus score.
            bonusScore += 30;

            powerup.PickedUpEffect();
            sounds.PlayCoinSfx();
            HorseGameScene.Instance.ZoomCurrentScore();
        }
        catch (System.Exception ex)
        {
            LogHelper.LogDebug("ERROR: " + ex);
        }
    }

    /// <summary>
    /// A front hit on a non-bonus obstacle kills the player at once; a bonus obstacle adds 100
    /// instead.
    /// </summary>
    private void FrontCollider_OnObstacleCollision(ObstacleScriptCS obstacle, GameObject collisionObject, bool isBonus)
    {
        try
        {
            if (HorseGameScene.Instance.GameStatus != HorseGameScene.GameStatuses.Normal)
            {
                return; // disable all further collisions (object passes through its user)
            }

            if (!isBonus)
            {
                KillPlayer();
            }
            else
            {
                bonusScore += 100;

                obstacle.BonusEffect(collisionObject);

                sounds.PlayCoinSfx();
                HorseGameScene.Instance.ZoomCurrentScore();
            }
        }
        catch (System.Exception ex)
        {
            LogHelper.LogDebug("ERROR: " + ex);
        }
    }

    /// <summary>
    /// Rounds the distance since InitGame to the nearest integer and adds the bonus. For example,
    /// 120.6 minus an offset of 5.2 gives 115, and a bonus of 130 makes 245.
    /// </summary>
    public int CurrentScore
    {
        get
        {
            return System.Convert.ToInt32(fCurrentDistance - this.distanceScoreOffset) + bonusScore;
        }
    }

    enum StrafeDirection
    {
        Strafe_Left = 0,
        Strafe_Right = 1
    }

    /// <summary>
    /// Strafe position units per second: one full lane width is crossed in 0.2 s.
    /// </summary>
    const float fStrafeSpeedMultiplier = 5.0f;

    /// <summary>
    /// Walk speed at reset, and the zero point of the animation speed factor.
    /// </summary>
    const float fMoveSpeedMin = 15.0f;

    const float fMoveSpeedMax = 25.0f;

    const float fMoveSpeedSprint = 35.0f;

    const float fMoveAcceleration = 5.0f;

    const float fMoveSprintAcceleration = 25.0f;

    const float fMoveSprintDeceleration = 20f;

    const float fJumpSpeedFactor = 0.5f;

    /// <summary>
    /// Per-step distance passed to the checkpoint path, eased toward its target by SetForwardSpeed.
    /// </summary>
    float fCurrentForwardSpeed = 0.5f;

    float fCurrentDistanceOnPath;
    /// <summary>
    /// Continuous value between -1 and 1 that trails iLanePosition.
    /// </summary>
    float fCurrentStrafePosition;
    int iLanePosition;

    int iDeathAnimEndTime = 3;

    bool inputRight;
    bool inputLeft;
    bool inputJump;
    bool inputSprint;

    /// <summary>
    /// Initial upward velocity of a jump, and the bound of the velocity clamp.
    /// </summary>
    float fJumpPush = 5f;


    public int bonusScore = 0;
    private float distanceScoreOffset;

    /// <summary>
    /// Multiplies the forward-distance target and grows as new patches are generated.
    /// </summary>
    private float currentLevelSpeed = 1f;

    /// <summary>
    /// Running sounds are stopped first, so only the success effect is heard.
    /// </summary>
    public void PlaySuccessSfx()
    {
        sounds.Stop();
        sounds.PlaySuccessSfx();
    }

    public void PlayCompleteSfx()
    {
        sounds.Stop();
        sounds.PlayCompleteSfx();
    }

    /// <summary>
    /// The index is reduced by one and floored at 0, then each step adds 5% speed: index 1 gives
    /// 1.0 and index 5 gives 1.2.
    /// </summary>
    public void NotifyNewPatchGenerated(int currentPatchIdx)
    {
        currentPatchIdx--;
        if (currentPatchIdx < 0)
        {
            currentPatchIdx = 0;
        }

        this.currentLevelSpeed = 1 + (currentPatchIdx * 0.05f);
    }
}
