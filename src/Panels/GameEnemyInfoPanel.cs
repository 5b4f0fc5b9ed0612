/*
 * Shows the name and health bar of the enemy held in CurrentEnemy and hides itself when there is
 * none or it is dead. SetCharacter stores the enemy and toggles the GameObject. Update then
 * redraws the name and HP bar only when they differ from cached values.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameEnemyInfoPanel : BaseUI
    {
        public Enemy CurrentEnemy;
        public GameFillableBar hpBar;
        public Text txtCharName;

        private int currHp = -1;
        private int currHpMax = -1;
        private string currName = string.Empty;


        public void SetCharacter(Enemy enemy)
        {
            this.CurrentEnemy = enemy;
            // Passing null hides the panel. Unity does not call Update on an inactive object, so
            // only this method brings the panel back.
            this.gameObject.SetActive(this.CurrentEnemy != null);
        }

        private void Update()
        {
            // A dead target hides the panel on the next frame; CurrentEnemy itself is kept.
            if (this.CurrentEnemy == null || this.CurrentEnemy.Status == XQConsts.CharStatuses.Dead)
            {
                this.gameObject.SetActive(false);
                return;
            }

            if (CurrentEnemy.Name != this.currName)
            {
                SetText(this.txtCharName, CurrentEnemy.Name);
                this.currName = CurrentEnemy.Name;
            }
            // Max HP is cached as well, so a change to the enemy's maximum alone still redraws the
            // bar.
            if (this.currHp != CurrentEnemy.HPCurrent || this.currHpMax != CurrentEnemy.HPMax)
            {
                hpBar.SetValue(CurrentEnemy.HPCurrent, CurrentEnemy.HPMax);
                this.currHp = CurrentEnemy.HPCurrent;
                this.currHpMax = CurrentEnemy.HPMax;
            }
        }

    }
}
