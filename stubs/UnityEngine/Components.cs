// Stand-in for the Unity engine's animation, sound, rendering and UI components (UnityEngine,
// UnityEngine.UI). They keep what the scripts set so that the host can read it; nothing is drawn
// or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Keeps its parameters and the state last played.</summary>
	public sealed class Animator : Behaviour
	{
		[System.NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1;
		public string CurrentState { get; private set; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => CurrentState = stateName;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetTrigger(string name) => parameters[name] = true;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
		public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;
	}

	public sealed class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public sealed class Sprite : Object
	{
		public Bounds bounds { get; }
		public Sprite(float width, float height) { bounds = new Bounds(Vector3.zero, new Vector3(width, height)); }
	}

	public sealed class Material : Object
	{
		public Material(string name) { this.name = name; }
	}

	public sealed class SpriteRenderer : Component
	{
		bool enabledValue = true;
		public bool enabled { get => enabledValue; set => enabledValue = value; }
		public Sprite sprite;
		public Material material;
		public Color color = Color.white;
		public bool flipX;

		/// <summary>The sprite's size at the object's scale, around its position.</summary>
		public Bounds bounds => new Bounds(transform.position, sprite == null ? Vector3.zero
			: new Vector3(sprite.bounds.size.x * System.Math.Abs(transform.lossyScale.x), sprite.bounds.size.y * System.Math.Abs(transform.lossyScale.y)));
	}

	/// <summary>Camera.main is the active camera tagged MainCamera.</summary>
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
					if (go.GetComponent<Camera>() is Camera cam)
						return cam;
				return null;
			}
		}
	}

	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public sealed class Text : Graphic
	{
		public string text = "";
	}

	public sealed class Image : Graphic
	{
		public Sprite sprite;
	}
}
