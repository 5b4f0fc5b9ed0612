using UnityEngine;

namespace Zenvodor.XQuestARPG1.Items.Game
{
	/// <summary>
	/// Плэйсхолдер - запихивается временно на место предмета, что бы не потерять в сцене объект трансформации.
	/// </summary>
	public class Placeholder
		: MonoBehaviour
	{

		//
		// Constructors
		//

		public Placeholder()
		{ }

		//
		// Methods
		//

		private void Awake()
		{
			//Рендер меняют, меш занимает память - оба убиваем
			var rends = GetComponentsInChildren<Renderer>();
			// Only the components go; the GameObject and its Transform stay in the scene to hold
			// the item's place.
			foreach (Renderer rend in rends)
			{
				Destroy(rend);
			}

			var filters = GetComponentsInChildren<MeshFilter>();
			foreach (MeshFilter filter in filters)
			{
				Destroy(filter);
			}
		}

	}
}
