/*
 * Quest ally with auto revive. After the base StopCompletely, it shifts itself 2 units along both
 * positive x and positive z in world space.
 */
namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class AllyRoyalknightController : AllyController
    {
        public override bool IsAllyMain => false;

        public override bool IsAllyQuest => true;
        public override bool IsAutoRevive => true;

        public override void StopCompletely()
        {
            base.StopCompletely();
            var pos = transform.position;
            pos.x += 2;
            pos.z += 2;
            transform.position = pos;
        }
    }
}
