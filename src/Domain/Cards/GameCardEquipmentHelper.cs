/*
 * Declares a partial class whose public parameterless constructor sets nothing.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Domain.Cards
{
    public partial class GameCardEquipmentHelper
    {
        public GameCardEquipmentHelper()
        {
        }
    }
}
