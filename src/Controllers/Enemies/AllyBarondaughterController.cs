/*
 * Quest ally (IsAllyQuest true, IsAllyMain false) that can show its weapons. EnableWeapons
 * activates the objects named shield and sword under Visual when found, and logs any exception
 * instead of throwing it.
 */
using System;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class AllyBarondaughterController : AllyController
    {
        public override bool IsAllyMain => false;

        public override bool IsAllyQuest => true;

      
        public void  EnableWeapons() 
        {
            try
            {
                var shield= Visual.gameObject.FindByName("shield") ;
                if(shield!=null)
                    shield.SetActive(true);
                
                var sword= Visual.gameObject.FindByName("sword") ;
                if(sword!=null)
                    sword.SetActive(true);
            }
            catch (Exception e)
            {
                Utilities.LogHelper.LogDebug("Error: "+e);
            }
        }
    }
}
