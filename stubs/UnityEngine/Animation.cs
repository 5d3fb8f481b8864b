// Stand-in for the Unity engine's animation and particle components: they keep their settings and play state.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object { public float length = 1f; public WrapMode wrapMode; }

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		AnimationClip playing;
		float startedAt;
		public bool isPlaying { get { return playing != null && (wrapMode == WrapMode.Loop || Time.time - startedAt < playing.length); } }
		public bool IsPlaying(string name) { return isPlaying && playing.name == name; }
		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; clip.name = newName; }
		public AnimationClip GetClip(string name) { AnimationClip c; return clips.TryGetValue(name, out c) ? c : clip != null && clip.name == name ? clip : null; }
		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>Plays a clip the component holds; an unknown name plays nothing.</summary>
		public bool Play(string animation) { var c = GetClip(animation); if (c == null) return false; playing = c; startedAt = Time.time; return true; }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// The fade length is ignored and the clip starts at once, where Unity blends to it over
		/// that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing != null && playing.name == name) playing = null; }
	}

	public class ParticleSystem : Component
	{
		public bool loop = true;
		public bool playOnAwake = true;
		public float duration = 5f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public float startLifetime = 5f;
		public Color startColor = Color.white;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public void Play() { playing = true; }
		public void Play(bool withChildren) { playing = true; }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { playing = false; }
		public void Pause() { playing = false; }
		public void Clear() { }
		/// <summary>
		/// This emits nothing, where Unity emits the given number of particles at once.
		/// </summary>
		public void Emit(int count) { }
	}
}

namespace UnityEngine
{
	/// <summary>Keeps its parameters and layer weights; the states themselves are art the host does not play.</summary>
	public class Animator : Behaviour
	{
		readonly System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
		readonly System.Collections.Generic.Dictionary<int, float> layerWeights = new System.Collections.Generic.Dictionary<int, float>();
		public float speed = 1f;
		public bool applyRootMotion;
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
		public float GetLayerWeight(int layerIndex) { return layerWeights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1f : 0f; }
		/// <summary>
		/// This only records the state name as a parameter, where Unity switches the layer to that
		/// state.
		/// </summary>
		public void Play(string stateName) { parameters["state:" + stateName] = true; }
	}

	public class LensFlare : Behaviour
	{
		public float brightness = 1f;
		public Color color = Color.white;
		public float fadeSpeed = 3f;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public Vector2 pixelOffset;
		public TextAnchor anchor;
		public Material material;
	}
}
