/// <summary>
/// Pairs a character controller with an integer score that starts at zero, and passes through the
/// controller's character and its playing flag.
/// </summary>
public class AITarget
{
	public CharBaseController Controller;
	public int ChancesValue;

	public AITarget()
	{
	}

	public AITarget(CharBaseController controller)
	{
		Controller = controller;
		ChancesValue = 0;
	}

	public bool IsPlaying { get { return Controller.Char.IsPlaying; } }
	public Zenvodor.XQuestARPG1.Domain.Chars.LevelCharacter Char { get { return Controller.Char; } }
}
