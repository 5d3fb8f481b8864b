using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Queue entry for UW_Speech. Source lets ClearVoiceForObject drop every entry from one object.
/// </summary>
[System.Serializable]
public class SpeechStackItem
{
	//Конкретный звук
	public AudioClip SpeechClip;
	//Корабль источник
	public GameObject Source;
	//Пауза после старта
	public float DelayAfterStart;

	public bool IsProcessed;
}

//не играет голоса до тех пор пока с начала предыдущего не прошел delayAfterStart секунд
public class UW_Speech : MonoBehaviour
{
	public static UW_Speech instance;
	
	//Актуальная папка для разговоров
	public List<SpeechStackItem> SpeechStack;
	public AudioClip UIPingSound;
	
	//Текущий прочитываемый фрагмент
	[SerializeField] protected SpeechStackItem CurrentSpeech;
	//Пауза после проигрывания фрагмента
	public float DelayStackVoice = 1;
	
	protected void Awake ()
	{
		instance = this;
	}
	
	protected void Start()
	{
		if (!audio) {
			gameObject.AddComponent<AudioSource>();
		}
		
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
		
		
		// Polls ten times a second, as UW_Dialogue does.
		CancelInvoke("Update1Time");
		InvokeRepeating("Update1Time", 0.1f, 0.1f);
	}
	
	
	//Вызывается раз в 0.1 секунды
	protected void Update1Time ()
	{
		if (SpeechStack.Count == 0) {
			return;
		}

		//Удаляем пустые фрагменты в папке
		DeleteEmptyStack();
		
		//Если мы не говорим сейчас (перед тем как мы берем фрагмент из стека СОБСТВЕННО ЗВУКА -- мы проверяем не пустой ли он)
		if (CurrentSpeech.SpeechClip == null) {
			//То перебираем весь стек
			foreach (var item in SpeechStack) {
				//Если фрагмент содержит не пустой звук значит его можно захватить
				if (item.SpeechClip != null) {
					// CurrentSpeech references this same list entry, so ResetCurrentVoice can
					// remove it later.
					CurrentSpeech = item;
					break;
				}
			}
		} else if (!audio.isPlaying){
			//Когда у нас в текущем фрагменте найден звук мы его запускаем

			try {
				//Так как CurrentSpeech может смениться, то мы проверяем, не воспроизводили ли мы его до этого (Если воспроизводили то можно переходить к рассказыванию следующую историю)
				if (!CurrentSpeech.IsProcessed) {
					//начинаем рассказывать историю
					StartCoroutine(PlayStackItem(CurrentSpeech));
				}
			} catch (System.Exception e) {
				Debug.LogError(e);
			}
		}
	}
	
	//Удаляем пустые фрагменты
	protected void DeleteEmptyStack ()
	{
		// Count is cached. That is only valid because the loop breaks right after the single
		// RemoveAt.
		for (int i = 0, ic = SpeechStack.Count; i < ic; i++) {
			if (SpeechStack[i].SpeechClip == null) {
				SpeechStack.RemoveAt(i);
				break;
			}
		}
	}
	
	//Метод воспроизведения звуков
	protected IEnumerator PlayStackItem (SpeechStackItem item)
	{
		//Отмечаем что мы начали говорить
		CurrentSpeech.IsProcessed = true;
		//Если есть задержка перед историей (тишина)
		if (CurrentSpeech.DelayAfterStart > 0) {
			//Ждем столько сколько указано
			yield return new WaitForSeconds(CurrentSpeech.DelayAfterStart);
		}

		//После тишины начинаем рассказывать историю
		if (audio != null) {
			// There is no skip here. The item is held for clip length plus DelayStackVoice, for
			// example 3 s + 1 s = 4 s after the start delay, before the next one may start.
			audio.PlayOneShot(CurrentSpeech.SpeechClip);
		}

		//Ждем до тех пор, пока история не кончится + пауза после проигрывания фрагмента
		yield return new WaitForSeconds(item.SpeechClip.length + DelayStackVoice); 

		//Обнуляем текущий разговор, многие поля хранятся в приватном разделе и обнулять не нужно
		ResetCurrentVoice();

		//Это переходим к проигрыванию следующего звука(мы прошли WaitForSeconds, нам нужно провести новую проверку)
		yield return true;
	}
	
	//Сброс текущей озвучки
	protected void ResetCurrentVoice ()
	{
		//Если фрагмент проигран (или вообще пустой) - то мы его удаляем и делаем новую проверку
		if (CurrentSpeech.IsProcessed || CurrentSpeech.SpeechClip != null) {
			// Removing the entry and nulling its clip frees the slot for the next pick in
			// Update1Time.
			SpeechStack.Remove(CurrentSpeech);
			CurrentSpeech.SpeechClip = null;
			CurrentSpeech.IsProcessed = false;
		}
	}
	
	//Добавляем новый элемент в Stack
	public static void Voice(AudioClip clip, GameObject source, float delay = 0, bool destroyAllOtherSpeechesFromThisShip = false, bool superpriority = false)
	{
		//Если компонента нет - мы не говорим
		if (instance == null) return;
		
		//Если просиходит диалог(UW_Dialogue) - то мы не говорим
		if (UW_Dialogue.instance != null && !UW_Dialogue.IsRadioSilence()) return;
		
		//Нельзя чтобы двое или трое говорили одну фразу (чтобы не было эхоэффекта), проверяем
		foreach (var item in instance.SpeechStack) {
			// Reaching this point means no dialogue is queued, so voices during a dialogue are
			// dropped, not deferred. A queued entry with the same clip blocks this one whatever
			// its source.
			if (item.SpeechClip == clip) {
				// The duplicate check runs before the clear, so an already queued clip cannot
				// clear the queue. Clearing does not stop an item already playing, because its
				// coroutine still finishes and resets it.
				return;
			}
		}
		
		//Если наша история суперприоритетная
		if (superpriority) 
		{
			//Суперприоритетная история очищает всю папку разговоров
			instance.SpeechStack.Clear();

		} else if (destroyAllOtherSpeechesFromThisShip) 
		{
			//Удаляем все записки и сообщения конкретного источника
			ClearVoiceForObject(source);
		}

		//Добавляем сообщение
		instance.SpeechStack.Add(new SpeechStackItem{
			SpeechClip = clip, 
			Source = source, 
			DelayAfterStart = delay
		});
	}
	
	
	//Удаляем все записки и сообщения конкретного источника
	public static void ClearVoiceForObject (GameObject source)
	{
		// Entries are matched by reference. With source null, this removes every entry that was
		// added without a source.
		instance.SpeechStack.RemoveAll(obj => obj.Source == source);
	}
	
	protected void OnEnable ()
	{
		ResetCurrentVoice();
		CancelInvoke("Update1Time");
		InvokeRepeating("Update1Time", 0.1f, 0.1f);
	}
	
	protected void OnDisable ()
	{
		StopAllCoroutines();
		CancelInvoke("Update1Time");
	}
	
	public static void PlaySimpleSound (AudioClip clip, float volume = 1)
	{
		if (instance.audio != null) {
			instance.audio.PlayOneShot(clip, volume);
		}
	}
}
