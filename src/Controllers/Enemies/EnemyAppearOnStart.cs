/*
 * On Start, fires "AppearTrigger" on the first Animator found on this object or its children; any
 * exception is logged and swallowed so startup goes on.
 */
using System;
using UnityEngine;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class EnemyAppearOnStart : MonoBehaviour
    {

        private void Start()
        {
            try
            {
                Animator anim = this.GetComponentInChildren<Animator>();
                if (anim != null)
                {
                    anim.SetTrigger("AppearTrigger");
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex.ToString());
            }
        }
    }
}
