using UnityEngine;
using System.Collections;
using I2.Loc;
using System.Collections.Generic;

//Панель в которой отображаются сообщения и затем вызывается Audio.Play (воспроизведение звуков)
public class UW_Dialogue : MonoBehaviour
{
	public static UW_Dialogue instance;

	//Актуальная папка с сообщениями
	public List<DialogueStackItem> SpeechStack;
	//Звук пинга/релоада
	public AudioClip UIPingSound;

	//Папка с конкретно прочитыванным 
	[SerializeField] protected DialogueStackItem CurrentSpeech;

	//Проверка на то сообщение было пропущено или нет (юзается в TrySkipDialog для пропуска разговоров)
	protected bool Skipping;

	//Пауза после проигрывания голосов в папки
	public float DelayStackVoice = 1;

	protected void Awake ()
	{
		instance = this;
	}

	protected void Start()
	{
		// audio is the Component shorthand for this object's AudioSource. One is added so later
		// playback has a source.
		if (!audio) {
			gameObject.AddComponent<AudioSource>();
		}

		// The object is attached to the main camera only if it has no parent, and its local offset
		// is zeroed so it follows the camera.
		if (transform.parent == null)
		{
			var cam = Camera.main;

			if (cam != null)
			{
				transform.parent = cam.transform;
				transform.localPosition = Vector3.zero;
				transform.localRotation = Quaternion.identity;
			}
		}


		// The queue is polled ten times a second, not every frame.
		CancelInvoke("Update1Time");
		InvokeRepeating("Update1Time", 0.1f, 0.1f);
	}
	

	//Метод срабатывающий раз в 0.1 секунды
	protected void Update1Time ()
	{
		if (SpeechStack.Count == 0) {
			return;
		}

		//Удаляем первый пустой элемент (без звука)
		DeleteEmptyStack();
		
		//Если мы сейчас ничего не говорим, проигрываем новую фразу из стека
		if (CurrentSpeech.SpeechClip == null) {
			// Takes the first queued item that has a clip. CurrentSpeech keeps a reference into
			// SpeechStack so ResetCurrentVoice can remove that same object.
			foreach (var item in SpeechStack) {
				if (item.SpeechClip != null) {
					CurrentSpeech = item;
					break;
				}
			}
		//Если звук сейчас не играет, запускаем текущую записку (записка отрисовывается в UiDialogueBehaiour)
		} else if (!audio.isPlaying){

			try {
				//Если мы еще не проигрывали этот кусочек диалога, то запускаем его
				if (!CurrentSpeech.IsProcessed) {
					// During an item's start delay the audio is not playing yet, so this branch
					// runs again on every tick. IsProcessed is what stops a second coroutine from
					// starting for the same item.
					StartCoroutine(PlayStackItem(CurrentSpeech));
				}
			} catch (System.Exception e) {
				Debug.LogError(e);
			}
		}
	}
	
	//Удаляем пустые элементы
	protected void DeleteEmptyStack ()
	{
		// At most one clipless item is removed per tick. The break ends the foreach right after
		// Remove, before it advances over the changed list.
		foreach (var item in SpeechStack) {
			if (item.SpeechClip == null) {
				SpeechStack.Remove(item);
				break;
			}
		}
	}
	
	//Обработчик записки 
	protected IEnumerator PlayStackItem (DialogueStackItem item)
	{
		//Записка уже обработана
		CurrentSpeech.IsProcessed = true;
		//Если нам передали DelayAfterStart - проигрываем тишину
		if (CurrentSpeech.DelayAfterStart > 0) {
			// IsProcessed is set before this first yield, so it already holds when StartCoroutine
			// returns to the polling loop.
			yield return new WaitForSeconds(CurrentSpeech.DelayAfterStart);
		}

		//Начинаем проиграть звук
		if (audio != null) {
			audio.clip = CurrentSpeech.SpeechClip;
			audio.Play();
		}
        
		//Показываем записку (в UiDialogueBehaiour)
		UiDialogueBehaiour.instance.ShowDialog(CurrentSpeech.DescriptionID, 
		                                 ScriptLocalization.Get(CurrentSpeech.DialogueHero.DisplayNameID),
		                                 CurrentSpeech.DialogueHero.Icon,
		                                 CurrentSpeech.BlackSide);
        
		//Засекаем время начала показа
		var playTime = Time.time;
		
		//Пока время проигрывания клипа плюс DelayStackVoice (или время минимального проигрывания сообщения) не подходят, цикл
		while (Time.time < playTime + 
                      Mathf.Max((item.SpeechClip.length + DelayStackVoice), 
		          					 item.MinimumMessageShowTime)) 
		{
			//Если нам вызвали TrySkipDialog, то мы обнуляем это состояние и выходим из цикла
			if (Skipping) {
				// Skipping is consumed only here. A skip requested while no item is in this loop
				// stays set and ends the next item early.
				Skipping = false;
				break;
			}
			// The wait is re-checked every frame. For example, a 4 s clip with DelayStackVoice 1
			// and MinimumMessageShowTime 3 stays up max(5, 3) = 5 s, counted after the start
			// delay.
			yield return null;
		}

		//Скрываем диалоговую панель
		UiDialogueBehaiour.instance.StopDialog();

		//Сбрасываем обработку текущего звука
		ResetCurrentVoice();

		yield return true;
	}
	
