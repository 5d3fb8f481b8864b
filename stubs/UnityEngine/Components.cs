// Stand-in for the Unity engine's built-in components. The host only renders and plays sound, so most are data holders
// that keep their settings; an AudioSource is playing for its clip's length unless looped.
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float aspect = 16f / 9f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled).ToArray(); } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var local = transform.InverseTransformPoint(p);
			float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			float z = local.z == 0f ? 1e-5f : local.z;
			return new Vector3(Screen.width / 2f + local.x * f / z, Screen.height / 2f + local.y * f / z, local.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Ray ScreenPointToRay(Vector3 p)
		{
			float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			var dir = new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, f);
			return new Ray(transform.position, transform.TransformDirection(dir));
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1f;
	}

	public class Renderer : Component
	{
		Material[] _materials = { new Material(Shader.Find("Diffuse")) };
		int _materialsOwner;
		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Material material { get { return materials.Length > 0 ? _materials[0] : null; } set { materials = new[] { value }; } }
		public Material sharedMaterial { get { return _materials.Length > 0 ? _materials[0] : null; } set { sharedMaterials = new[] { value }; } }
		/// <summary>This renderer's own copies of its shared materials, made at the first use, as the engine does.</summary>
		public Material[] materials
		{
			get
			{
				if (_materialsOwner != GetInstanceID()) { _materials = _materials.Select(m => m == null ? null : new Material(m)).ToArray(); _materialsOwner = GetInstanceID(); }
				return _materials;
			}
			set { _materials = value ?? new Material[0]; _materialsOwner = GetInstanceID(); }
		}
		public Material[] sharedMaterials { get { return _materials; } set { _materials = value ?? new Material[0]; _materialsOwner = 0; } }
		/// <summary>
		/// This is a box of the object's scale at its position, where Unity bounds the rendered
		/// mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class MeshFilter : Component { public Mesh mesh; public Mesh sharedMesh; }

	public enum LightType { Spot = 0, Directional = 1, Point = 2 }
	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float time;
		float startedAt = -1f;
		bool paused;

		public bool isPlaying
		{
			get
			{
				if (startedAt < 0f || paused || clip == null || !isActiveAndEnabled || AudioListener.pause) return false;
				return loop || Time.time - startedAt < clip.length / Mathf.Max(pitch, 0.01f);
			}
		}
		public void Play() { startedAt = Time.time; paused = false; }
		/// <summary>
		/// The delay is ignored and playback starts at once.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { startedAt = -1f; }
		public void Pause() { paused = true; }
		/// <summary>
		/// This plays nothing, where Unity plays the clip once through this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		/// <summary>
		/// This plays nothing, where Unity makes a temporary source at the position to play the
		/// clip.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}
}
