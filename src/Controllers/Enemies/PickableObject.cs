using UnityEngine;
using DMM;

using Zenvodor.XQuestARPG1.Items;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Game.Scenes;
using System;
using System.Collections;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game;
using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
	/// <summary>
	/// Поднимаемые с земли предметы.
	/// </summary>
	public class PickableObject
		: MonoBehaviour
	{
		private const float WAIT_BEFORE_DESTROY = 3f;

		#region inspector

		public XQConsts.DropItemsSource Source;
		public bool IsEquipment = false;                        // Признак того что это предмет экипировки
		public XQConsts.ItemCardTypes ItemType;                 // Тип предмета 
		public XQConsts.EquipCardTypes EquipmentType;           // Тип предмета экипировки 
		public int EquipmentAffixesSlots;                       // Количество слотов для аффиксов
		public int EquipmentAffixesCount;                   	// Количество аффиксов имеющихся на предмете
		public XQConsts.EquipRarities EquipmentRarity;          // Качество предмета экипировки
		public int EquipmentSetNumber;
		public bool EquipmentIsUnidentified;
		public int GoldAmount = 0;                              // Количество золота
		public int ArcanesAmount = 0;                           // Количество арканов
		public bool IsManuallyControlled = false;				// Поднимается в триггер цут (просто платформер) - или в бокс полностью (обычная игра)?
		public int QuestCounterId;                              // ID счетчика квеста (если предмет квестовый)

		public GameObject Pickable;                             // Выбываемый Лут
		public GameObject PickupEffect;                         // Эффект для лута при подборе
		public GameObject OptPickableEffect;                    // Дополнительный эффект для лута при подборе

		#endregion

		#region privates

		public bool IsRemoved = false;                          // Признак того что лут отработал
		public bool DontDisplayPickupPanel = false;				// Время от времени наборы вещей нужно подбирать без попапа.
		public bool DontDestroyWhenPicked = false;              // Не уничтожать обьект при поднятии (дергаем анимацию)

		private float autoPickupDelay = 0f;
		private bool isAutoPickupActivated = false;
		private bool isAutoPickupCompleted = false;
		private const float AUTOPICKUP_DELAY = 3f;
		private const float AUTOPICKUP_SPEED = 12f;
		private const float AUTOPICKUP_RADIUS = 5.0f;

		#endregion

		#region initializing

		/// <summary>
		/// Pickable is used without a null check, so it must be assigned on the prefab.
		/// </summary>
		void Awake()
		{
			//Выбываемый лут обязательно включаем, это избавляет нас от ошибок со включенностью по префабу и т.п.
			Pickable.SetActive(true);
			if (PickupEffect != null)
			{
				PickupEffect.SetActive(false);
			}

			//Чтобы не перебирать все имена лута, отключаем коллекторы просто.
			if (IsManuallyControlled)
			{
				// With its collider gone, OnTriggerEnter never runs for manually controlled loot,
				// so pickup has to be started from elsewhere.
				var collider = this.GetComponent<Collider>();
				if (collider != null)
				{
					Destroy(collider);
				}
			}
		}

		#endregion

		void OnTriggerEnter(Collider other)
		{
			//Только один раз, иначе при триггерах и частях коллайдеров могут сыпаться взаимодействия, а сейчас лут убивается скриптом при падении
			if (!IsManuallyControlled && !IsRemoved && other != null && other.gameObject != null)
			{
				//Вошел ли в коллайдер главный Герой?
				HeroController hroController = other.GetComponent<HeroController>();
				if (hroController != null)
				{
					// IsRemoved is not set here; it changes only in RemoveFromGame, so the scene
					// decides when this loot stops reacting.
					GameScene.Instance.PickablePicked(this, hroController);
				}
			}
		}

		//Убирает лут, чтобы его убрать и со сцены. 
		public void RemoveFromGame(bool isPickedUp = true)
		{
			try
			{
				// Set first so triggers, auto-pickup and Update stop at once, even if the rest of
				// the cleanup throws.
				IsRemoved = true;

				//Выключаем дочерние объекты для GO (лута)
				if (!DontDestroyWhenPicked)
				{
					// Children are switched off before PickupEffect is switched on below, so the
					// effect still shows if it is one of these children.
					for (int i = 0; i < this.transform.childCount; i++)
					{
						this.transform.GetChild(i).gameObject.SetActive(false);
					}
				}
				else if (ItemType == XQConsts.ItemCardTypes.QuestLever)
				{
					// Дернем анимацию
					PlayLeverAnimation();
				}

				//Если при подборе нужен эффект - включим его.
				if (isPickedUp)
				{
					if (PickupEffect != null)
					{
						PickupEffect.SetActive(true);
					}
				}

				//Выключим оппциональный (из optLevels) эффект.
				if (OptPickableEffect != null)
				{
					OptPickableEffect.SetActive(false);
				}

				// Если инстанцировали иконку минимапа - удалим её из игры
				DMMapIcon mapIcon = GetComponent<DMMapIcon>();
				if (mapIcon != null)
				{
					Destroy(mapIcon);
				}
			}
			catch (Exception exInitError)
			{
				LogHelper.LogException(exInitError, false);
			}

			//Только если это не лут-интерактив - уничтожаем потом.
			if (!DontDestroyWhenPicked)
			{
				// Outside the try so destruction is still scheduled when the cleanup throws. Loot
				// with DontDestroyWhenPicked stays in the scene.
				StartCoroutine(DestroySelf());
			}
		}


		/// <summary>
		///	Дергает анимацию для попавшего в этот предмет
		/// </summary>
		private void PlayLeverAnimation()
		{
			try
			{
				var anims = gameObject.GetComponentInChildren<Animation>();
				if (anims != null)
				{
					// Plays only the first clip the Animation component enumerates; the break
					// stops after one.
					foreach (AnimationState state in anims)
					{
						anims.Play(state.name);
						break;
					}
				}
			}
			catch (Exception exInitError)
			{
				LogHelper.LogException(exInitError, false);
			}
		}

		/// <summary>
		///	Уничтожить себя
		/// </summary>
		/// <returns></returns>
		private IEnumerator DestroySelf()
		{
			// The 3 s delay leaves time for the pickup effect to play before the object is
			// removed.
			yield return new WaitForSeconds(WAIT_BEFORE_DESTROY);

			Destroy(this.gameObject);
		}

		/// <summary>
		/// Врубить автоматическое поднятие.
		/// </summary>
		public void EnableAutoPickup()
		{
			try
			{
				// Each call adds a new AUTOPICKUP child with its own trigger and listener.
				if (!IsManuallyControlled && !IsRemoved)
				{
					//Создадим вложенный GO
					GameObject autoPickup = new GameObject("AUTOPICKUP");
					autoPickup.transform.parent = this.gameObject.transform;
					autoPickup.transform.localPosition = Vector3.zero;
					autoPickup.transform.localRotation = Quaternion.identity;
					autoPickup.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

					//Добавим на него коллайдер
					SphereCollider col = autoPickup.AddComponent<SphereCollider>();
					col.name = "AUTO";
					// Trigger radius is 5 units; Update keeps pulling only while the hero is
					// within 12.5 units (5 * 2.5).
					col.radius = AUTOPICKUP_RADIUS;
					col.isTrigger = true;

					//И повесим слушателя для триггера
					RegionTriggerController rtrigger = autoPickup.AddComponent<RegionTriggerController>();
					// Only objects on the hero layers reach the handler.
					rtrigger.SetMask(XQContext.Layers.HeroMask);
					rtrigger.TriggerEnterered += AutoPickupTrigger_TriggerEnterered;
				}
			}
			catch (Exception exInitError)
			{
				LogHelper.LogException(exInitError, false);
			}
		}

		/// <summary>
		/// Срабатывает при попадании в регион интереуса
		/// </summary>
		/// <param name="me"></param>
		/// <param name="other"></param>
		/// <returns></returns>
		private bool AutoPickupTrigger_TriggerEnterered(GameObject me, Collider other)
		{
			if (!IsRemoved && !isAutoPickupActivated && other != null && other.gameObject != null)
			{
				//Вошел ли в коллайдер главный Герой?
				HeroController hroController = other.GetComponent<HeroController>();
				if (hroController != null)
				{
					// Only the first hero entry counts, since isAutoPickupActivated is never
					// cleared. The delay restarts so the 3 s wait is measured from that entry.
					isAutoPickupActivated = true;
					isAutoPickupCompleted = false;
					autoPickupDelay = 0f;
				}
			}

			// Returns true whether or not the hero was the one that entered.
			return true;
		}

		/// <summary>
		/// Подтягиваем юнита к герою, если действует автоподтягивание
		/// </summary>
		void Update()
		{
			try
			{
				if (isAutoPickupActivated && !isAutoPickupCompleted && !IsRemoved)
				{
					// While input is off or no hero exists, the delay does not advance and nothing
					// moves.
					if (GameScene.Instance != null && GameScene.Instance.heroController != null && GameScene.Instance.IsInputEnabled)
					{
						//Подождем, если он только упал на землю!
						if (autoPickupDelay < AUTOPICKUP_DELAY)
						{
							autoPickupDelay += Time.deltaTime;
						}
						else
						{
							Vector3 heroPos = GameScene.Instance.heroController.transform.position;
							if (Vector3.Distance(this.transform.position, heroPos) < AUTOPICKUP_RADIUS * 2.5f)
							{
								// At 12 units per second, e.g. 60 fps moves 0.2 units per frame.
								float step = AUTOPICKUP_SPEED * Time.deltaTime; // Расстояние пройдено за 1 кадр
								this.transform.position = Vector3.MoveTowards(this.transform.position, heroPos, step);

								//Дошли до маркера?
								if (Vector3.Distance(this.transform.position, heroPos) < 0.5f)
								{
									// Pulling stops within 0.5 units; the pickup itself still
									// comes through OnTriggerEnter.
									isAutoPickupCompleted = true;
								}
							}
						}
					}
				}
			}
			catch (Exception exLog)
			{
				LogHelper.LogDebug("Error pickable update: " + exLog);
			}
		}

	}
}
