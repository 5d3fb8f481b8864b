using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a one-second tick loop, counting down to zero or up without limit, and notifies listeners
/// by SendMessage on each tick and on expiry.
/// </summary>
public class TimeController : MonoBehaviour
{
	[Header ( "TimeExpired & OnTimeTick Events" ) ]

	public const string TimeExpired = "TimeExpired";
	public const string OnTimeTick = "OnTimeTick";

	/// <summary>
	/// Each tick waits this many seconds but changes the time by exactly 1, so the two must stay
	/// equal.
	/// </summary>
	public const int TickPeriod = 1;
	/// <summary>
	/// A countdown is in its critical period from this many remaining seconds down to zero.
	/// </summary>
	public const int TickedCriticalPeriod = 10;

	[Header ( "Start timer on play scene" ) ]

	public bool StartOnPlay;

	[Header ( "Duration time" ) ]

	public float DurationTime;

	[Header ( "Tick type" ) ]

	public TimerOptionsEnum TimerOptions;

	[Header ( "Display options type" ) ]

	public TimerDisplayOptionsEnum TimerDisplayOptions;

	public List < GameObject > TickCallback;

	public List < GameObject > OnTimeExpired;

	public AudioClip CriticalTickSound;
	public AudioClip TickSound;
	public AudioClip TimeExpiredSound;

	/// <summary>
	/// The loop checks this only after each tick's wait, so clearing it stops the timer up to one
	/// tick later.
	/// </summary>
	public bool StrartOnStop = true;

	protected bool TimerIsGoing;

#region Private FIELDS

	private Color TimerLabelColor = Color.white;

#endregion

#region Public EDITORS

	public enum TimerDisplayOptionsEnum
	{
		Standart,
		RedLabelOnCriticalPeriod
	}

	public enum TimerOptionsEnum
	{
		Decrement,
		Increment
	}

#endregion

#region Unity Methods

// Use this for initialization
	void Start ()
	{
		if ( !StartOnPlay )
			return; 

		// запускаем таймер с учетом настроек из инспектора
		StartTimer ( DurationTime, TimerOptions ); 
	}

#endregion

#region Public Methods

	/// <summary>
	/// If the timer is already running, this only replaces the duration and mode that the running
	/// loop reads. A countdown of zero or less is rejected without changing the running state.
	/// </summary>
	public void StartTimer ( float duration = 120, TimerOptionsEnum option = TimerOptionsEnum.Decrement )
	{
		switch ( option )
		{
			case TimerOptionsEnum.Decrement:

				// для таймера с обратным отчетом необходимо задать больше 0 секунд
				if ( duration <= 0 )
					return; 
				break;

			case TimerOptionsEnum.Increment:

				break;


		}

		DurationTime = duration;
		TimerOptions = option;

		if ( !TimerIsGoing )
			StartCoroutine ( UpdateTimer () ); // запускаем исполнение процесса (корутин) таймера
	}

	IEnumerator UpdateTimer ()
	{
	
		TimerIsGoing = true; // таймер запущен

		// An Increment timer never expires, so only this flag ends it.
		while ( StrartOnStop )
		{
			yield return new WaitForSeconds ( TickPeriod ); // ожидаем секунду

			// Set only when the critical sound is actually played, so that the normal tick sound
			// is skipped on that tick.
			var inForTheFirstTimePeriod = false;

			var expired = false;

			// тик таймера
			switch ( TimerOptions ) 
			{
				case TimerOptionsEnum.Decrement:

					DurationTime = Mathf.Clamp ( DurationTime - 1, 0, int.MaxValue ); // в этом типе таймера изменяемое время не может опускаться ниже "0"
					TimerLabelColor = Color.white; // обновление цвета

					switch ( TimerDisplayOptions ) 
					{
						case TimerDisplayOptionsEnum.RedLabelOnCriticalPeriod:
						
							// This includes the tick that reaches zero, so the critical sound
							// plays together with the expiry sound.
							if ( DurationTime <= TickedCriticalPeriod ) // обработка критического периода остатка времени
							{
								TimerLabelColor = Color.red; // устанавливаем цвет таймера

								if ( CriticalTickSound != null )
								{
									if ( Camera.main != null )
										Camera.main.audio.PlayOneShot ( CriticalTickSound ); // если критический период - меняем звук

									inForTheFirstTimePeriod = true;
								}
							}

							break;
					}

					if ( DurationTime <= 0 )
						expired = true;

					break;

				case TimerOptionsEnum.Increment:

					DurationTime = Mathf.Clamp ( DurationTime + 1, 0, int.MaxValue );

					break;
			}

			// On the tick that expires, TimeTick listeners get no message, only TimeExpired
			// listeners.
			if ( expired ) // таймер истек?
			{
				foreach ( var _go in OnTimeExpired )
				{
					if ( _go != null )
						_go.SendMessage ( TimeExpired, SendMessageOptions.DontRequireReceiver ); // уведомляем объекты, подписанные на событие "TimeExpired" о завершении таймера

				}

				TimerIsGoing = false; // завершаем работу таймера

				if ( TimeExpiredSound != null )
				{
					if ( Camera.main != null )
						Camera.main.audio.PlayOneShot ( TimeExpiredSound ); // проигрываем соответствующий звук
				}
				
				yield break; // выходим из IEnumerator чтобы запретить дальнейшее исполнение тела процесса
			}
			else
			{
				foreach ( var _go in TickCallback )
				{
					if ( _go != null )
						_go.SendMessage ( OnTimeTick, DurationTime, SendMessageOptions.DontRequireReceiver ); // уведомляем объекты, подписанные на событие тика таймера
				}

				if ( TickSound != null && !inForTheFirstTimePeriod )
				{
					if ( Camera.main != null )
						Camera.main.audio.PlayOneShot ( TickSound ); // если не критический период, проигрываем соответствующий звук
				}
			}
		}

		TimerIsGoing = false; // останавливаем таймер
	}

#region Test Methods

	public string GetTime ()
	{
		return ComputeStringWithTime ( DurationTime ); // возвращаем строку с временем таймера в формате "00:00"
	}

	/// <summary>
	/// Only the minutes and seconds parts are shown, so hours are dropped: 3725 s gives "02:05".
	/// Fractions of a second are cut off, so 59.7 s gives "00:59".
	/// </summary>
	public static string ComputeStringWithTime ( float TotalSeconds )
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds ( TotalSeconds );

		string timeText = string.Format ( "{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds );

		return timeText;
	}

#endregion

#endregion
}
