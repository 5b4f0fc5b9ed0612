/*
 * Holds the outcome of one attack for CombatHandler's callers: a flag for each way the hit ended,
 * plus the damage kept for splash.
 */
using System;
using System.Xml.Serialization;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game.Controllers;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Common;

namespace Zenvodor.XQuestARPG1.Engine.Handlers
{
    public class CombatHandlerResult
    {
        /// <summary>
        /// This is the rolled damage after the projectile factor and crit, before the target's
        /// defenses.
        /// </summary>
        public Int32 DamageForSplash;
        public Boolean IsDamaged;

        public Boolean IsMissed;
        public Boolean IsDodged;
        public Boolean IsCrit;
        public Boolean IsBlocked;
        public Boolean IsAbsorbed;

        /// <summary>
        /// Set when the target was already hit by the same projectile attack.
        /// </summary>
        public Boolean IsMultiArrowIgnored;
    }
}
