using System;
using UnityEngine;
using DMM;

using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game;

using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
	/// <summary>
	/// Контроллер телепорта на игровой локации.
	/// </summary>
	public class GameTeleport
		: MonoBehaviour
	{

		//
		// Events
		//

		/// <summary>
		/// Делегат работает когда герой входит в триггер телепорта.
		/// </summary>
		/// <param name="teleport"></param>
		public delegate void TeleportEnteredDelegate(GameTeleport teleport);

		/// <summary>
		/// Событие работает когда герой входит в триггер телепорта.
		/// </summary>
		public event TeleportEnteredDelegate TeleportEntered;

		//
		// Member fields
		//

		/// <summary>
		/// Шрифт
		/// </summary>
		public Font textFont;


		/// <summary>
		/// Идентификатор целевой локации для этого телепорта.
		/// </summary>
		[HideInInspector]
		public string LocationId;

		/// <summary>
		/// Признак того, что телепорт с меткой.
		/// </summary>
		[HideInInspector]
		public bool IsSlotTeleport;

		/// <summary>
		/// Имя целевой локации для этого телепорта.
		/// </summary>
		[HideInInspector]
		public string LocationName;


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
		/// Активен ли телепорт?
		/// </summary>
		bool isTeleportActive;

		/// <summary>
		/// Скрывать ли текст телепорта?
		/// </summary>
		bool isTextHidden;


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
			// Font size scales with screen width from 20 at 1280 px, e.g. 1920 px gives (int)(1920
			// * 20 / 1280) = 30. It is computed once here, so a later resolution change keeps the
			// old size.
			style.fontSize = (int)((float)Screen.width * baseFontSize / baseResolution);

			if (textFont != null)
			{
				style.font = textFont;
			}

			// Найдем все связанные с телепортом источники света (и будем потом их гасить)
			lights = this.GetComponentsInChildren<Light>(true);

			// Найдем все связанные с телепортом частицы (и будем потом их гасить)
			particles = this.GetComponentsInChildren<ParticleSystem>(true);
		}

		private void Start()
		{
			// Выполним необходимые инициализации
			Initialize();
		}

		/// <summary>
		/// Выполняет необходимые инициализации.
		/// </summary>
		private void Initialize()
		{
			// A teleport with no preset LocationId is a slot teleport: it takes its target from
			// the saved XQContext.Teleport, or stays inactive when none is saved. A preset
			// LocationId always gives a non-slot teleport.
			if (String.IsNullOrEmpty(LocationId))
			{
				// Проверим - не был ли задан сохраненный переход в телепорт с предыдущей локации?
				if (XQContext.Teleport != null && !String.IsNullOrEmpty(XQContext.Teleport.LocationId))
				{
					SetLocationId(XQContext.Teleport.LocationId, true);
				}
				else
				{
					SetLocationId(null, true);
				}
			}
			else
			{
				// Применим идентификатор локации - куда этот телепорт ведет
				SetLocationId(LocationId, false);
			}

		}

		/// <summary>
		/// Установить идентификатор локации.
		/// </summary>
		/// <param name="locationId">Идентификатор локации.</param>
		public void SetLocationId(string locationId, bool isSlotTeleport = false)
		{
			try
			{
				// The fields are assigned before the name lookup, so if the lookup throws, the new
				// id and slot flag stay set, the error is only logged and lights keep their old
				// state.
				LocationId = locationId;
				IsSlotTeleport = isSlotTeleport;
				// Получим имя той локации куда этот телепорт ведет
				isTeleportActive = false;
				if (!String.IsNullOrEmpty(locationId))
				{
					isTeleportActive = true;
					LocationName = QuestsHelper.GetLocationNameById(locationId);
				}
				else
				{
					LocationName = String.Empty;
				}

				// Погасим или зажигаем порталы телепорта в зависимости от того есть ли у нас активный телепорт?
				if (lights != null)
				{
					// Lights and particles were collected in Awake including inactive children, so
					// they can be switched back on here. If this runs before Awake the arrays are
					// null and nothing is toggled.
					foreach (var light in lights)
					{
						if (light != null && light.gameObject != null)
						{
							// Отключим сам источник света
							light.gameObject.SetActive(isTeleportActive);
						}
					}
				}

				if (particles != null)
				{
					foreach (var likeParticle in particles)
					{
						if (likeParticle != null && likeParticle.gameObject != null)
						{
							// Отключим партикли
							likeParticle.gameObject.SetActive(isTeleportActive);
						}
					}
				}

			}
			catch (Exception ex)
			{
				LogHelper.LogException(ex, "Error in GameTeleport SetLocationId");
			}
		}

		/// <summary>
		/// Обработчик событий OnGUI для этого контроллера.
		/// </summary>
		private void OnGUI()
		{
			// Выведем текст перед телепортом
			if (!isTextHidden && isTeleportActive && !String.IsNullOrEmpty(LocationName) && Camera.main != null)
			{
				Vector3 worldPos = transform.position;
				worldPos.y += 3.0f;

				Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
  
				// The label is 300 x 60 and 150 is half its width, so it is centred over a point 3
				// units above the teleport. GUI y grows downward while screen y grows upward,
				// hence the flip.
				x = screenPos.x - 150;
				y = Screen.height - screenPos.y;

				GUI.Label(new Rect(x, y, 300, 60), LocationName, style);
			}
		}

		/// <summary>
		/// Метод срабатывает когда игрок заходит в триггер телепорта.
		/// </summary>
		/// <param name="other"></param>
		private void OnTriggerEnter(Collider other)
		{
			// Inactive teleports ignore everything. Only a collider whose own object carries
			// HeroController raises TeleportEntered, and nothing happens without subscribers.
			if (isTeleportActive && other != null && other.gameObject != null)
			{
				// Вошел ли в коллайдер главный Герой?
				HeroController heroController = other.GetComponent<HeroController>();
				if (heroController != null && TeleportEntered != null)
				{
					// Сообщим об этом
					TeleportEntered.Invoke(this);
				}
			}
		}

		/// <summary>
		/// Задать видимость текста.
		/// </summary>
		/// <param name="visible"></param>
		public void SetTextVisible(bool visible)
		{
			// Hiding is separate from activation; OnGUI draws only when the text is visible and
			// the teleport is active.
			isTextHidden = !visible;
		}

	}
}
