/*
 * Plain holder for four base attributes, each paired with a flag marking it as increased.
 */
namespace Zenvodor.XQuestARPG1.Domain.Character
{
  public class StdStats
  {
    public int Str;
    public int Dex;
    public int Int;
    public int Con;
    public bool IsStrIncreased;
    public bool IsDexIncreased;
    public bool IsIntIncreased;
    public bool IsConIncreased;
  }
}
