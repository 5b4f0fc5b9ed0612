/*
 * Holds the on-screen fighting controls built on a ControlFreak2 input rig, which are looked up
 * among this object's children on Awake. Other code reaches the panel through a static Instance.
 * Callers can hide the three attack buttons, or the whole rig canvas and gamepad manager. The
 * panel also polls the PauseGame button each frame to raise PauseClicked.
 */
using System;
using System.Collections.Generic;
using ControlFreak2;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class FightingGameActionsPanel : BaseUI
    {
        public delegate void ActionDelegate();
        public event ActionDelegate PauseClicked;

        /// <summary>
        /// Set to the most recent panel to run Awake.
        /// </summary>
        public static FightingGameActionsPanel Instance;

        protected InputRig rig;
        protected Canvas rigCanvas;
        protected EventSystem eventSystem;
        protected GamepadManager padManager;

        protected List<TouchButton> btnAttacks;
        protected TouchButton btnPause;

        private void Awake()
        {
            Instance = this;
            InitGUI();
        }
        private void Start()
        {
        }

        private void Destroy()
        {
            Instance = null;
        }

        /// <summary>
        /// Only toggles the attack buttons and leaves the pause button as it is. Does nothing
        /// before InitGUI has built the list.
        /// </summary>
        public void SetActionsEnabled(bool enabled)
        {
            if (btnAttacks != null)
            {
                foreach (TouchButton btn in btnAttacks)
                {
                    btn.gameObject.SetActive(enabled);
                }
            }
        }

        private void InitGUI()
        {
            try
            {
                rig = GetComponentInChildren<InputRig>(true);
                rigCanvas = rig.gameObject.GetComponentInChildren<Canvas>(true);
                eventSystem = GetComponentInChildren<EventSystem>(true);
                padManager = GetComponentInChildren<GamepadManager>(true);

                btnAttacks = new List<TouchButton>();
                // Expects children named BtnAttack1 to BtnAttack3 and BtnPause; a missing one
                // throws, which is logged and stops the lookup of the rest.
                for (int i = 1; i <= 3; i++)
                {
                    btnAttacks.Add(gameObject.FindByName("BtnAttack" + i).GetComponent<TouchButton>());
                }
                btnPause = gameObject.FindByName("BtnPause").GetComponent<TouchButton>();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        /// <summary>
        /// Needs InitGUI to have found the rig canvas and gamepad manager; otherwise these calls
        /// throw.
        /// </summary>
        public void SetControlsEnabled(bool isEnabled)
        {
            rigCanvas.gameObject.SetActive(isEnabled);
            padManager.gameObject.SetActive(isEnabled);
        }

        void Update() 
        {
            // Checked every frame; only the frame in which the button goes down raises
            // PauseClicked.
            bool pauseClicked = CF2Input.GetButtonDown("PauseGame");
            if (pauseClicked)
            {
                if (PauseClicked != null)
                {
                    PauseClicked();
                }
            }
        }
    }
}