	//Пропускаем диалог
	public void TrySkipDialog ()
	{
		// This only takes effect inside PlayStackItem's wait loop. The voice itself is stopped
		// afterwards by ResetCurrentVoice.
		Skipping = true;
	}

	//Сброс текущей озвучки
	protected void ResetCurrentVoice ()
	{
		if (CurrentSpeech.IsProcessed || CurrentSpeech.SpeechClip != null) {
			
			// Playback stops only while the source still holds this item's clip, which is what
			// lets a skip cut the voice short.
			if (audio != null && audio.clip == CurrentSpeech.SpeechClip) {
				audio.Stop();
				audio.clip = null;
			}
			
			SpeechStack.Remove(CurrentSpeech);
			// The object stays referenced by CurrentSpeech. A null clip marks the slot free, so
			// the next tick picks a new item.
			CurrentSpeech.SpeechClip = null;
			CurrentSpeech.IsProcessed = false;
		}
	}

	//Есть ли во всей папке сообщений сообщение с определенным ID
	public static bool HaveInStack (string id)
	{
		// This matches the ID stored by Dialogue. Items queued through Voice carry no ID.
		if (instance != null) {
			foreach (var item in instance.SpeechStack) {
				if (item.ID == id) {
					return true;
				}
			}
		}
		return false;
	}
	
	//Диалог появляющийся посередине экрана
	public static void Dialogue (string ID, bool showBlackSide = true) 
	{
		if (instance == null) return;
		
		// Uses the first matching entry. DescriptionID is localized here and stored as display
		// text, so ShowDialog receives the translated line.
		foreach (var s in UOW_MissionDialogueBase.instance.DialogueStack) {
			if (s.ID == ID) {
				
				var hero = UOW_MissionDialogueBase.GetHero(s.HeroID);
				
				instance.SpeechStack.Add(new DialogueStackItem
			                         {
				                         ID = ID,
				                         SpeechClip = s.Reference.SpeechClip, 
				                         DialogueHero = hero,
				                         DescriptionID = ScriptLocalization.Get (s.Reference.DescriptionID),
				                         DelayAfterStart = s.Reference.DelayAfterStart,
				                         MinimumMessageShowTime = s.Reference.MinimumMessageShowTime,
				                         BlackSide = showBlackSide
			                         });
				return;
			}
		}
		
		Debug.LogError("Can not dound: " + ID);
	}

	//А есть ли радиомолчание
	public static bool IsRadioSilence ()
	{
		if (instance != null) {
			// An item stays in SpeechStack until it finishes, so a delayed or on-screen line still
			// counts as not silent. With no instance this reports false.
			return instance.SpeechStack.Count == 0;
		} else {
			return false;
		}
	}
	
	//Добавляем звук без записки в папку сообщений
	public static void Voice(AudioClip clip, GameObject source, float delay = 0)
	{
		if (instance == null) return;
		
		foreach (var item in instance.SpeechStack) {
			// A clip already in the queue is not added again. Null clips are always added and
			// later dropped by DeleteEmptyStack.
			if (item.SpeechClip == clip && clip != null) {
				return;
			}
		}
        
		instance.SpeechStack.Add(new DialogueStackItem{
			SpeechClip = clip, 
			DelayAfterStart = delay
		});
	}

	protected void OnEnable ()
	{
		// OnDisable stops the coroutine mid-play, so the item left current from then is cleared
		// here.
		ResetCurrentVoice();
		CancelInvoke("Update1Time");
		InvokeRepeating("Update1Time", 0.1f, 0.1f);
	}

	protected void OnDisable ()
	{
		StopAllCoroutines();
		CancelInvoke("Update1Time");
	}

	/// <summary>
	/// Plays outside the queue without adding an item to it.
	/// </summary>
	public static void PlaySimpleSound (AudioClip clip, float volume = 1)
	{
		if (instance.audio != null) {
			instance.audio.PlayOneShot(clip, volume);
		}
	}
}
