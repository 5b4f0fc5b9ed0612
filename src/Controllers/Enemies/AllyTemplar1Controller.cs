/*
 * Quest ally type: IsAllyQuest and IsAutoRevive true, IsAllyMain false.
 */
namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class AllyTemplar1Controller : AllyController
    {
        public override bool IsAllyMain => false;

        public override bool IsAllyQuest => true;
        
        public override bool IsAutoRevive => true;
    }
}
