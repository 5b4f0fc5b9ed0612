/*
 * Holds a single settable float giving a target's hit time.
 */
namespace Zenvodor.XQuestARPG1.Domain.Cards
{
    public class HitTargetInfo
    {
        public HitTargetInfo()
        {
        }

        public float HitTime { get; set; }
    }
}
