// Stand-in for WellFired uSequencer's USSequencer, the cut-scene sequencer component. It keeps only
// the play state and the clock: Play starts it, RunningTime advances with Time.deltaTime, and at
// Duration it stops, is complete and raises PlaybackFinished. The sequence's tracks (camera moves,
// animations) are not played.
using UnityEngine;

namespace WellFired
{
	public class USSequencer : MonoBehaviour
	{
		public delegate void PlaybackDelegate(USSequencer sequencer);

		public event PlaybackDelegate PlaybackFinished;

		[SerializeField] float duration = 10f;

		float runningTime;
		bool playing;
		bool finished;

		public float Duration
		{
			get { return duration; }
			set { duration = Mathf.Max(0f, value); }
		}

		public float RunningTime
		{
			get { return runningTime; }
			set { runningTime = Mathf.Clamp(value, 0f, duration); }
		}

		public bool IsPlaying { get { return playing; } }

		public bool IsComplete { get { return finished; } }

		/// <summary>Starts from the beginning after a finished run, otherwise from RunningTime.</summary>
		public void Play()
		{
			if (finished)
			{
				finished = false;
				runningTime = 0f;
			}
			playing = true;
		}

		public void Stop()
		{
			playing = false;
			finished = false;
			runningTime = 0f;
		}

		void Update()
		{
			if (!playing)
			{
				return;
			}
			runningTime += Time.deltaTime;
			if (runningTime < duration)
			{
				return;
			}
			runningTime = duration;
			playing = false;
			finished = true;
			if (PlaybackFinished != null) PlaybackFinished(this);
		}
	}
}
