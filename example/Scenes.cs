// Stand-in for the Unity editor's scenes: what the inspector held for each scene, built in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Registers one builder per scene with the engine stand-in. A builder only creates objects with
/// the game's components and sets what the inspector set; the scripts do the rest.
/// </summary>
public static partial class Scenes
{
	// NGUI's root scale: with the camera's orthographic size, one local unit is one screen pixel.
	static readonly float RootScale = 10f / Screen.height;

	// Assets (preferences, clips, textures) live once per run, as project assets do in Unity.
	static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

	public static void Register()
	{
		Host.RegisterScene("Menu", Menu);
		Host.RegisterScene("Loading", Loading);
		Host.RegisterScene("InGame", InGame);
	}

	/// <summary>
	/// Forgets the assets, for a fresh start after Host.Reset.
	/// </summary>
	public static void Reset()
	{
		assets.Clear();
	}

	static void Loading()
	{
		Obj("Loading", null, typeof(Loading));
		Label("LBL_loading", Root("UI Root (Loading)"), "...");
	}

	// ---------- objects ----------

	static GameObject Obj(string name, GameObject parent, params Type[] comps)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		foreach (Type t in comps)
			Inspect(go.AddComponent(t));
		return go;
	}

	static GameObject Obj(string name, GameObject parent, float x, float y, params Type[] comps)
	{
		GameObject go = Obj(name, parent, comps);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		Inspect(c);
		return c;
	}

	static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	// The root scaled as NGUI's UIRoot, with its camera.
	static GameObject Root(string name)
	{
		GameObject root = Obj(name, null);
		root.transform.localScale = Vector3.one * RootScale;
		return root;
	}

	static GameObject Cam(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent, typeof(Camera));
		go.tag = "MainCamera";
		return go;
	}

	/// <summary>
	/// Every sound field gets a clip named after it and every text field the key of the same
	/// name (the strings table uses the field names as keys).
	/// </summary>
	static void Inspect(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			object v = f.GetValue(c);
			if (v is RefAudioClip r && r.clip == null)
				r.clip = Clip(f.Name);
			else if (v is TranslatedString s && string.IsNullOrEmpty(s.key))
				s.key = f.Name;
		}
	}

	static T Asset<T>(string key, Func<T> make) where T : UnityEngine.Object
	{
		UnityEngine.Object a;
		if (!assets.TryGetValue(key, out a) || a == null)
			assets[key] = a = make();
		return (T)a;
	}

	// Missing art and sound: blank placeholders with a name.
	static AudioClip Clip(string name)
	{
		return Asset("clip " + name, () => new AudioClip { name = name });
	}

	static Texture Tex(string name)
	{
		return Asset("texture " + name, () => new Texture { name = name });
	}

	static T Pref<T>(string key, Action<T> set) where T : ScriptableObject
	{
		return Asset("pref " + key, () =>
		{
			T p = ScriptableObject.CreateInstance<T>();
			p.name = key;
			typeof(T).GetField("key").SetValue(p, key);
			set(p);
			return p;
		});
	}

	// ---------- widgets ----------

	static UISprite Sprite(string name, GameObject parent, string sprite)
	{
		UISprite s = Add<UISprite>(Obj(name, parent));
		s.spriteName = sprite;
		return s;
	}

	static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel l = Add<UILabel>(Obj(name, parent));
		l.text = text;
		return l;
	}

	// A panel fading in with NGUI's alpha.
	static GameObject Panel(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent, typeof(UIPanel));
		Alpha(go, 0, 1, 0.3f);
		return go;
	}

	/// <summary>
	/// A button: sprite, collider, Click with its action and, for a press, ButtonScale.
	/// </summary>
	static GameObject Button(string name, GameObject parent, Click.EnumButtonType type, bool press = true)
	{
		GameObject go = Obj(name, parent, typeof(UISprite), typeof(BoxCollider), typeof(Click));
		go.GetComponent<UISprite>().spriteName = "BTN_" + name;
		go.GetComponent<Click>().type = type;
		if (press)
			Press(go);
		return go;
	}

	static ButtonScale Press(GameObject go)
	{
		ButtonScale b = Add<ButtonScale>(go);
		b.initScale = Vector3.one;
		b.targetScale = Vector3.one * 1.15f;
		return b;
	}

	// ---------- tweens (disabled: the scripts play them) ----------

	static T Tw<T>(GameObject go, float duration, float delay, bool play) where T : UITweener
	{
		T t = Add<T>(go);
		t.duration = duration;
		t.delay = delay;
		t.enabled = play;
		return t;
	}

	static TweenPosition Move(GameObject go, Vector3 from, Vector3 to, float duration, bool play = false)
	{
		TweenPosition t = Tw<TweenPosition>(go, duration, 0, play);
		t.from = from;
		t.to = to;
		go.transform.localPosition = from;
		return t;
	}

	static TweenScale Grow(GameObject go, Vector3 from, Vector3 to, float duration, bool play = false)
	{
		TweenScale t = Tw<TweenScale>(go, duration, 0, play);
		t.from = from;
		t.to = to;
		go.transform.localScale = from;
		return t;
	}

	static TweenScale Pop(GameObject go, float duration = 0.3f, bool play = false)
	{
		return Grow(go, Vector3.zero, Vector3.one, duration, play);
	}

	static TweenAlpha Alpha(GameObject go, float from, float to, float duration, bool play = false)
	{
		TweenAlpha t = Tw<TweenAlpha>(go, duration, 0, play);
		t.from = from;
		t.to = to;
		go.GetComponent<UIRect>().alpha = from;
		return t;
	}

	static TweenRotation Turn(GameObject go, Vector3 from, Vector3 to, float duration)
	{
		TweenRotation t = Tw<TweenRotation>(go, duration, 0, false);
		t.from = from;
		t.to = to;
		return t;
	}

	static void On(UITweener t, MonoBehaviour target, string method)
	{
		t.onFinished.Add(new EventDelegate(target, method));
	}

	static Vector3 V(float x, float y)
	{
		return new Vector3(x, y, 0);
	}
}
