/*
 * Turns a level region into a group of enemies in three one-shot stages: GenerateEnemies creates
 * inactive enemies from child EnemySpawner markers and, for AutoSpawn regions, at random points in
 * the spawn spheres; the spawn trigger or SpawnEnemies activates them and destroys the markers;
 * the wake trigger or WakeEnemies sends them to pursue. Initialize wires both
 * RegionTriggerController triggers to hero or ally entry, or removes them for code-spawned,
 * sight-based or effect-spawned regions. The Is…Completed flags make each stage run once, and the
 * Enemies list carries the enemies from stage to stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Engine.Stats;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Items.Base;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Per-enemy settings held by an EnemySpawner and passed to GameScene.SpawnEnemy; randomly
    /// generated enemies get null instead.
    /// </summary>
    [Serializable]
    public class EnemySpawnProperties
    {
        public float WanderDistance;
        public bool WakeSightDisabled;
        public bool WakeDistanceDisabled;

        public string String1;
        public string String2;
        public string String3;

        public bool Bool1;
        public bool Bool2;
        public bool Bool3;

        public int Int1;
        public int Int2;
        public int Int3;

        public float Float1;
        public float Float2;
        public float Float3;
    }

    public class EnemyRegionSpawner : CoroutineBehavior
    {
        /// <summary>
        /// Only AutoSpawn changes behavior in this class: GenerateEnemies adds random enemies for
        /// it.
        /// </summary>
        public enum RegionTypes
        {
            ManualSpawn, //deprecado: sólo usado en una región donde el disparador de spawn siempre debe estar lejos de los enemigos
            AutoSpawn
        }
        /// <summary>
        /// ActivateEnemies turns these into a starting AI status: Wander gives Wander, and StandBy
        /// gives None, or Idle when UseSightToPursue is set.
        /// </summary>
        public enum EnemyBehaviors
        {
            StandBy,
            Wander
        }
        /// <summary>
        /// Any value but None removes the wake trigger in Initialize and makes activation play a
        /// smoke effect and then pursue the hero; SmokeSmall picks the small prefab, and every
        /// other value picks the large one.
        /// </summary>
        public enum SpawnEffects
        {
            None,
            SmokeSmall,
            SmokeBig
        }

        public string RegionCode;
        public RegionTypes RegionType = RegionTypes.ManualSpawn;
        public EnemyBehaviors EnemyBehavior = EnemyBehaviors.StandBy;
        /// <summary>
        /// When true, the wake trigger is destroyed in Initialize, StandBy enemies start Idle, and
        /// a wake does not send enemies to pursue.
        /// </summary>
        public bool UseSightToPursue = false;
        /// <summary>
        /// Both triggers are dereferenced in Initialize unless removed first: WakeTrigger whenever
        /// neither sight nor a spawn effect is used, SpawnTrigger whenever the region is not
        /// spawned by code.
        /// </summary>
        public RegionTriggerController SpawnTrigger;
        public RegionTriggerController WakeTrigger;
        /// <summary>
        /// Random enemies are turned to face this object; it is destroyed at the end of generation.
        /// </summary>
        public GameObject LookAtDirection;
        /// <summary>
        /// Spawn spheres for random enemies: wizards alternate between the two wizard spheres,
        /// archers between the two ranged ones, all others use the melee sphere, and a mini-boss or
        /// leader stands at the center of SpawnAreaBoss.
        /// </summary>
        public SphereCollider SpawnAreaWizard1;
        public SphereCollider SpawnAreaWizard2;
        public SphereCollider SpawnAreaRanged1;
        public SphereCollider SpawnAreaRanged2;
        public SphereCollider SpawnAreaMelee;
        public SphereCollider SpawnAreaBoss;
        public bool IsSpawnedByCode; //no creados por el jugador
        public SpawnEffects SpawnEffect = SpawnEffects.None; //solo aplica para el spawn por código del jugador

        /// <summary>
        /// none disables a role; a mini-boss takes precedence over a leader, so at most one of the
        /// two is generated.
        /// </summary>
        public XQConsts.EnemiesTypes AutoEnemyType = XQConsts.EnemiesTypes.none;
        public XQConsts.EnemiesTypes AutoLeaderType = XQConsts.EnemiesTypes.none;
        public XQConsts.EnemiesVariants AutoLeaderVariant = XQConsts.EnemiesVariants.warrior;
        public XQConsts.EnemiesTypes AutoMiniBossType = XQConsts.EnemiesTypes.none;
        public XQConsts.EnemiesVariants AutoMiniBossVariant = XQConsts.EnemiesVariants.warrior;
        /// <summary>
        /// Preset count ranges, used only when maxCount is 0 or less.
        /// </summary>
        public AutoEnemyCounts AutoEnemyCount = AutoEnemyCounts.c4_7;
        public enum AutoEnemyCounts
        {
            c4_7,
            c2_4,
            c5_8 = 3
        }

        /// <summary>
        /// A positive maxCount replaces the preset, and the count is then drawn from minCount and
        /// maxCount as given.
        /// </summary>
        public int minCount;
        public int maxCount;
        /// <summary>
        /// When false and a wake trigger with a sphere collider exists, a focus object is built
        /// around the mini-boss or leader.
        /// </summary>
        public bool IgnoreFocusOnBossOrLeader = false;

        /// <summary>
        /// Set by the first spawn effect, so later effects in the region play muted.
        /// </summary>
        private bool isSpawnSoundPlayed = false;

        /// <summary>
        /// Created in Initialize; every generated enemy is added while inactive, and activation and
        /// waking both iterate it.
        /// </summary>
        [HideInInspector]
        public List<EnemyController> Enemies;

        /// <summary>
        /// Subclasses can set this to make Initialize a no-op.
        /// </summary>
        protected bool isInitialized = false;
        [HideInInspector]
        public bool IsGenerateCompleted = false;
        [HideInInspector]
        public bool IsSpawnCompleted = false;
        [HideInInspector]
        public bool IsWakeCompleted = false;

        #region INIT

        /// <summary>
        /// Called from Start and again from GenerateEnemies, so the guard keeps it to one run; a
        /// second run would replace the Enemies list and lose the enemies already generated.
        /// </summary>
        protected virtual void Initialize()
        {
            if (this.isInitialized)
            { //el ideal es que no se ejecute 2 veces en el mismo ciclo de juego.
                return;
            }

            this.isInitialized = true;

            this.Enemies = new List<EnemyController>();

            // Sight-based regions never wake by trigger, and effect regions send enemies to Pursue
            // straight after the smoke in CreateSpawnEffect.
            if (this.UseSightToPursue || this.SpawnEffect != SpawnEffects.None)
            {
                //nunca va a usar el Wake en este caso. Eliminar colisionador para evitar errores y mejor difusión del comportamiento
                UnityEngine.Object.Destroy(this.WakeTrigger.gameObject);
                this.WakeTrigger = null;
            }
            else
            {
                // Only hero and ally layers are watched, and the handler still checks which
                // component the collider carries.
                this.WakeTrigger.mask = XQContext.Layers.HeroAllyMask;
                this.WakeTrigger.TriggerEnterered += new RegionTriggerController.TriggerEntereredDelegate(this.WakeTrigger_TriggerEnterered);
            }

            if (this.IsSpawnedByCode)
            { //si es generado por código del jugador, inactivarlo y activarlo después desde afuera
                UnityEngine.Object.Destroy(this.SpawnTrigger.gameObject);
                this.SpawnTrigger = null;

                // The wake trigger is disabled rather than destroyed, so SpawnEnemies(false) can
                // switch it back on.
                if (this.WakeTrigger != null)
                {
                    this.WakeTrigger.gameObject.SetActive(false);
                }
            }
            else
            {
                this.SpawnTrigger.mask = XQContext.Layers.HeroAllyMask;
                this.SpawnTrigger.TriggerEnterered += new RegionTriggerController.TriggerEntereredDelegate(this.SpawnTrigger_TriggerEnterered);
            }

            // Only the marker renderers are hidden now; the markers stay until GenerateEnemies
            // destroys them.
            this.HideSpawners();
        }

        private void Start()
        { //se ejecuta debido a que se activa el gameobject GeneralSettings
            this.Initialize();
        }

        /// <summary>
        /// A hero is checked before an ally, and whichever entered becomes the pursuit target;
        /// returns true only when the collider belonged to one of them.
        /// </summary>
        private bool WakeTrigger_TriggerEnterered(GameObject me, Collider other)
        {
            HeroController hero = other.GetComponent<HeroController>();
            if (hero != null)
            {
                this.WakeTriggerActivated(hero);
                return true;
            }
            else
            {
                AllyController ally = other.GetComponent<AllyController>();
                if (ally != null)
                {
                    this.WakeTriggerActivated((CharBaseController)ally);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same hero or ally check as the wake handler, but the entering character is not passed
        /// on.
        /// </summary>
        private bool SpawnTrigger_TriggerEnterered(GameObject me, Collider other)
        {
            HeroController hero = other.GetComponent<HeroController>();
            if (hero != null)
            {
                this.SpawnTriggerActivated();
                return true;
            }
            else
            {
                AllyController ally = other.GetComponent<AllyController>();
                if (ally != null)
                {
                    this.SpawnTriggerActivated();
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region OPERATIONS

        /// <summary>
        /// Entry point for regions started by code: activates the enemies, then either wakes them
        /// toward the hero at once or enables the wake trigger that Initialize left inactive.
        /// Enemies must be generated first, because spawning sets IsSpawnCompleted even when the
        /// list is empty and will not run again.
        /// </summary>
        public virtual void SpawnEnemies(bool wakeEnemies)
        {
            this.SpawnTriggerActivated();

            if (wakeEnemies)
            {
                this.WakeEnemies();
            }
            else if (this.WakeTrigger != null)
            {
                this.WakeTrigger.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The target is always the scene's hero, whoever is closest.
        /// </summary>
        public virtual void WakeEnemies()
        {
            this.WakeTriggerActivated(GameScene.Instance.heroController);
        }

        /// <summary>
        /// Runs once: activates the enemies, then destroys the look-at object, the spawn trigger
        /// and every spawn sphere, so random generation must happen before this.
        /// </summary>
        private void SpawnTriggerActivated()
        {
            try
            {
                if (!this.IsSpawnCompleted)
                {
                    this.ActivateEnemies();

                    if (this.LookAtDirection != null)
                    {
                        UnityEngine.Object.Destroy(this.LookAtDirection);
                    }

                    if (this.SpawnTrigger != null)
                    {
                        UnityEngine.Object.Destroy(this.SpawnTrigger.gameObject);
                    }
                    if (this.SpawnAreaMelee != null)
                    {
                        UnityEngine.Object.Destroy(this.SpawnAreaMelee.gameObject);
                    }
                    if (this.SpawnAreaRanged1 != null)
                    {
                        UnityEngine.Object.Destroy(this.SpawnAreaRanged1.gameObject);
                    }
                    if (this.SpawnAreaRanged2 != null)
                    {
                        UnityEngine.Object.Destroy(this.SpawnAreaRanged2.gameObject);
                    }
                    if (this.SpawnAreaWizard1 != null)
                    {
                        UnityEngine.Object.Destroy(this.SpawnAreaWizard1.gameObject);
                    }
                    if (this.SpawnAreaWizard2 != null)
                    {
                        UnityEngine.Object.Destroy(this.SpawnAreaWizard2.gameObject);
                    }
                    if (this.SpawnAreaBoss != null)
                    {
                        UnityEngine.Object.Destroy(this.SpawnAreaBoss.gameObject);
                    }

                    // Destroy takes effect at the end of the frame, so the fields are cleared to
                    // make later checks in the same frame see them as gone.
                    this.LookAtDirection = null;
                    this.SpawnTrigger = null;
                    this.SpawnAreaMelee = null;
                    this.SpawnAreaRanged1 = null;
                    this.SpawnAreaRanged2 = null;
                    this.SpawnAreaWizard1 = null;
                    this.SpawnAreaWizard2 = null;
                    this.SpawnAreaBoss = null;

                    // Set last, so if an exception is logged partway through, the flag stays false
                    // and a later trigger retries the spawn.
                    this.IsSpawnCompleted = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        /// <summary>
        /// Runs once: creates every enemy inactive from the active child EnemySpawner components,
        /// then adds random ones for AutoSpawn regions.
        /// </summary>
        public virtual void GenerateEnemies()
        {
            if (!this.IsGenerateCompleted)
            {
                this.Initialize(); //hay casos en que la región no se ha inicializado (cuando es generada por código y no por trigger enter)

                // The default overload skips spawners on inactive objects.
                EnemySpawner[] spawners = this.GetComponentsInChildren<EnemySpawner>();
                if ((spawners != null) && (spawners.Length > 0))
                {
                    for (int i = 0; i < spawners.Length; i++)
                    {
                        EnemySpawner spawner = spawners[i];
                        XQConsts.EnemiesTypes ddType = spawner.EnemyType;
                        XQConsts.EnemiesVariants variant = spawner.Variant;
                        XQConsts.EnemiesGrades grade = spawner.Grade;

                        if (spawner.Placeholder != null)
                        {
                            UnityEngine.Object.Destroy(spawner.Placeholder.gameObject);
                        }
                        if (spawner.LookAt != null)
                        {
                            UnityEngine.Object.Destroy(spawner.LookAt.gameObject);
                        }

                        if (ddType != XQConsts.EnemiesTypes.none)
                        {
                            // The spawner's own GameObject is passed as the placement object, and
                            // the enemy stays inactive until ActivateEnemies.
                            EnemyController enemyController = GameScene.Instance.SpawnEnemy(ddType, variant, grade, spawner.SpawnProperties, spawner.gameObject);
                            enemyController.gameObject.SetActive(false);

                            this.Enemies.Add(enemyController);
                        }
                        else
                        {
                            // A spawner with type none only logs an error; no enemy is created for
                            // it.
                            Debug.LogError("THERE IS AN ENEMY SPAWNER WITH ENEMY TYPE = NONE: " + this.gameObject.name);
                        }

                        // The spawner component is removed whether or not an enemy was created.
                        UnityEngine.Object.Destroy(spawner);
                    }
                }

                if (this.RegionType == RegionTypes.AutoSpawn)
                {
                    this.GenerateRandomEnemies();
                }

                // Destroyed only after GenerateRandomEnemies has used it to turn the random
                // enemies.
                if (this.LookAtDirection != null)
                {
                    UnityEngine.Object.Destroy(this.LookAtDirection);
                    this.LookAtDirection = null;
                }

                this.IsGenerateCompleted = true;
            }
        }

        /// <summary>
        /// Example: EnemyBehavior StandBy with UseSightToPursue false gives status None, so the
        /// enemy is activated but stays put until the wake stage sends it to pursue.
        /// </summary>
        private void ActivateEnemies()
        {
            if (this.Enemies != null)
            {
                EnemyController.AIStatuses status;

                foreach (EnemyController enemy in this.Enemies)
                {
                    status = EnemyController.AIStatuses.None;
                    if (this.EnemyBehavior == EnemyBehaviors.StandBy)
                    {
                        if (this.UseSightToPursue)
                        {
                            status = EnemyController.AIStatuses.Idle;
                        }
                    }
                    else
                    {
                        status = EnemyController.AIStatuses.Wander;
                    }

                    // Each enemy object is switched on before its status or spawn effect is
                    // applied.
                    enemy.gameObject.SetActive(true);

                    if (this.SpawnEffect == SpawnEffects.None)
                    {
                        enemy.Activate(status); //si por ejemplo se le indican rutas para patrullar, esto no lo detiene, pues su status es independiente
                    }
                    else
                    {
                        // With a spawn effect the status is handed to CreateSpawnEffect, which
                        // ends by setting Pursue toward the hero.
                        this.StartPausableCoroutine(this.CreateSpawnEffect(enemy, status));
                    }
                }
            }
        }

        /// <summary>
        /// Hides the renderers of each spawner's placeholder and look-at markers so they are
        /// invisible in play.
        /// </summary>
        private void HideSpawners()
        {
            EnemySpawner[] spawners = this.GetComponentsInChildren<EnemySpawner>();
            if ((spawners != null) && (spawners.Length > 0))
            {
                for (int i = 0; i < spawners.Length; i++)
                {
                    EnemySpawner spawner = spawners[i];

                    if (spawner.Placeholder != null)
                    {
                        Renderer render = spawner.Placeholder.GetComponent<Renderer>();
                        if (render != null)
                        {
                            render.enabled = false;
                        }
                    }
                    if (spawner.LookAt != null)
                    {
                        Renderer render = spawner.LookAt.GetComponent<Renderer>();
                        if (render != null)
                        {
                            render.enabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plays the smoke prefab 0.2 units above the enemy, starts the enemy rising from the
        /// ground, waits 0.6 seconds and then sets it to pursue the hero.
        /// </summary>
        private System.Collections.IEnumerator CreateSpawnEffect(EnemyController enemy, EnemyController.AIStatuses initialStatus)
        {
            string effectName = "SpawnSmokeLarge";
            if (this.SpawnEffect == SpawnEffects.SmokeSmall)
            {
                effectName = "SpawnSmokeSmall";
            }
            GameObject prefab = Resources.Load("Particles/Effects/" + effectName) as GameObject;
            // A missing prefab only skips the smoke; the rise and the pursuit still happen.
            if (prefab != null)
            {
                GameObject effectGo = UnityEngine.Object.Instantiate(prefab, this.transform) as GameObject;
                effectGo.transform.position = enemy.transform.position + new Vector3(0, 0.2f, 0);
                // Only the first effect in the region keeps its sound, and none do when sound is
                // off; the flag is set in both cases.
                if ((!XQContext.Settings.IsSoundOn) || this.isSpawnSoundPlayed)
                {
                    AudioSource audio = effectGo.GetComponentInChildren<AudioSource>();
                    if (audio != null)
                    {
                        audio.enabled = false; //por código porque el gameobject padre está inactivo, asi que espera a que se active para los siguientes efectos
                    }
                }
                this.isSpawnSoundPlayed = true;
            }

            enemy.SpawnFromTheGround(0.5f);

            yield return new WaitForSeconds(0.6f);

            enemy.Activate(EnemyController.AIStatuses.Pursue, GameScene.Instance.heroController);
        }

        /// <summary>
        /// Runs once: unless the region relies on sight, each enemy pursues the given character,
        /// and the wake trigger is destroyed either way.
        /// </summary>
        private void WakeTriggerActivated(CharBaseController targetController)
        {
            try
            {
                if (!this.IsWakeCompleted)
                {
                    if (!this.UseSightToPursue)
                    {
                        foreach (EnemyController enemy in this.Enemies)
                        {
                            enemy.Activate(EnemyController.AIStatuses.Pursue, targetController);
                        }
                    }

                    if (this.WakeTrigger != null)
                    {
                        UnityEngine.Object.Destroy(this.WakeTrigger.gameObject);
                    }

                    // Set last, so an exception logged mid-loop leaves the wake to be retried by a
                    // later call.
                    this.IsWakeCompleted = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        /// <summary>
        /// Places an optional mini-boss or leader at the center of SpawnAreaBoss, then a random
        /// number of regular enemies, each at the best of up to three random points in its
        /// variant's sphere, where best means farthest from the nearest enemy already placed.
        /// </summary>
        private void GenerateRandomEnemies()
        {
            List<Vector3> generatedPositions = new List<Vector3>();

            if (this.AutoMiniBossType != XQConsts.EnemiesTypes.none)
            {
                // SpawnAreaBoss must be assigned whenever a mini-boss or leader type is chosen.
                Vector3 spawnPosition = this.SpawnAreaBoss.transform.position;
                EnemyController boss = this.GenerateEnemy("EnemyBoss", spawnPosition, this.AutoMiniBossType, this.AutoMiniBossVariant, XQConsts.EnemiesGrades.miniboss);
                generatedPositions.Add(boss.gameObject.transform.position);
                if (!this.IgnoreFocusOnBossOrLeader)
                {
                    this.GenerateFocusOnBoss(boss.gameObject);
                }
            }
            else if (this.AutoLeaderType != XQConsts.EnemiesTypes.none)
            {
                Vector3 spawnPosition = this.SpawnAreaBoss.transform.position;
                EnemyController leader = this.GenerateEnemy("EnemyLeader", spawnPosition, this.AutoLeaderType, this.AutoLeaderVariant, XQConsts.EnemiesGrades.leader);
                generatedPositions.Add(leader.gameObject.transform.position);
                if (!this.IgnoreFocusOnBossOrLeader)
                {
                    this.GenerateFocusOnBoss(leader.gameObject);
                }
            }

            if (this.AutoEnemyType != XQConsts.EnemiesTypes.none)
            {
                int minEnemyCount;
                int maxEnemyCount;

                // Example: maxCount 0 with preset c2_4 gives the range 2 to 4; maxCount 6 with
                // minCount 3 gives 3 to 6 whatever the preset.
                if (this.maxCount > 0)
                {
                    minEnemyCount = this.minCount;
                    maxEnemyCount = this.maxCount;
                }
                else if (this.AutoEnemyCount == AutoEnemyCounts.c2_4)
                {
                    minEnemyCount = 2;
                    maxEnemyCount = 4;
                }
                else if (this.AutoEnemyCount == AutoEnemyCounts.c5_8)
                {
                    minEnemyCount = 5;
                    maxEnemyCount = 8;
                }
                else
                {
                    minEnemyCount = 4;
                    maxEnemyCount = 7;
                }

                // The upper bound is passed as maxEnemyCount + 1, so c4_7 calls Next(4, 8).
                int enemyCount = XQGameContext.Rnd.Next(minEnemyCount, maxEnemyCount + 1);
                // Alternation toggles: the first wizard goes to Wizard1, the second to Wizard2,
                // the third back to Wizard1; archers alternate the same way between the ranged
                // spheres.
                bool wizardLaterSphere = false;
                bool rangedLaterSphere = false;

                for (int i = 0; i < enemyCount; i++)
                {
                    XQConsts.EnemiesTypes ddType = this.AutoEnemyType;
                    XQConsts.EnemiesVariants enemyVariant = EnemyStatsHelper.GetEnemyRandomVariant(ddType);
                    // Variants other than wizard and archer use the melee sphere.
                    SphereCollider spawnArea = this.SpawnAreaMelee;
                    if (enemyVariant == XQConsts.EnemiesVariants.wizard)
                    {
                        spawnArea = wizardLaterSphere ? this.SpawnAreaWizard2 : this.SpawnAreaWizard1;
                        wizardLaterSphere = !wizardLaterSphere;
                    }
                    else if (enemyVariant == XQConsts.EnemiesVariants.archer)
                    {
                        spawnArea = rangedLaterSphere ? this.SpawnAreaRanged2 : this.SpawnAreaRanged1;
                        rangedLaterSphere = !rangedLaterSphere;
                    }

                    Vector3 spawnPosition = Vector3.zero;
                    float maxDistance = 0;
                    // The point with the largest distance to its nearest placed enemy is kept
                    // across the tries.
                    int maxSearches = 3;
                    if (generatedPositions.Count == 0)
                    { //si aun no se ha generado de ninguna manera, sólo intentar 1 vez porque no importa buscar la máxima distancia del punto generado vs la distancia con el anterior
                        maxSearches = 1;
                    }
                    for (int ii = 0; ii < maxSearches; ii++)
                    {
                        float radius = 0;
                        Bounds bounds = spawnArea.bounds;
                        // The radius is half the world-space x size of the collider's bounds.
                        radius = bounds.size.x / 2;

                        Vector3 generatedPosition;
                        bool found = XQHelper.RandomPointInCircle(spawnArea.transform.position, radius, out generatedPosition);
                        float curDistance = 0;
                        if (found)
                        {
                            // Leaves curDistance at the distance to the nearest placed enemy;
                            // placed enemies at 2 and 5 units give 2, and with none placed it
                            // stays 0.
                            foreach (Vector3 prevPos in generatedPositions)
                            {
                                float checkingDistance = Vector3.Distance(generatedPosition, prevPos);
                                if ((curDistance == 0) || (checkingDistance < curDistance))
                                {
                                    curDistance = checkingDistance; //nos quedamos con la menor, para poder buscar la máxima posible después
                                }
                            }
                        }
                        else
                        {
                            // A failed search scores 1000, so that candidate wins with whatever
                            // position RandomPointInCircle returned.
                            curDistance = 1000;
                        }

                        // The first candidate is always taken while maxDistance is still 0; after
                        // that, nearest distances of 2, 4 and 3 keep the second candidate.
                        if ((maxDistance == 0) || (curDistance > maxDistance))
                        { //== 0 para poner valor en el primero (no limitarlo en que se encuentre lejos de todo el mundo)
                            maxDistance = curDistance;
                            spawnPosition = generatedPosition;
                        }
                    }

                    // Names run Enemy1, Enemy2 and so on, and each new position joins the list so
                    // later candidates keep away from it.
                    EnemyController enemy = this.GenerateEnemy("Enemy" + (i + 1), spawnPosition, ddType, enemyVariant, XQConsts.EnemiesGrades.normal);
                    generatedPositions.Add(enemy.gameObject.transform.position);
                }
            }
            else if (!(this is EnemyMercsContainer))
            {
                LogHelper.LogDebug("ATTENTION! AUTOMATIC REGION HAS NO ENEMY TYPE SET.");
            }
        }

        /// <summary>
        /// Only when a wake trigger with a SphereCollider still exists: places the FocusOnObject
        /// prefab at the region origin, gives its sphere the wake radius plus 1.5, and points it at
        /// the boss or leader; a wake radius of 6 gives 7.5. Regions whose wake trigger was removed
        /// in Initialize get no focus.
        /// </summary>
        private void GenerateFocusOnBoss(GameObject bossGo)
        {
            try
            {
                if (this.WakeTrigger != null)
                {
                    SphereCollider wakeCollider = this.WakeTrigger.gameObject.GetComponent<SphereCollider>();
                    if (wakeCollider != null)
                    {
                        GameObject focusPrefab = Resources.Load<GameObject>("GameScene/FocusOnObject");
                        GameFocusOnObject focus = UnityEngine.Object.Instantiate<GameObject>(focusPrefab, this.gameObject.transform).GetComponent<GameFocusOnObject>();
                        focus.transform.localPosition = Vector3.zero;
                        focus.transform.localRotation = Quaternion.identity;

                        SphereCollider focusCollider = focus.GetComponentInChildren<SphereCollider>();
                        if (focusCollider != null)
                        {
                            focusCollider.transform.localPosition = Vector3.zero;
                            focusCollider.transform.localRotation = Quaternion.identity;
                            focusCollider.radius = wakeCollider.radius + 1.5f;
                        }

                        focus.FocusObject = bossGo;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error generating focus object: " + ex);
            }
        }

        /// <summary>
        /// Builds a placeholder from the Enemy prefab under the region, names and positions it,
        /// turns it toward LookAtDirection if set, strips the prefab's EnemySpawner and its
        /// markers, then spawns the enemy there inactive and adds it to Enemies.
        /// </summary>
        private EnemyController GenerateEnemy(string name, Vector3 position, XQConsts.EnemiesTypes enemyType, XQConsts.EnemiesVariants enemyVariant, XQConsts.EnemiesGrades enemyGrade)
        {
            position.y += 0.1f; //usarán un enemySpawner, por tanto, debe brincar desde un poco por encima de su centro de gravedad
            GameObject prefab = Resources.Load<GameObject>("GameScene/Placeholders/Enemy");
            GameObject placeholderGo = UnityEngine.Object.Instantiate<GameObject>(prefab, this.gameObject.transform);
            placeholderGo.name = name;
            placeholderGo.transform.position = position;

            if (this.LookAtDirection != null)
            {
                placeholderGo.transform.LookAt(this.LookAtDirection.transform);
            }

            EnemySpawner spawner = placeholderGo.GetComponent<EnemySpawner>();
            if (spawner != null)
            {
                if (spawner.Placeholder != null)
                {
                    UnityEngine.Object.Destroy(spawner.Placeholder.gameObject);
                }
                if (spawner.LookAt != null)
                {
                    UnityEngine.Object.Destroy(spawner.LookAt.gameObject);
                }

                UnityEngine.Object.Destroy(spawner);
            }

            // Random enemies get no spawn properties.
            EnemyController enemyController = GameScene.Instance.SpawnEnemy(enemyType, enemyVariant, enemyGrade, null, placeholderGo);
            enemyController.gameObject.SetActive(false);

            this.Enemies.Add(enemyController);

            return enemyController;
        }

        #endregion
    }
}
