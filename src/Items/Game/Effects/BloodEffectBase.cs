/*
 * Common base for blood hit effects, which are set up from the controller of the character being
 * hit.
 */
using Zenvodor.XQuestARPG1.Items.Base;

namespace Zenvodor.XQuestARPG1.Items.Game.Effects
{
    public abstract class BloodEffectBase : CoroutineBehavior
    {
        public abstract void Initialize(CharBaseController targetController);
    }
}
