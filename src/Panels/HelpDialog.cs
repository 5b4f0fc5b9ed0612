/*
 * A window built on BaseUIWindow. Its Start runs the base start-up first and then InitGUI, whose
 * body is empty, so anything placed there runs after the base class set-up.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class HelpDialog : BaseUIWindow
    {
         protected override void Start()
        {
            base.Start();
            InitGUI();
        }

        private void InitGUI()
        {
        }
    }
}
