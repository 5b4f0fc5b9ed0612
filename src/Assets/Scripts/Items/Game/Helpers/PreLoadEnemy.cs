using Zenvodor.XQuestARPG1.Common;

namespace Assets.Scripts.Items.Game.Helpers
{
	/// <summary>
	/// Класс реализует работу с элементом PreLoad
	/// </summary>
	public class PreLoadEnemy
	{
		/// <summary>
		/// Тип врага.
		/// </summary>
		public XQConsts.EnemiesTypes EnemyType;

		/// <summary>
		/// Вариант врага.
		/// </summary>
		public XQConsts.EnemiesVariants EnemyVariant;

		/// <summary>
		/// Конструктор.
		/// </summary>
		public PreLoadEnemy()
		{ }

		/// <summary>
		/// Конструктор.
		/// </summary>
		public PreLoadEnemy(XQConsts.EnemiesTypes enemyType, XQConsts.EnemiesVariants enemyVariant)
		{
			EnemyType = enemyType;
			EnemyVariant = enemyVariant;
		}

		/// <summary>
		/// Сравнить с другим объектом.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj != null && obj is PreLoadEnemy)
			{
				PreLoadEnemy preLoadEnemy = (PreLoadEnemy)obj;
				return (preLoadEnemy.EnemyType == this.EnemyType && preLoadEnemy.EnemyVariant == this.EnemyVariant);
			}
			else
			{
				return false;
			}
		}

	}
}
