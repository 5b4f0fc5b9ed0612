/*
 * Sets up the shared state for a gameplay scene and runs its startup sequence. Concrete scenes
 * supply a location id and can override camera, light, agent and scale values, which keep simple
 * defaults here. Awake registers the scene in the static Instance, initializes AIContext and the
 * scene objects, and only then marks the status as Normal. The fields hold the UI panels and
 * dialogs, the hero, ally and enemy references, the quest and dialogue context, and the auto-mode
 * targets and timers that the scene's logic works on.
 */
using Assets.Scripts.Engine;
using DMM;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Panels;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Light = UnityEngine.Light;
using Random = UnityEngine.Random;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public abstract partial class GameScene : BaseUIScene
    {
        /// <summary>
        /// Assigned in Awake, so the most recently awakened GameScene replaces any earlier one.
        /// </summary>
        public static GameScene Instance;

        /// <summary>
        /// Set to Normal as the last step of Awake, after scene objects have been initialized.
        /// </summary>
        [HideInInspector]
        public GameStatuses GameStatus;

        protected GameCharacterInfoPanel heroInfoPanel;
        protected GameCharacterInfoPanel allyInfoPanel;
        protected GameEnemyInfoPanel enemyInfoPanel;
        protected GameAllyQuestInfoPanel allyQuestInfoPanel;

        [HideInInspector]
        public SimpleRpgCamera camera;

        [HideInInspector]
        public Hero hero;

        [HideInInspector]
        public Ally ally;

        [HideInInspector]
        public HeroController heroController;

        [HideInInspector]
        public AllyController allyController;

        [HideInInspector]
        public bool IsInputEnabled;

        protected Enemy currentEnemy;
        protected EnemyController currentEnemyController;
        protected GameTeleport gameTeleport;
        protected GameMercenaryBoard gameMercenaryBoard;
        protected SaveCheckpoint[] saveCheckpoints;

        public SoundsController sounds;

        [HideInInspector]
        public MusicController music;

        [HideInInspector]
        public PoolManager Pool;

        protected Light staticGlobalLight;
        protected bool sceneHasFog = false;

        protected UIWindowManager uiWindowManager;
        protected GameActiveTaskInfoPanel activeTaskPanel;
        protected GameInventoryWindow inventoryDlg;
        protected GameMercenaryWindow mercenaryDlg;
        protected GameActionsPanel actionsPanel;
        protected GameLocationPanel locationPanel;
        protected GameLevelUpPanel levelUpPanel;
        protected GamePauseWindow pauseDlg;
        protected SettingsDialog settingsDlg;
        protected GameOverPanel gameOverPanel;
        protected GameQuestCompleted questCompletedPanel;
        protected GameRespecWindow respecDlg;
        protected GameMerchantWindow merchantDlg;

        protected GameObject pickupContainer;
        protected VideoRewardPanel videoRewardPanel;
        protected FacebookRewardPanel facebookRewardPanel;
        protected AutoReturnToBasePanel autoReturnToBasePanel;

        protected ConfirmDialog confirmExitDlg;
        protected ConfirmDialog confirmAbandonDlg;

        protected DMMap minimap;

        protected List<GameLocation> locations;

        /// <summary>
        /// The fields from here down to dialogueNpcRescuable hold the context of one running
        /// dialogue: its engine, the related task controller, the completion callback, whether it
        /// activates a quest, and a rescuable NPC.
        /// </summary>
        private DialoguesEngine currentDialogue;

        private QuestTaskController dialogueTaskController;
        private DialoguesEngine.DialogueCompletedDelegate dialogueCompletedDelegate;
        private bool dialogueIsQuestActivator;
        private NpcRescuableController dialogueNpcRescuable;

        protected QuestController activeQuestController;
        protected QuestTaskController activeTaskController;
        protected QuestTaskController activatorTaskController;

        protected string enteringLocationId;

        [HideInInspector]
        public ScoreFlash ScoreFlashCharacter;
        [HideInInspector]
        public ScoreFlash ScoreFlashToast;

        protected bool isPauseDisabled;

        protected QuestController[] questControllers;

        protected ConfirmDialog teleportConfirmDlg;
        protected ConfirmDialog locationConfirmDlg;
        protected ConfirmDialog alliesConfirmDlg;
        protected ConfirmDialog videoRewardConfirmDlg;
        protected ConfirmDialog facebookRewardConfirmDlg;

        private AutoModesStatuses amStatusPrev;
        private AutoModesStatuses amStatus;
        private int currentTaskId = 0;
        private List<PickableObject> amPickables;
        private List<NpcRescuableController> amRescuables;
        private int currentPickablesIndex = 0;
        private int currentPickablesCount = 0;
        private int currentReascuablesIndex = 0;
        private int currentReascuablesCount = 0;
        private AutoModeHeroController amController;
        private GameObject amTriggerTarget;
        private GameObject amQuestTarget;
        private GameLocation amLocationTarget;
        private GameObject amMoveTarget;
        private BreakableObject amBreakableTarget;
        private float autoHpCheckTime = 0;
        private float autoEquipCheckTime = 0;
        private float autoEquipBuyTime = 0;
        private float autoPotionsBuyTime = 0;
        private float autoUseItemsTime = 0;
        private float autoRefillHealthTime = 0;
        private float timeoutGoingToBreakables = 0;

        /// <summary>
        /// Built with exactly three entries per scene instance: the first uses the parameterless
        /// constructor and the other two pass explicit arguments.
        /// </summary>
        private RecordModeQuest[] recordQuests = new RecordModeQuest[]
        {
            new RecordModeQuest(),
            new RecordModeQuest(1, "Q1_03P", 4),
            new RecordModeQuest(3, "Q3_02P", 3)
        };

        /// <summary>
        /// Each concrete scene must supply this id, and IsBaseLocation depends on it.
        /// </summary>
        public abstract string SceneLocationId { get; }

        protected override bool IsSceneMusicManaged => true;

        /// <summary>
        /// Defaults for per-scene tuning, which subclasses override. Most are zero, the agent step
        /// offset is 0.3, the slope limit is 30, the hero light is on and the character scale is 1.
        /// </summary>
        protected virtual float CameraZoomDistance => 0;
        protected virtual float CameraYAngle => 0;
        protected virtual float CameraXAngle => 0;
        protected virtual float HeroAgentStepOffset => 0.3f;
        protected virtual float HeroAgentSlopeLimit => 30f;
        protected virtual bool HeroLightEnabled => true;
        protected virtual float HeroLightRange => 0;
        protected virtual float HeroLightIntensity => 0;
        protected virtual float HeroLightY => 0;
        protected virtual float EnemiesLightIntensity => 0;
        public virtual bool IsActionsDisabledInScene => false;
        protected virtual string AutoGameMusicName => null;
        protected virtual bool IsNonRepeatableLocation => false;
        protected virtual float MaxCameraFarClipDistance => 0;
        protected virtual float ChractersScaleFactor => 1f;

        /// <summary>
        /// A public accessor for the protected virtual value, so outside callers get whatever the
        /// concrete scene overrides it with.
        /// </summary>
        public float GetHeroAgentStepOffset()
        {
            return HeroAgentStepOffset;
        }

        public float GetHeroAgentSlopeLimit()
        {
            return HeroAgentSlopeLimit;
        }

        public bool IsZenvodorHero()
        {
            // Returns true only when a hero exists and its Name exactly equals the fixed string.
            // The string == comparison is case-sensitive, and a null XQContext.Hero yields false
            // without reading Name.
            if (XQContext.Hero != null && XQContext.Hero.Name == "devhero0000xx")
                return true;
            return false;
        }

        public bool IsBaseLocation()
        {
            // For this one fixed id the method returns false at once, without a lookup.
            if (SceneLocationId == "A0BASE")
                return false;
            // The lookup can return null. In that case the next line gives false instead of
            // throwing.
            GameLocationInfo loc = QuestsHelper.GetLocationById(SceneLocationId);
            return loc != null && loc.IsBaseLocation;
        }

        protected override float GetHighRatioScaler(string canvasName)
        {
            // These two canvas names get a fixed 0.05 scaler. Any other name falls through to the
            // base class value.
            if (canvasName == "CanvasTestController" || canvasName == "CanvasActiveTask")
                return 0.05f;
            else
                return base.GetHighRatioScaler(canvasName);
        }

        public override void Awake()
        {
            // The base Awake runs first, so the base class has finished its own setup before this
            // scene initializes.
            base.Awake();

            // Instance is assigned before AIContext.Initialize and InitSceneObjects run. Anything
            // they reach through GameScene.Instance therefore already sees this scene.
            Instance = this;

            // AIContext is initialized ahead of InitSceneObjects, so the scene objects set up next
            // find it ready.
            AIContext.Initialize();

            InitSceneObjects();

            // The status is set last, so it only reads Normal once every initialization step above
            // has completed without throwing.
            GameStatus = GameStatuses.Normal;
        }
    }
}
