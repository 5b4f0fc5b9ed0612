using Zenvodor.XQuestARPG1.Domain.Chars;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
	/// <summary>
	/// Information about an attack.
	/// </summary>
	public class AttackInfo
	{
		public LevelCharacter Source;

		public int TargetsCount;
		public AttackInfo()
		{
			// Defaults to a single target unless the caller raises it.
			TargetsCount = 1;
		}
	}
}
