using UnityEngine;

/// <summary>
/// Describes an assigment of AritifitialInteligence
/// </summary>
[System.Serializable]
public class AritifitialInteligenceAssigment
{
	public AritifitialInteligence _aritifitialInteligence;
	public float _timeStamp;
	public const float AI_ASSIGMENTS_TIME_EXPIRED_MAX = 10f;
	private bool _isCompleted;

	protected bool IsCompleted
	{
		set { 
			_isCompleted = value;
		}

		get {
			return _isCompleted;
		}
	}

	/// <summary>
	/// Initialize the assigment time stamp
	/// </summary>

	public void Initialize()
	{
		_timeStamp = Time.time;
	}

	/// <summary>
	/// Updates the time stamp.
	/// </summary>
	void UpdateTimeStamp()
	{
		// If actor does not have enable the long time assigmets detection.
		if(_aritifitialInteligence._detectLongTimeAssigments == false) return;

		// A zero stamp means Initialize was never called, so such assignments never expire.
		if(_timeStamp != 0 && Time.time - _timeStamp > AI_ASSIGMENTS_TIME_EXPIRED_MAX)
		{
			// This fires on every update once past 10 seconds; subclasses decide what expiry
			// means.
			OnTimeExpired();
		}
	}

	/// <summary>
	/// Raises the time expired event.
	/// </summary>
	protected virtual void OnTimeExpired()
	{

	}

	/// <summary>
	/// Updates the assigment.
	/// </summary>

	public virtual void UpdateAssigment()
	{
		// Subclasses call this first so expiry runs before their own completion checks.
		UpdateTimeStamp();
	}

	public bool GetCompleted()
	{
		return IsCompleted;
	}
}
