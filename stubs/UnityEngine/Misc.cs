// Stand-in for the Unity engine: time, input, screen, camera, physics, application, logging,
// inspector attributes and the parts that only hold state (audio, particles, renderers, notifications).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, unscaledNow;

		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float unscaledTime { get { return (float)unscaledNow; } }
	}

	public enum KeyCode
	{
		Escape = 27,
		Keypad5 = 261
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Host.keysDown.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			// Only button 0 is ever reported here, while Unity also reports the right and middle
			// buttons.
			return button == 0 && Host.mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && Host.mouseDown;
		}

		// Pointing is given by Host.Pointer, so the position itself carries nothing.
		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 in this stub, whereas Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		// The first enabled camera of an active object tagged MainCamera, else the first enabled one.
		public static Camera main
		{
			get
			{
				Camera any = null;
				foreach (GameObject go in Host.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c == null || !c.enabled || !go.activeInHierarchy)
						continue;
					if (go.tag == "MainCamera")
						return c;
					// Unity gives null when no enabled camera is tagged MainCamera, but this stub
					// falls back to the first enabled camera it finds.
					if (any == null)
						any = c;
				}
				return any;
			}
		}

		// Orthographic: the screen's height spans 2 x orthographicSize around the camera's position.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(p), new Vector3(0f, 0f, 1f));
		}
	}

	public static class Physics
	{
		// Hits the collider the host's pointer is on, wherever the ray goes.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			Collider c = Host.Pointer;
			hitInfo = new RaycastHit();
			if (c == null || !c.enabled || !c.gameObject.activeInHierarchy)
				return false;
			hitInfo.collider = c;
			return true;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Writes nothing in this stub, so the warnings and errors routed here are dropped too,
		/// while Unity prints them to the console.
		/// </summary>
		public static void Log(object message)
		{
		}

		public static void LogWarning(object message)
		{
			Log("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Log("Error: " + message);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown
	}

	public static class Application
	{
		// Set by the host (--lang).
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		// Loads at the end of the current frame.
		public static void LoadLevel(string name)
		{
			Host.queuedScene = name;
		}

		public static void LoadLevelAsync(string name)
		{
			Host.queuedScene = name;
		}

		public static void OpenURL(string url)
		{
			Host.Record("url " + url);
		}

		public static void Quit()
		{
			Host.Record("quit");
			Host.QuitRequested = true;
		}
	}

	public class Texture : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// Reads AppContext.BaseDirectory/Resources/<path>.* (any extension); text assets only.
		public static T Load<T>(string path) where T : Object
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (typeof(T) != typeof(TextAsset) || !Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
				return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			return null;
		}
	}

	public class Material : Object
	{
		public int renderQueue = 2000;

		public Material()
		{
		}

		/// <summary>
		/// Copies only the name and renderQueue, while Unity's copy constructor also takes every
		/// shader property.
		/// </summary>
		public Material(Material source)
		{
			if (source != null)
			{
				name = source.name;
				renderQueue = source.renderQueue;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		public Material material
		{
			// Returns the shared material itself, while Unity's getter gives this renderer its own
			// copy on first use.
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public enum ForceMode
	{
		Impulse = 1
	}

	// No simulation: forces are ignored.
	public sealed class Rigidbody : Component
	{
		public bool isKinematic;

		public void AddForce(Vector3 force, ForceMode mode)
		{
		}
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public float duration = 5f;

		/// <summary>
		/// Play and Stop do nothing here, while Unity starts and stops the emission.
		/// </summary>
		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public sealed class AudioClip : Object
	{
		// Seconds a non-looping play counts as playing (unscaled time); 0 ends it with the frame.
		public float length;
	}

	// Plays are recorded: "sound play NAME" (with " (loop)"), "sound stop NAME".
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool playing;
		double end;

		public bool isPlaying
		{
			get { return playing && (loop || Time.unscaledNow <= end); }
		}

		static string Name(AudioClip c)
		{
			return c == null ? "(none)" : c.name;
		}

		public void Play()
		{
			playing = true;
			end = Time.unscaledNow + (clip == null ? 0 : clip.length);
			Host.Record("sound play " + Name(clip) + (loop ? " (loop)" : ""));
		}

		public void Stop()
		{
			if (isPlaying)
				Host.Record("sound stop " + Name(clip));
			playing = false;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;

		public bool isLoaded
		{
			get { return name != null && name == Host.SceneName; }
		}
	}

	public static class SceneManager
	{
		public static Scene GetSceneByName(string name)
		{
			return new Scene { name = name };
		}
	}
}

namespace UnityEngine.iOS
{
	public sealed class LocalNotification
	{
		public DateTime fireDate;
		public string alertBody;
	}

	// Keeps the scheduled list; each scheduled one is recorded as "notification in N h: TEXT".
	public static class NotificationServices
	{
		internal static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

		public static LocalNotification[] scheduledLocalNotifications
		{
			get { return scheduled.ToArray(); }
		}

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			scheduled.Add(notification);
			double hours = Math.Round((notification.fireDate - DateTime.Now).TotalHours);
			Host.Record("notification in " + hours.ToString(CultureInfo.InvariantCulture) + " h: " + notification.alertBody);
		}

		public static void CancelAllLocalNotifications()
		{
			scheduled.Clear();
		}
	}
}
