/*
 * Two evocation ally types with the same flags: each reports IsSpellEvocation and IsAllyEvoked
 * true and IsAllyMain and IsAllyQuest false. Both keep IsNotAttackableEvocation false, so
 * SetupSpellEvocations leaves their layers unchanged.
 */
namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class SpellEvoEvofiredemonController : AllyController
    {
        public override bool IsSpellEvocation => true;
        public override bool IsNotAttackableEvocation => false;

        public override bool IsAllyMain => false;

        public override bool IsAllyQuest => false;

        public override bool IsAllyEvoked => true;
    }
    
    public class SpellEvoEvoicedemonController : AllyController
    {
        public override bool IsSpellEvocation => true;
        public override bool IsNotAttackableEvocation => false;

        public override bool IsAllyMain => false;

        public override bool IsAllyQuest => false;

        public override bool IsAllyEvoked => true;
    }
}
