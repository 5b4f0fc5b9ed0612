/*
 * Adds an AllyType to a simple NPC so that NpcAlliesController can hide the NPC matching the
 * current ally.
 */
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class NpcAllyController : NpcSimpleController
    {
        public Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes AllyType;
    }
}
