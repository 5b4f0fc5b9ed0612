using System;
using UnityEngine;
using DMM;

using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game;

using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
	/// <summary>
	/// Контроллер доски с наемническими заданиями на игровой локации.
	/// </summary>
	public class GameMercenaryBoard
		: MonoBehaviour
	{

		//
		// Events
		//

		/// <summary>
		/// Делегат работает когда герой входит в триггер доски заданий.
		/// </summary>
		/// <param name="mercenaryBoard"></param>
		public delegate void MercenaryBoardEnteredDelegate(GameMercenaryBoard mercenaryBoard);

		/// <summary>
		/// Событие работает когда герой входит в триггер доски заданий.
		/// </summary>
		public event MercenaryBoardEnteredDelegate MercenaryBoardEntered;

		//
		// Member fields
		//

		/// <summary>
		/// Шрифт
		/// </summary>
		public Font textFont;


		/// <summary>
		/// Стиль отображения текста.
		/// </summary>
		private GUIStyle style;

		/// <summary>
		/// Позиция по Х
		/// </summary>
		private float x;

		/// <summary>
		/// Позиция по Y
		/// </summary>
		private float y;

		/// <summary>
		/// Огни
		/// </summary>
		private Light[] lights;

		/// <summary>
		/// Порталы, спавны частиц
		/// </summary>
		private ParticleSystem[] particles;

		/// <summary>
		/// Активна ли доска?
		/// </summary>
		[HideInInspector]
		public bool isMercenaryBoardActive;

		/// <summary>
		/// Скрывать ли текст доски?
		/// </summary>
		bool isTextHidden;

		string BoardText;

		//
		// Methods
		//

		private void Awake()
		{
			// Инициализируем стиль текста 
			style = new GUIStyle();
			style.normal.textColor = Color.white;
			style.alignment = TextAnchor.UpperCenter;
			style.wordWrap = true;

			float baseFontSize = 20.0f;
			float baseResolution = 1280.0f;
			// Size scales with screen width against a 1280-pixel base: 1280 px gives 20, 1920 px
			// gives 30.
			style.fontSize = (int)((float)Screen.width * baseFontSize / baseResolution);

			if (textFont != null)
			{
				style.font = textFont;
			}

			// Найдем все связанные с доской источники света (и будем потом их гасить)
			lights = this.GetComponentsInChildren<Light>(true);

			// Найдем все связанные с доской частицы (и будем потом их гасить)
			particles = this.GetComponentsInChildren<ParticleSystem>(true);
		}

		/// <summary>
		/// Задать активность доски.
		/// </summary>
		/// <param name="active">Активна ли доска.</param>
		public void SetActive(bool active)
		{
			isMercenaryBoardActive = active;

			if (isMercenaryBoardActive)
			{
				BoardText = XRes.GetString("gameTasksAvailable");

				// Создаем иконку для мини-карты
				var mapIcon = this.gameObject.GetComponent<DMMapIcon>();
				// The icon is created on first activation and only re-enabled afterwards, so
				// repeated calls add no second icon.
				if (mapIcon == null)
				{
					LevelHelper.CreateMinimapIcon(this.gameObject, "mercenary_quest");
				}
				else
				{
					mapIcon.enabled = true;
				}
			}
			else
			{
				BoardText = String.Empty;

				var mapIcon = this.gameObject.GetComponent<DMMapIcon>();
				if (mapIcon != null)
				{
					mapIcon.enabled = false;
				}
			}

			// Погасим или зажигаем огни доски в зависимости от того активна ли она?
			foreach (var light in lights)
			{
				// Отключим сам источник света
				light.gameObject.SetActive(isMercenaryBoardActive);
			}

			// Both arrays were collected in Awake including inactive children, so objects switched
			// off here are found again on reactivation.
			foreach (var likeParticle in particles)
			{
				// Отключим партикли
				likeParticle.gameObject.SetActive(isMercenaryBoardActive);
			}
		}

		/// <summary>
		/// Обработчик событий OnGUI для этого контроллера.
		/// </summary>
		private void OnGUI()
		{
			// Выведем текст перед доской
			if (!isTextHidden && isMercenaryBoardActive && !String.IsNullOrEmpty(BoardText) && Camera.main != null)
			{
				Vector3 worldPos = transform.position;
				// The label is anchored three units above the board's pivot.
				worldPos.y += 3.0f;

				Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
				
				// Shifting by half of the 300-pixel label width centers the label on the point.
				x = screenPos.x - 150;
				// Screen points count y from the bottom, but GUI rectangles count it from the top,
				// so y is flipped.
				y = Screen.height - screenPos.y;

				GUI.Label(new Rect(x, y, 300, 60), BoardText, style);
			}
		}

		/// <summary>
		/// Метод срабатывает когда игрок заходит в триггер доски.
		/// </summary>
		/// <param name="other"></param>
		private void OnTriggerEnter(Collider other)
		{
			// Entry is reported only while the board is active and the collider carries a
			// HeroController.
			if (isMercenaryBoardActive && other != null && other.gameObject != null)
			{
				// Вошел ли в коллайдер главный Герой?
				HeroController hroController = other.GetComponent<HeroController>();
				if (hroController != null && MercenaryBoardEntered != null)
				{
					// Сообщим об этом
					MercenaryBoardEntered.Invoke(this);
				}
			}
		}

		/// <summary>
		/// Задать видимость текста.
		/// </summary>
		/// <param name="visible"></param>
		public void SetTextVisible(bool visible)
		{
			// Text shows only while the board is active and not hidden.
			isTextHidden = !visible;
		}

	}
}
