/*
 * Runs the game scene's modal flows: dialogue fades, the enemy info panel, inventory use and drop,
 * pausing, location transitions, handing off to shop, hero management and ally scenes loaded
 * additively, and exit and game over. Several flows share instance state: dialogueTaskController
 * and dialogueCompletedDelegate during a dialogue, enteringLocationId between a location prompt
 * and its answer, and the confirm dialog fields between Show and the close handler. Sub-scene
 * flows run in a fixed order: a fader's FadeIn, then its FadeInCompleted handler hides this scene
 * and loads the other one, then a Handle*Closed method reactivates and repositions everything.
 * Pausing goes through SetGamePaused, which each close handler calls again to resume.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CinemaDirector;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Handlers;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Engine.UI;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public abstract partial class GameScene : BaseUIScene
    {
        /// <summary>
        /// Sets up the dialogue view once the dialogue fader's fade-in finishes: it turns on the
        /// dialogue camera, blocks input, snaps hero and ally onto their placeholders and marks the
        /// NPC as talking. The dialogue itself starts only later, in
        /// DialogueFader_FadeOutCompleted.
        /// </summary>
        private void DialogueFader_FadeInCompleted()
        {
            // For automatic dialogues the camera is moved onto the hero before it is activated.
            if (this.dialogueTaskController.IsAutoDialogue)
            {
                LevelHelper.PlaceCameraOnChar(this.dialogueTaskController.DialogueCamera, this.heroController);
            }

            this.Activate(this.dialogueTaskController.DialogueCamera.gameObject);

            this.EnableUserIteraction(false);

            // Each placeholder is turned to face the NPC, or the character if there is no NPC,
            // before its transform is copied, so the hero takes on that facing rotation and not
            // the placeholder's authored one.
            if (this.dialogueTaskController.DialogueHeroPlaceholder != null)
            {
                if (this.dialogueTaskController.DialogueNpc != null)
                {
                    this.dialogueTaskController.DialogueHeroPlaceholder.transform.LookAt(this.dialogueTaskController.DialogueNpc.gameObject.transform);
                }
                else if (this.dialogueTaskController.DialogueChar != null)
                {
                    this.dialogueTaskController.DialogueHeroPlaceholder.transform.LookAt(this.dialogueTaskController.DialogueChar.transform);
                }

                this.heroController.transform.position = this.dialogueTaskController.DialogueHeroPlaceholder.transform.position;
                this.heroController.transform.rotation = this.dialogueTaskController.DialogueHeroPlaceholder.transform.rotation;
            }

            // The ally is positioned only when both an ally placeholder and an ally exist;
            // otherwise the ally stays where it was.
            if (this.dialogueTaskController.DialogueAllyPlaceholder != null && this.allyController != null)
            {
                if (this.dialogueTaskController.DialogueNpc != null)
                {
                    this.dialogueTaskController.DialogueAllyPlaceholder.transform.LookAt(this.dialogueTaskController.DialogueNpc.gameObject.transform);
                }
                else if (this.dialogueTaskController.DialogueChar != null)
                {
                    this.dialogueTaskController.DialogueAllyPlaceholder.transform.LookAt(this.dialogueTaskController.DialogueChar.transform);
                }

                this.allyController.transform.position = this.dialogueTaskController.DialogueAllyPlaceholder.transform.position;
                this.allyController.transform.rotation = this.dialogueTaskController.DialogueAllyPlaceholder.transform.rotation;
            }

            // Outside the tutorial the hero is switched to its cutscene idle pose for the
            // dialogue.
            if (!XQContext.IsTutorial)
            {
                this.heroController.SetIdleCutscene(true);
            }

            if (this.dialogueTaskController.DialogueNpc != null)
            {
                this.SetNpcTalking(this.dialogueTaskController.DialogueNpc, true);
            }
        }

        /// <summary>
        /// Builds and starts the dialogue through DialoguesEngine, using the camera, placeholders
        /// and speakers already set up by the fade-in handler.
        /// </summary>
        private void DialogueFader_FadeOutCompleted()
        {
            QuestInfo quest = null;
            QuestTaskInfo task = null;

            // A quest-activator dialogue takes its quest and task from activatorTaskController;
            // any other dialogue uses the currently active quest and task from XQContext.
            if (this.dialogueIsQuestActivator)
            {
                quest = this.activatorTaskController.QuestInfo;
                task = this.activatorTaskController.TaskInfo;
            }
            else
            {
                quest = XQContext.ActiveQuest.Info;
                task = XQContext.ActiveTask.Info;
            }

            this.currentDialogue = DialoguesEngine.GetInstance(this.gameObject, quest, task,
                this.dialogueIsQuestActivator, this.dialogueTaskController.DialogueCamera,
                this.dialogueTaskController.DialogueHeroPlaceholder, this.dialogueTaskController.DialogueAllyPlaceholder,
                this.dialogueTaskController.DialogueNpc, this.dialogueTaskController.DialogueChar,
                this.dialogueTaskController.IsAutoDialogue);

            // The completion handler is attached before StartDialogue, so it is in place even if
            // the dialogue completes inside that call.
            this.currentDialogue.DialogueCompleted += this.Dialogue_DialogueCompleted;
            this.currentDialogue.StartDialogue();
        }

        /// <summary>
        /// Undoes the dialogue setup: stops the NPC talking, turns off the dialogue camera and
        /// restores input, then hands the outcome to the delegate stored for this dialogue.
        /// dialogueTaskController and dialogueCompletedDelegate must both be set when this runs,
        /// since neither is null-checked.
        /// </summary>
        private void Dialogue_DialogueCompleted(QuestInfo quest, QuestTaskInfo task, bool isQuestActivator, bool isAccepted)
        {
            if (this.dialogueTaskController.DialogueNpc != null)
            {
                this.SetNpcTalking(this.dialogueTaskController.DialogueNpc, false);
            }

            this.Deactivate(this.dialogueTaskController.DialogueCamera.gameObject);
            this.EnableUserIteraction(true);

            // The delegate runs while dialogueTaskController is still set; the three fields are
            // cleared only after it returns.
            this.dialogueCompletedDelegate(quest, task, isQuestActivator, isAccepted);

            this.currentDialogue = null;
            this.dialogueTaskController = null;
            this.dialogueCompletedDelegate = null;
        }

        /// <summary>
        /// Hero-side entry point: a null object, or one without an EnemyController, passes null and
        /// clears the enemy panel, and any enemy found always replaces the shown one.
        /// </summary>
        public void UpdateCurrentTarget(GameObject currentTarget)
        {
            EnemyController enemyController = null;

            if (currentTarget != null)
            {
                enemyController = currentTarget.GetComponent<EnemyController>();
            }

            this.UpdateCurrentTarget(enemyController, true);
        }

        /// <summary>
        /// Hero targets always overwrite the panel, while ally targets only fill it when it is
        /// empty. Example: the panel shows enemy A and the ally targets enemy B, so A stays; if the
        /// hero targets B, B is shown. A source that is neither hero nor ally changes nothing.
        /// </summary>
        public void UpdateCurrentTarget(CharBaseController target, CharBaseController source)
        {
            if (source.IsCharHero)
            {
                this.UpdateCurrentTarget(target, true);
            }
            else if (source.IsCharAlly)
            {
                this.UpdateCurrentTarget(target, false);
            }
        }

        /// <summary>
        /// Shows the target's Enemy data in the enemy info panel; any target that is not an
        /// EnemyController clears the panel whatever overwrite says.
        /// </summary>
        public void UpdateCurrentTarget(CharBaseController target, bool overwrite)
        {
            if (target != null && target is EnemyController)
            {
                if (overwrite || this.enemyInfoPanel.CurrentEnemy == null)
                {
                    this.enemyInfoPanel.SetCharacter((Enemy)target.Char);
                }
            }
            else
            {
                this.enemyInfoPanel.SetCharacter(null);
            }
        }

        /// <summary>
        /// Quick-slot handlers: the boolean passed to GetPotionToUse picks HP (true) or MP (false);
        /// when no potion is returned, nothing happens.
        /// </summary>
        private void ActionsPanel_QuickMpPotionClicked()
        {
            GameCardItem item = XQContext.Slot.GetPotionToUse(this.hero, false);
            if (item != null)
            {
                this.UseInventoryItem(item);
            }
        }

        private void ActionsPanel_QuickHpPotionClicked()
        {
            GameCardItem item = XQContext.Slot.GetPotionToUse(this.hero, true);
            if (item != null)
            {
                this.UseInventoryItem(item);
            }
        }

        /// <summary>
        /// Opens hero management through a fade; the scene switch itself happens in
        /// HmFader_FadeInCompleted once the fade-in ends. The handler is attached before the fader
        /// is activated so the completion is not missed.
        /// </summary>
        private void ActionsPanel_HeroManagementClicked()
        {
            try
            {
                SceneFader fader = FaderHelper.GetSimpleFader(null);
                fader.FadeInCompleted += this.HmFader_FadeInCompleted;
                fader.gameObject.SetActive(true);
                fader.FadeIn(0.3f, 1.2f);
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// Refreshes the inventory contents before showing the window, then pauses; the pause is
        /// lifted in InventoryWin_GameInventoryWindowClosed.
        /// </summary>
        private void ActionsPanel_OpenInventoryClicked()
        {
            try
            {
                this.inventoryDlg.LoadItems();
                this.inventoryDlg.Show();
                this.SetGamePaused(true);
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        private void InventoryWin_GameInventoryWindowClosed(GameInventoryWindow dlg)
        {
            this.SetGamePaused(false);
        }

        /// <summary>
        /// Drops an inventory item behind the hero as a pickable world object, then removes it from
        /// the hero's items and tells listeners the inventory changed. Errors are only logged at
        /// debug level.
        /// </summary>
        public void DropInventoryItem(GameCardItem item)
        {
            try
            {
                float heroRotation;
                Quaternion heroRot1 = this.heroController.transform.rotation;
                Vector3 heroEu1 = heroRot1.eulerAngles;
                heroRotation = heroEu1.y;

                // The offset is picked at random from 180, -150 and 150 degrees, so the drop lands
                // behind the hero or diagonally behind. Example: hero yaw 90 with offset -150
                // gives dropRotation -60; the sum is not wrapped into 0–360.
                float[] degDirection = new float[] { 180, -150, 150 };
                int randomDirection = XQGameContext.Rnd.Next(degDirection.Length);
                float dropRotation = heroRotation + degDirection[randomDirection];
                // The drop keeps at least two collider radii from the hero, for example 1.0 for a
                // radius of 0.5.
                float minDistance = this.heroController.ColliderRadius * 2;

                Vector3 sourcePosition = this.heroController.transform.position;
                this.CreatePickableDropObject(item.ItemType, 0, 0, XQConsts.DropItemsSource.InventoryDrop, sourcePosition,
                    dropRotation, minDistance, true);

                // The item leaves the inventory only after the pickable object is created, so a
                // failure while creating it keeps the item.
                XQContext.Items.Remove(item);

                this.PlaySfx("Env/DropOthers");
                this.BroadcastMessage("HeroInventoryUpdated", SendMessageOptions.DontRequireReceiver);
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error dropping item: " + ex);
            }
        }

        /// <summary>
        /// Applies an inventory item and reports the result. Return-to-base items teleport the hero
        /// home and reload the scene, the only path that returns true. Other items go through
        /// ItemHandler and are removed unless the result is NotUsed; this path returns false even
        /// when the item was consumed.
        /// </summary>
        public bool UseInventoryItem(GameCardItem item)
        {
            if (item.ReturnToBase)
            {
                // Teleporting is refused during a side quest or with enemies active in range; the
                // item is then kept and false is returned.
                if (!XQContext.IsPlayingSideQuest() && !this.AreEnemiesActiveInRange())
                {
                    XQContext.Items.Remove(item);
                    XQContext.TeleportHeroBackToBase(true, this.SceneLocationId, this.heroController.transform.position);
                    this.ReloadGameScene();
                    return true;
                }

                return false;
            }

            // NotUsed means the item had no effect, so it stays in the inventory and no sound or
            // update is sent.
            ItemHandler.ItemHandlerResults result = ItemHandler.HandleItemEffects(this.heroController, item);
            if (result == Zenvodor.XQuestARPG1.Engine.Handlers.ItemHandler.ItemHandlerResults.NotUsed)
            {
                return false;
            }

            XQContext.Items.Remove(item);

            if (!string.IsNullOrEmpty(item.SfxName))
            {
                this.PlaySfx("Items/" + item.SfxName);
            }

            this.BroadcastMessage("HeroInventoryUpdated", SendMessageOptions.DontRequireReceiver);
            return false;
        }

        /// <summary>
        /// Central pause switch: hides the mercenary board text while paused, freezes or restores
        /// game time, and pauses or resumes music to match.
        /// </summary>
        public void SetGamePaused(bool paused)
        {
            if (this.gameMercenaryBoard != null)
            {
                this.gameMercenaryBoard.SetTextVisible(!paused);
            }

            this.SetGameTimePaused(paused);
            if (paused)
            {
                this.PauseGameMusic();
            }
            else
            {
                this.ResumeGameMusic();
            }
        }

        /// <summary>
        /// Virtual so derived scenes can change how game time is frozen.
        /// </summary>
        protected virtual void SetGameTimePaused(bool paused)
        {
            int value;
            if (paused)
            {
                value = 0;
            }
            else
            {
                value = 1;
            }

            // 0 stops scaled time in Unity; resuming always sets the scale back to exactly 1,
            // whatever it was before the pause.
            Time.timeScale = value;
        }
        
        /// <summary>
        /// Reacts to a location trigger only while GameStatus is Normal. Exiting just shows the
        /// location's name in the location panel; any other action asks before travelling.
        /// </summary>
        private void Location_OnActivated(string locationId, GameLocation.GameLocationActions action)
        {
            try
            {
                if (this.GameStatus == GameStatuses.Normal)
                {
                    string locationName = QuestsHelper.GetLocationNameById(locationId);
                    if (action == GameLocation.GameLocationActions.Exiting)
                    {
                        this.locationPanel.ShowLocationOnEntering(locationId, locationName);
                    }
                    else
                    {
                        // The location counts as the quest location only when the active task
                        // completes on entering exactly this id.
                        bool isQuestLocation = this.activeTaskController != null && this.activeTaskController.CompleteOnLocationEnter == locationId;

                        // During a side quest, travelling anywhere except the quest's own target
                        // location offers to abandon the quest instead.
                        if (XQContext.IsPlayingSideQuest() && !isQuestLocation)
                        {
                            this.ShowAbandonQuestDialog();
                        }
                        else
                        {
                            // The target id is kept in enteringLocationId until the confirm dialog
                            // is answered in LocationConfirmDlg_ConfirmDialogClosed.
                            this.enteringLocationId = locationId;
                            this.locationConfirmDlg = this.CreateConfirmDialog(string.Empty, XRes.GetString("gameConfirmLocation") + " " + Environment.NewLine + locationName + " ?", ConfirmDialogSizes.Small);
                            this.locationConfirmDlg.ConfirmDialogClosed += this.LocationConfirmDlg_ConfirmDialogClosed;
                            this.locationConfirmDlg.Show();
                            this.EnableUserIteraction(false, true, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        /// <summary>
        /// Handles the travel confirmation. Accepting stores the new and previous location ids,
        /// completes a task that finishes on entering this location, and reloads the scene;
        /// declining only restores input.
        /// </summary>
        private void LocationConfirmDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            try
            {
                this.EnableUserIteraction(true);

                if (result)
                {
                    XQContext.Slot.LocationId = this.enteringLocationId;
                    XQContext.MovingFromLocationId = this.SceneLocationId;

                    // The task is completed before the reload, and only when it targets this
                    // location and has not been marked as completed manually.
                    if (this.activeTaskController != null && this.activeTaskController.CompleteOnLocationEnter != null && this.activeTaskController.CompleteOnLocationEnter == this.enteringLocationId && !this.activeTaskController.IsCompletedManually)
                    {
                        this.TaskCompleted(false);
                    }

                    this.ReloadGameScene();
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
            finally
            {
                // The dialog field is cleared and the dialog destroyed in every case, including
                // after an exception.
                this.locationConfirmDlg = null;
                this.DestroyDialog(dlg);
            }
        }

        /// <summary>
        /// The window manager is optional; with none assigned this does nothing.
        /// </summary>
        public void ActivateWindowManager(bool active)
        {
            if (this.uiWindowManager != null)
            {
                this.uiWindowManager.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Fader callback for the shop: hides this scene and its window manager, sets management
        /// mode to Game and loads the shop scene additively, so this scene stays loaded but
        /// inactive. If loading throws, the scene is made active again.
        /// </summary>
        protected void ShopFader_FadeInCompleted()
        {
            try
            {
                this.SetActive(this.gameObject, false);
                this.ActivateWindowManager(false);

                XQContext.HeroManagementMode = XQConsts.ManagementModes.Game;
                SceneManager.LoadScene("ShopScene", LoadSceneMode.Additive);

            }
            catch (Exception ex)
            {
                this.SetActive(true);
                this.HandleException(ex);
            }
        }

        protected void ShopSocketsFader_FadeInCompleted()
        {
            try
            {
                this.SetActive(this.gameObject, false);
                this.ActivateWindowManager(false);

                XQContext.HeroManagementMode = XQConsts.ManagementModes.Game;
                SceneManager.LoadScene("ShopSocketsScene", LoadSceneMode.Additive);

            }
            catch (Exception ex)
            {
                this.SetActive(true);
                this.HandleException(ex);
            }
        }

        protected void ShopIdentifyFader_FadeInCompleted()
        {
            try
            {
                this.SetActive(this.gameObject, false);
                this.ActivateWindowManager(false);

                XQContext.HeroManagementMode = XQConsts.ManagementModes.Game;
                SceneManager.LoadScene("ShopIdentifyScene", LoadSceneMode.Additive);

            }
            catch (Exception ex)
            {
                this.SetActive(true);
                this.HandleException(ex);
            }
        }
        
        /// <summary>
        /// Called when a shop scene closes: records the current location, saves the slot with the
        /// GameShop save type, reloads the hero and brings the scene back, then notifies inventory
        /// and character listeners through BroadcastMessage.
        /// </summary>
        public void HandleShopClosed()
        {
            XQContext.Slot.LocationId = this.SceneLocationId;
            XQContext.SaveCurrentSlot(XQConsts.SlotSaveTypes.GameShop);
            this.ReloadCurrentHero();
            this.gameObject.SetActive(true);
            this.SetCharactersPosition();
            this.ActivateWindowManager(true);
            this.DisplayGameSavedNotification();

            this.BroadcastMessage("HeroInventoryUpdated", SendMessageOptions.DontRequireReceiver);
            this.BroadcastMessage("CharsInfoUpdated", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Same hand-off as the shop callbacks, loading HeroManagementScene; it is used both by the
        /// actions panel and after a respec choice.
        /// </summary>
        protected void HmFader_FadeInCompleted()
        {
            try
            {
                this.SetActive(this.gameObject, false);
                this.ActivateWindowManager(false);

                XQContext.HeroManagementMode = XQConsts.ManagementModes.Game;
                SceneManager.LoadScene("HeroManagementScene", LoadSceneMode.Additive);
            }
            catch (Exception ex)
            {
                this.SetActive(true);
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// Called when hero management closes: reloads the hero and reactivates the scene.
        /// </summary>
        public void HandleHeroesManagementClosed()
        {
            this.ReloadCurrentHero();
            this.gameObject.SetActive(true);
            // A pending respec result is reset to None before the characters are repositioned, so
            // the respec positioning runs only once per respec.
            if (XQContext.HeroManagementRespec != Zenvodor.XQuestARPG1.Common.XQConsts.GameRespecResults.None)
            {
                XQContext.HeroManagementRespec = XQConsts.GameRespecResults.None;
                this.SetRespecCharactersPosition();
            }

            this.ActivateWindowManager(true);
            // The hero's position is saved only at the base location.
            if (this.IsBaseLocation())
            {
                this.SaveGameCustomPosition();
            }

            this.BroadcastMessage("CharsInfoUpdated", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Replaces any previous SaveGameStatus with the hero's current world position and the
        /// scene's location id, then saves the slot with the CustomPosition save type.
        /// </summary>
        private void SaveGameCustomPosition()
        {
            XQContext.Slot.SavedGameStatus = new SaveGameStatus();
            XQContext.Slot.SavedGameStatus.HeroPosX = this.heroController.transform.position.x;
            XQContext.Slot.SavedGameStatus.HeroPosY = this.heroController.transform.position.y;
            XQContext.Slot.SavedGameStatus.HeroPosZ = this.heroController.transform.position.z;
            XQContext.Slot.LocationId = this.SceneLocationId;

            XQContext.SaveCurrentSlot(XQConsts.SlotSaveTypes.CustomPosition);
            this.DisplayGameSavedNotification();
        }

        /// <summary>
        /// Same hand-off as the shop callbacks, loading the ally selection scene.
        /// </summary>
        protected void AlliesFader_FadeInCompleted()
        {
            try
            {
                this.SetActive(this.gameObject, false);
                this.ActivateWindowManager(false);

                XQContext.HeroManagementMode = XQConsts.ManagementModes.Game;
                SceneManager.LoadScene("AllySelectionScene", LoadSceneMode.Additive);
            }
            catch (Exception ex)
            {
                this.SetActive(true);
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// Called when ally selection closes; the ally is rebuilt only when it changed, but
        /// characters are always repositioned.
        /// </summary>
        public void HandleAlliesSelectionClosed(bool isAllyChanged)
        {
            this.gameObject.SetActive(true);
            if (isAllyChanged)
            {
                this.ReInitAlly();
            }

            this.SetCharactersPosition();

            // A scene without an NpcAlliesController child skips refreshing the hireable allies.
            NpcAlliesController npcAlliesController = this.GetComponentInChildren<NpcAlliesController>();
            if (npcAlliesController != null)
            {
                npcAlliesController.InitAllies();
            }

            this.ActivateWindowManager(true);
            this.DisplayGameSavedNotification();

            this.BroadcastMessage("CharsInfoUpdated", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// The cutscene's object is activated before Play so the cutscene runs on an active object.
        /// </summary>
        protected void PlayCutScene(Cutscene cs)
        {
            cs.gameObject.SetActive(true);
            cs.Play();
        }
        
        /// <summary>
        /// Shows the merchant window and blocks input; input comes back in
        /// MerchantDlg_WindowClosed.
        /// </summary>
        public void MerchantActivated(NpcMerchantController npc)
        {
            this.merchantDlg.Show();
            this.EnableUserIteraction(false, true, true);
        }

        /// <summary>
        /// The merchant result picks the sub-scene: Identify and Sockets open their own shop
        /// scenes, and any other value except None opens the general shop. None just returns to the
        /// game.
        /// </summary>
        private void MerchantDlg_WindowClosed(GameMerchantWindow dlg, XQConsts.GameMerchantResults result)
        {
            try
            {
                this.EnableUserIteraction(true);
                if (result != XQConsts.GameMerchantResults.None)
                {
                    SceneFader fader = FaderHelper.GetSimpleFader(null);
                    if (result == XQConsts.GameMerchantResults.Identify)
                    {
                        fader.FadeInCompleted += this.ShopIdentifyFader_FadeInCompleted;
                    }
                    else if (result == XQConsts.GameMerchantResults.Sockets)
                    {
                        fader.FadeInCompleted += this.ShopSocketsFader_FadeInCompleted;
                    }
                    else
                    {
                        fader.FadeInCompleted += this.ShopFader_FadeInCompleted;
                    }

                    fader.gameObject.SetActive(true);
                    fader.FadeIn(0.5f, 1.2f);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }
        
        /// <summary>
        /// Shows the respec window and blocks input until RespecDlg_WindowClosed.
        /// </summary>
        public void RespecNpcActivated(NpcRespecController npc)
        {
            this.respecDlg.Show();
            this.EnableUserIteraction(false, true, true);
        }

        /// <summary>
        /// A chosen respec is stored in XQContext.HeroManagementRespec before hero management
        /// opens; HandleHeroesManagementClosed reads it afterwards to reposition the characters.
        /// </summary>
        private void RespecDlg_WindowClosed(GameRespecWindow dlg, XQConsts.GameRespecResults result)
        {
            try
            {
                this.EnableUserIteraction(true);
                if (result != XQConsts.GameRespecResults.None)
                {
                    XQContext.HeroManagementRespec = result;
                    SceneFader fader = FaderHelper.GetSimpleFader(null);
                    fader.FadeInCompleted += this.HmFader_FadeInCompleted;
                    fader.gameObject.SetActive(true);
                    fader.FadeIn(0.3f, 1.2f);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        /// <summary>
        /// Asks whether to hire before the ally selection scene opens; the answer is handled in
        /// AlliesConfirmDlg_ConfirmDialogClosed.
        /// </summary>
        public void AlliesNpcActivated(NpcAlliesController npc)
        {
            this.alliesConfirmDlg = this.CreateConfirmDialog(string.Empty, XRes.GetString("gameHireConfirm"), ConfirmDialogSizes.Small);
            this.alliesConfirmDlg.ConfirmDialogClosed += this.AlliesConfirmDlg_ConfirmDialogClosed;
            this.alliesConfirmDlg.Show();
            this.EnableUserIteraction(false, true, true);
        }

        private void AlliesConfirmDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            try
            {
                this.EnableUserIteraction(true);
                if (result)
                {
                    SceneFader fader = FaderHelper.GetSimpleFader(null);
                    fader.FadeInCompleted += this.AlliesFader_FadeInCompleted;
                    fader.gameObject.SetActive(true);
                    fader.FadeIn(0.3f, 1.2f);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
            finally
            {
                this.alliesConfirmDlg = null;
                this.DestroyDialog(dlg);
            }
        }

        /// <summary>
        /// Opens the pause window unless pausing is disabled. If setup throws, the game is unpaused
        /// again so it is not left frozen.
        /// </summary>
        protected virtual void ActionsPanel_PauseClicked()
        {
            try
            {
                if (!this.isPauseDisabled)
                {
                    this.SetGamePaused(true);
                    this.pauseDlg.gameObject.SetActive(true);
                    // The result is reset to None before Show, so a choice left from an earlier
                    // pause is not reused.
                    this.pauseDlg.DialogResult = GamePauseWindow.GamePausedDialogResults.None;
                    this.pauseDlg.Show();
                    this.pauseDlg.SetBaseLocation(this.IsBaseLocation());
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
                this.SetGamePaused(false);
            }
        }

        /// <summary>
        /// For the four results that open another dialog, the game stays paused and that dialog's
        /// close handler resumes it. Any other result, or an exception, resumes the game in the
        /// finally block.
        /// </summary>
        private void PauseDlg_GamePauseWindowClosed(GamePauseWindow dlg, GamePauseWindow.GamePausedDialogResults result)
        {
            bool releasePaused = true;
            try
            {
                if (result == GamePauseWindow.GamePausedDialogResults.RestartQuest)
                {
                    this.ShowRestartQuestDialog();
                    releasePaused = false;
                }
                else if (result == GamePauseWindow.GamePausedDialogResults.AbandonQuest)
                {
                    this.ShowAbandonQuestDialog();
                    releasePaused = false;
                }
                else if (result == GamePauseWindow.GamePausedDialogResults.ExitGame)
                {
                    this.ShowConfirmExitDialog();
                    releasePaused = false;
                }
                else if (result == GamePauseWindow.GamePausedDialogResults.Settings)
                {
                    this.ShowSettings();
                    releasePaused = false;
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
            finally
            {
                if (releasePaused)
                {
                    this.SetGamePaused(false);
                }
            }
        }

        private void ShowSettings()
        {
            this.settingsDlg.Show();
        }

        /// <summary>
        /// Applies changed settings: quality or camera distance changes redo the quality setup, and
        /// a blood setting change rebuilds the pool. The game always resumes afterwards.
        /// </summary>
        private void SettingsDlg_SettingsDialogClosed(bool result)
        {
            try
            {
                if (this.settingsDlg.IsQualityChanged || this.settingsDlg.IsCameraDistanceChanged)
                {
                    InitQualitySettings();
                }

                if (this.settingsDlg.IsBloodChanged)
                {
                    Pool.InitalizePool(this.IsActionsDisabledInScene);
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
            finally
            {
                this.SetGamePaused(false);
            }
        }

        /// <summary>
        /// The abandon and restart prompts share the confirmAbandonDlg field, so only one of them
        /// can be tracked at a time.
        /// </summary>
        private void ShowAbandonQuestDialog()
        {
            this.confirmAbandonDlg = this.CreateConfirmDialog(string.Empty, XRes.GetString("gameAbandonQuestConfirm"), ConfirmDialogSizes.Medium);
            this.confirmAbandonDlg.ConfirmDialogClosed += this.ConfirmAbandonDlg_ConfirmDialogClosed;
            this.confirmAbandonDlg.Show();
        }

        /// <summary>
        /// Closing the prompt always resumes the game, whether or not the quest is abandoned.
        /// </summary>
        private void ConfirmAbandonDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            if (result)
            {
                this.AbandonQuest(false);
            }

            this.SetGamePaused(false);
            // The dialog destroyed is the one held in the field, not the dlg argument.
            this.DestroyDialog(this.confirmAbandonDlg);
            this.confirmAbandonDlg = null;
        }

        private void ShowRestartQuestDialog()
        {
            this.confirmAbandonDlg = this.CreateConfirmDialog(string.Empty, XRes.GetString("gameRestartQuestConfirm"), ConfirmDialogSizes.Medium);
            this.confirmAbandonDlg.ConfirmDialogClosed += this.ConfirmRestartQuestDlg_ConfirmDialogClosed;
            this.confirmAbandonDlg.Show();
        }

        private void ConfirmRestartQuestDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            if (result)
            {
                this.RestartPrimaryQuest();
            }

            this.SetGamePaused(false);
            this.DestroyDialog(this.confirmAbandonDlg);
            this.confirmAbandonDlg = null;
        }

        /// <summary>
        /// At the base location the position is saved and the game exits with no confirmation;
        /// anywhere else the player must confirm.
        /// </summary>
        private void ShowConfirmExitDialog()
        {
            if (this.IsBaseLocation())
            {
                this.SaveGameCustomPosition();
                this.ExitGame(true, true);
            }
            else
            {
                this.confirmExitDlg = this.CreateConfirmDialog(string.Empty, XRes.GetString("gameExitConfirm"), ConfirmDialogSizes.Small);
                this.confirmExitDlg.ConfirmDialogClosed += this.ConfirmExitDlg_ConfirmDialogClosed;
                this.confirmExitDlg.Show();
            }
        }

        /// <summary>
        /// Declining resumes the game; confirming exits while still paused.
        /// </summary>
        private void ConfirmExitDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            if (result)
            {
                this.ExitGame(true, true);
            }
            else
            {
                this.SetGamePaused(false);
            }
            
            this.DestroyDialog(this.confirmExitDlg);
            this.confirmExitDlg = null;
        }

        /// <summary>
        /// Does nothing outside a side quest; otherwise the side quest is abandoned and the scene
        /// reloaded.
        /// </summary>
        private void AbandonQuest(bool restoreHero)
        {
            try
            {
                if (XQContext.IsPlayingSideQuest())
                {
                    XQContext.AbandonSideQuest(restoreHero);
                    this.ReloadGameScene();
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// Shuts down running game activity before leaving. Each cleanup step has its own empty
        /// catch, so a failure in one still lets the later steps run. It then optionally flags an
        /// interstitial and navigates back.
        /// </summary>
        private void ExitGame(bool doNavigateBack, bool requestInterstitial)
        {
            try
            {
                this.StopGameMusic();
                this.EnableUserIteraction(false, true, false);

                try
                {
                    // Coroutines are stopped on this behaviour and on the active MonoBehaviours
                    // found by GetComponentsInChildren; components on inactive children are not
                    // returned by that call.
                    this.StopAllCoroutines();
                    MonoBehaviour[] monos = this.GetComponentsInChildren<MonoBehaviour>();
                    foreach (MonoBehaviour m in monos)
                    {
                        m.StopAllCoroutines();
                    }
                }
                catch
                {
                }

                try
                {
                    CoroutineBehavior[] corotsBeh = this.GetComponentsInChildren<CoroutineBehavior>();
                    foreach (CoroutineBehavior cb in corotsBeh)
                    {
                        cb.Clear();
                    }
                }
                catch
                {
                }

                try
                {
                    iTween.Stop();
                }
                catch
                {
                }

                try
                {
                    this.SetEnemiesPaused(true);
                }
                catch
                {
                }

                // The interstitial is only requested here through a context flag; this code does
                // not show it.
                if (requestInterstitial)
                {
                    XQContext.RequestStandardInterstitial = true;
                }

                if (doNavigateBack)
                {
                    this.NavigateBack();
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// Switches to game over once: it stops game activity without navigating away, saves the
        /// game-over state, records the death and logs analytics, then shows the panel from a
        /// coroutine.
        /// </summary>
        protected void ShowGameOver(string gameOverMessage, bool allowReviveHero)
        {
            try
            {
                // GameStatus is set before anything else, so repeated calls during the same game
                // over do nothing.
                if (this.GameStatus != GameStatuses.GameOver)
                {
                    this.GameStatus = GameStatuses.GameOver;
                    this.ExitGame(false, false);
                    XQContext.SaveGameOver();
                    XQContext.Stats.StoreHeroDeath();
                    AnalyticsHelper.LogGameOver();
                    // The panel coroutine starts after ExitGame has stopped all coroutines, so
                    // that cleanup does not cancel it.
                    this.StartCoroutine(this.ShowGameOverPanel(gameOverMessage, allowReviveHero));
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }
    }
}
