// Stand-in for Unity's rendering and audio parts that the scripts touch (Material, Shader, Renderer,
// SpriteRenderer, Camera, RenderTexture, Graphics, Font, Canvas, CanvasGroup, AudioSource): they hold
// their values and draw or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		public bool isSupported { get { return true; } }

		public static Shader Find(string name) { return new Shader { name = name }; }

		public static int PropertyToID(string name)
		{
			if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
			return id;
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		private readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
		private readonly Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source?.shader;
			if (source == null) return;
			color = source.color;
			foreach (KeyValuePair<int, float> pair in source.floats) floats[pair.Key] = pair.Value;
		}

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;

		public void SetFloat(string property, float value) { SetFloat(Shader.PropertyToID(property), value); }
		public void SetFloat(int id, float value) { floats[id] = value; }
		public float GetFloat(string property) { return GetFloat(Shader.PropertyToID(property)); }
		public float GetFloat(int id) { return floats.TryGetValue(id, out float value) ? value : 0F; }

		public void SetTextureOffset(string property, Vector2 offset) { textureOffsets[property] = offset; }
		public void SetTextureScale(string property, Vector2 scale) { textureScales[property] = scale; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material material) { }
		public static void Blit(Texture source, RenderTexture dest) { }
	}

	public class Renderer : Component
	{
		private Material shared;
		private bool instanced;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		public Material material
		{
			get
			{
				if (!instanced) shared = new Material(shared);
				instanced = true;
				return shared;
			}
			set { shared = value; instanced = true; }
		}
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public struct AnimatorStateInfo
	{
		public float length;
	}

	/// <summary>
	/// Plays nothing: it keeps the last trigger it was given; its states have no length.
	/// </summary>
	public class Animator : Behaviour
	{
		public string Trigger { get; private set; }

		public void SetTrigger(string name) { Trigger = name; }
		public void StopPlayback() { Trigger = null; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
	}

	/// <summary>
	/// A 3D text in the scene; it holds its text.
	/// </summary>
	public class TextMesh : Component
	{
		public string text { get; set; } = string.Empty;
	}

	/// <summary>
	/// Editor drawing: draws nothing.
	/// </summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.tag == "MainCamera") return c;
				return null;
			}
		}

		public float orthographicSize { get; set; } = 5F;
		public bool orthographic { get; set; } = true;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public RenderTexture targetTexture { get; set; }
		public int cullingMask { get; set; } = -1;

		/// <summary>
		/// An orthographic camera: the screen's height spans twice orthographicSize.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float unitsPerPixel = orthographicSize * 2F / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (screen.x - Screen.width / 2F) * unitsPerPixel, p.y + (screen.y - Screen.height / 2F) * unitsPerPixel, screen.z);
		}
	}

	public struct CharacterInfo
	{
		public int advance;
	}

	/// <summary>
	/// A font whose every glyph advances half its size.
	/// </summary>
	public class Font : Object
	{
		public bool dynamic { get; set; } = true;
		public int fontSize { get; set; } = 32;

		public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, fontSize); }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
		{
			info = new CharacterInfo { advance = Mathf.RoundToInt((size > 0 ? size : fontSize) * 0.5F) };
			return true;
		}
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
	}

	public class CanvasRenderer : Component
	{
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1F;
		public bool interactable { get; set; } = true;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>
	/// Plays nothing; it keeps the clip, a playing flag that lasts for the clip's length unless it
	/// loops, and the list of what it was asked to play.
	/// </summary>
	public class AudioSource : Behaviour
	{
		private float startTime;
		private bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1F;
		public bool loop { get; set; }
		public List<string> Played { get; } = new List<string>();

		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startTime < clip.length); } }

		public void Play()
		{
			playing = true;
			startTime = Time.time;
			if (clip != null) Played.Add(clip.name);
		}

		public void Stop() { playing = false; }

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot != null) Played.Add(oneShot.name);
		}
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { PlayOneShot(oneShot); }
	}
}

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	/// <summary>
	/// A 2D collider: a box of its size around its object's position, scaled with the object.
	/// </summary>
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		public Vector2 size { get; set; } = Vector2.one;

		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position + (Vector3)offset, new Vector3(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y), 0F));
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// The first enabled collider of an active object that holds the point, or null.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
				if (collider.enabled && collider.OverlapPoint(point)) return collider;
			return null;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}
}

namespace UnityEngine
{
	/// <summary>
	/// Draws nothing: it keeps a playing flag and the list of its particles, which move by their
	/// velocity and die when their lifetime runs out.
	/// </summary>
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public float size;
			public float lifetime;
			public float startLifetime;
		}

		private List<Particle> particles = new List<Particle>();
		private float updated;

		public bool isPlaying { get; private set; }
		public int maxParticles { get; set; } = 1000;
		public float startLifetime { get; set; } = 5F;
		public Color startColor { get; set; } = Color.white;
		public int particleCount { get { Advance(); return particles.Count; } }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { particles.Clear(); }

		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color color)
		{
			Advance();
			if (particles.Count < maxParticles)
				particles.Add(new Particle { position = position, velocity = velocity, size = size, lifetime = lifetime, startLifetime = lifetime });
		}

		public int GetParticles(Particle[] buffer)
		{
			Advance();
			int count = Math.Min(buffer.Length, particles.Count);
			particles.CopyTo(0, buffer, 0, count);
			return count;
		}

		public void SetParticles(Particle[] buffer, int size)
		{
			particles = new List<Particle>(buffer);
			particles.RemoveRange(size, buffer.Length - size);
			updated = Time.time;
		}

		private void Advance()
		{
			float dt = Time.time - updated;
			updated = Time.time;
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				Particle p = particles[i];
				p.lifetime -= dt;
				p.position += p.velocity * dt;
				if (p.lifetime <= 0F) particles.RemoveAt(i);
				else particles[i] = p;
			}
		}
	}
}
