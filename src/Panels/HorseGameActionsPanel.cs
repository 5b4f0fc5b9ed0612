/*
 * Holds the touch controls for the horse game. At Awake it finds the ControlFreak2 input rig, its
 * canvas, the touch zone and the pause button. Callers can show or hide the action buttons or the
 * whole control set. Each frame it polls the PauseGame button and raises PauseClicked. The static
 * Instance points to the panel that most recently ran Awake.
 */
using ControlFreak2;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class HorseGameActionsPanel : BaseUI
    {
        public static HorseGameActionsPanel Instance;

        public delegate void ActionDelegate();
        public event ActionDelegate PauseClicked;

        protected InputRig rig;
        protected Canvas rigCanvas;
        protected EventSystem eventSystem;
        protected SuperTouchZone touchZone;

        public List<TouchButton> btnActions;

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

        public void SetActionsEnabled(bool enabled)
        {
            if (btnActions != null)
            {
                foreach (TouchButton btn in btnActions)
                {
                    btn.gameObject.SetActive(enabled);
                }
            }
        }

        /// <summary>
        /// Get all refs
        /// </summary>
        private void InitGUI()
        {
            // If a lookup throws, the error is only logged and every reference after that point
            // stays null. SetControlsEnabled relies on rigCanvas and touchZone having been found.
            try
            {
                rig = GetComponentInChildren<InputRig>(true); // true = deep search (include inactive objects)
                rigCanvas = rig.gameObject.GetComponentInChildren<Canvas>(true);
                eventSystem = GetComponentInChildren<EventSystem>(true);
                touchZone = GetComponentInChildren<SuperTouchZone>(true);
                btnPause = this.gameObject.FindByName("BtnPause").GetComponent<TouchButton>();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        public void SetControlsEnabled(bool isEnabled)
        {
            SetActive(rigCanvas.gameObject, isEnabled);
            SetActive(touchZone, isEnabled);
        }

        private void Update()
        {
            // GetButtonDown is true only on the frame the button goes down, so one press raises
            // PauseClicked once.
            bool pause = CF2Input.GetButtonDown("PauseGame");

            if (pause && PauseClicked != null)
            {
                PauseClicked();
            }
        }
    }
}
