/*
 * Ally type reporting IsAllyQuest true and IsAllyMain false.
 */
namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class AllyBaronsoldierController : AllyController
    {
        public override bool IsAllyMain => false;

        public override bool IsAllyQuest => true;
    }
}
