/*
 * Ally type with no overrides; all behaviour comes from AllyController.
 */
namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class AllyThief1Controller : AllyController
    {
    }
}
