// Stand-in for Unity's smaller engine types: attributes, Application, Screen, SystemInfo, PlayerPrefs,
// assets (TextAsset, Sprite, Material, AudioClip), and plain no-op stand-ins for what draws or plays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } public RequireComponent(Type a, Type b) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WebGLPlayer, WSAPlayerX86, WSAPlayerX64, WSAPlayerARM, TizenPlayer, PSP2, PS4, XboxOne }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English }
	public enum ScreenOrientation { Portrait, PortraitUpsideDown, Landscape, LandscapeRight, AutoRotation }
	public enum KeyCode { Escape }

	public static class Application
	{
		/// <summary>
		/// Fixed to Android with isEditor false, whereas Unity reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static string persistentDataPath => EngineHost.PersistentDataPath;
		public static NetworkReachability internetReachability => EngineHost.Reachability;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		/// <summary>
		/// OpenURL only records and logs the address, and Quit only sets a flag and logs; in Unity
		/// they open the address and end the player.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.OpenedURLs.Add(url); Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { EngineHost.QuitRequested = true; Debug.Log("Application.Quit"); }
		public static void LoadLevel(string name) => Engine.QueueScene(name);
		public static AsyncOperation LoadLevelAsync(string name) => Engine.QueueScene(name);
		/// <summary>
		/// Logs an error and loads nothing, while Unity adds the scene's objects to the loaded
		/// scene.
		/// </summary>
		public static void LoadLevelAdditive(string name) => Debug.LogError("Additive scene loading is not supported: " + name);
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { LoadLevelAdditive(name); return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1080 by 1920 unless set here, while Unity's Screen.width and Screen.height are
		/// read-only and give the real screen size.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Fixed strings, whereas Unity reports the running device.
		/// </summary>
		public static string operatingSystem => "Android OS 10 / API-29";
		public static string deviceModel => "StandIn Phone";
	}

	/// <summary>
	/// Unity knows every built-in layer name and puts "UI" at layer 5, while this stub knows only
	/// "UI" and puts it at layer 1.
	/// </summary>
	public struct LayerMask
	{
		// The scene has one named layer, "UI" (layer 1); other names give -1.
		public static int NameToLayer(string name) => name == "UI" ? 1 : -1;
	}

	// Kept as JSON in persistentDataPath/PlayerPrefs.json; every change is written through.
	public static class PlayerPrefs
	{
		sealed class Store { public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>(); public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>(); public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>(); }
		static Store store;
		static string loadedFrom;
		static string FilePath => Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.json");
		static Store S
		{
			get
			{
				if (store == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					store = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(loadedFrom)) : new Store();
				}
				return store;
			}
		}
		internal static void Unload() { store = null; }
		static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }

		/// <summary>
		/// Each Set writes the whole file at once, while Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); S.strings[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => S.floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static void Save()
		{
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(S));
		}
	}

	// ---- assets ----
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
		public TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }
		public string text => System.Text.Encoding.UTF8.GetString(data);
		public byte[] bytes => data;
		public override string ToString() => text;
	}

	public class ScriptableObject : Object
	{
	}

	public class Material : Object { }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>
		/// Pivot and pixelsPerUnit are ignored, and the sprite takes the texture's name.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, name = texture.name };
	}

	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	// Only made by EaseInOut: two keys, smoothstep between them, flat outside.
	public class AnimationCurve
	{
		public Keyframe[] keys { get; private set; }
		public int length => keys.Length;
		public float Evaluate(float t)
		{
			Keyframe a = keys[0], b = keys[1];
			float s = Mathf.Clamp01((t - a.time) / (b.time - a.time));
			return a.value + (b.value - a.value) * s * s * (3 - 2 * s);
		}
		public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => new AnimationCurve { keys = new[] { new Keyframe(t0, v0), new Keyframe(t1, v1) } };
	}
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// ---- what draws or plays: plain stand-ins ----
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }
		public Material material { get => sharedMaterial; set => sharedMaterial = value; }
		public string sortingLayerName { get; set; } = "Default";
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.objects)
					if (g.activeInHierarchy && g.tag == "MainCamera" && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}
		public float orthographicSize { get; set; } = 5f;
		// Orthographic projection onto Screen.width x Screen.height pixels (no rotation).
		float HalfWidth => orthographicSize * Screen.width / Screen.height;
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * HalfWidth) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * HalfWidth, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float endsAt;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		// Playing until the clip's length has passed (or until stopped, when looping).
		public bool isPlaying => playing && (loop || Time.time < endsAt);
		public void Play() { playing = true; endsAt = Time.time + (clip != null ? clip.length / Math.Max(0.01f, Math.Abs(pitch)) : 0f); }
		public void Stop() { playing = false; }
	}

	public class Animation : Behaviour
	{
		public string playing { get; private set; }
		/// <summary>
		/// Always returns true and plays nothing, while Unity returns false when the animation
		/// cannot be played.
		/// </summary>
		public bool Play(string animation) { playing = animation; return true; }
		public void Stop() { playing = null; }
		public void Stop(string animation) { if (playing == animation) playing = null; }
	}

	public class ParticleSystem : Component { }

	public class Mesh : Object { public Vector2[] uv { get; set; } = new Vector2[0]; }
	public class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); }

	/// <summary>
	/// Always reports success and clears nothing.
	/// </summary>
	public static class Caching { public static bool CleanCache() => true; }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.QueueScene(sceneName);
		public static void LoadScene(string sceneName) => Engine.QueueScene(sceneName);
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }
	public class BaseEventData { }
	public class EventTrigger : MonoBehaviour
	{
		[Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
		[Serializable] public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
		public List<Entry> triggers = new List<Entry>();
	}
}

// Only `using`ed by src; one type each so the namespace exists in the compiled stand-in.
namespace UnityEngine.Rendering { public enum ShadowCastingMode { Off, On } }
namespace UnityEngine.SocialPlatforms { public interface ILocalUser { } }
namespace UnityEngine.UI { public class Graphic : MonoBehaviour { } }
