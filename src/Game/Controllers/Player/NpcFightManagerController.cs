/*
 * A separate NPC type over NpcSimpleController that adds no members.
 */
using Zenvodor.XQuestARPG1.Game.Scenes;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class NpcFightManagerController : NpcSimpleController
    {
    }
}
