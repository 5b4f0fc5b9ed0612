/*
 * Ally type that keeps every AllyController default unchanged.
 */
namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class AllyBarbarian1Controller : AllyController
    {
    }
}
