/*
 * Quest ally type: IsAllyQuest true, IsAllyMain false, IsAutoRevive false.
 */
namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class AllyGuildsoldierController : AllyController
    {
        public override bool IsAllyMain => false;

        public override bool IsAllyQuest => true;
        public override bool IsAutoRevive=> false;

    }
}
