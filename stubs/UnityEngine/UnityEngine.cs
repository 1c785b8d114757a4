//a plain stand-in for the Unity engine: what the game's scripts call, and what the host drives it with
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public record struct Vector3(float x, float y, float z)
{
	public static Vector3 up => new(0, 1, 0);
	public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
	public Vector3 normalized => this * (1 / magnitude);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
	internal float[] Axes() => new[] { x, y, z };
	public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public record struct Vector2(float x, float y);

//plain: euler angles; it turns a vector about x, then y
public record struct Quaternion(Vector3 eulerAngles)
{
	/// <summary>
	/// Only x and y turn the vector, x first, so z is ignored, unlike Unity, which also turns about
	/// z, applying z, then x, then y.
	/// </summary>
	public static Vector3 operator *(Quaternion q, Vector3 v)
	{
		float a = q.eulerAngles.x * MathF.PI / 180, b = q.eulerAngles.y * MathF.PI / 180;
		float y = v.y * MathF.Cos(a) - v.z * MathF.Sin(a), z = v.y * MathF.Sin(a) + v.z * MathF.Cos(a);
		return new(v.x * MathF.Cos(b) + z * MathF.Sin(b), y, z * MathF.Cos(b) - v.x * MathF.Sin(b));
	}
}

public record struct Color(float r, float g, float b)
{
	public static Color cyan => new(0, 1, 1);
	public override string ToString() => $"RGB({r:F3}, {g:F3}, {b:F3})";
}

public record struct Rect(float x, float y, float width, float height);

public record struct Ray(Vector3 origin, Vector3 direction);

public record struct RaycastHit(Collider collider, float distance);

public enum CursorLockMode { None, Locked }

public class Object
{
	public string name;
	public override string ToString() => name;

	//a copy of a gameobject and its components, into the scene
	public static Object Instantiate(Object original, Vector3? position = null, Quaternion? rotation = null)
	{
		// Only the object's own components are copied, each shallowly, and no children, unlike
		// Unity, which clones the whole hierarchy.
		GameObject from = (GameObject)original, copy = new GameObject(from.name + "(Clone)");
		copy.transform.localScale = from.transform.localScale;
		copy.transform.position = position ?? from.transform.position;
		copy.transform.rotation = rotation ?? from.transform.rotation;
		copy.components.AddRange(from.components.Select(c => c.CopyTo(copy)));
		return copy;
	}

	public static void Destroy(Object obj, float t) => ((GameObject)obj).destroyAt = Time.time + t;
}

//a prefab is a gameobject kept out of the scene
public class GameObject : Object
{
	public Transform transform = new();
	public List<Component> components = new();
	internal float destroyAt = float.MaxValue;
	public GameObject(string name, bool inScene = true)
	{
		this.name = name;
		if(inScene) Engine.scene.Add(this);
	}
	public T AddComponent<T>() where T : Component, new()
	{
		T c = new T { gameObject = this };
		components.Add(c);
		return c;
	}
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

//plain: a child's position and euler angles are its parent's plus its own
public class Transform
{
	public Transform parent;
	public Vector3 localPosition, localEulerAngles, localScale = new(1, 1, 1);
	Vector3 Parents(bool angles) => parent == null ? default : angles ? parent.rotation.eulerAngles : parent.position;
	public Vector3 position { get => Parents(false) + localPosition; set => localPosition = value - Parents(false); }
	public Quaternion rotation { get => new(Parents(true) + localEulerAngles); set => localEulerAngles = value.eulerAngles - Parents(true); }
	public Vector3 forward => rotation * new Vector3(0, 0, 1);
	public Vector3 up => rotation * Vector3.up;
	public void LookAt(Vector3 point)
	{
		Vector3 d = point - position;
		rotation = new(new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), MathF.Atan2(d.x, d.z), 0) * (180 / MathF.PI));
	}
	public void Rotate(Vector3 euler) => localEulerAngles += euler;
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	internal Component CopyTo(GameObject g)
	{
		Component c = (Component)MemberwiseClone();
		c.gameObject = g;
		return c;
	}
	public override string ToString() => gameObject.name;
}

public class Behaviour : Component
{
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
	public static void print(object message) => Console.WriteLine(message);

	//to its first yield now, then once a frame after update
	public void StartCoroutine(string methodName)
	{
		IEnumerator e = (IEnumerator)Engine.Method(this, methodName).Invoke(this, null);
		if(e.MoveNext()) Engine.routines.Add((this, methodName, e, Time.frameCount));
	}
	public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.script == this && r.name == methodName);
}

public class Camera : Behaviour
{
	/// <summary>
	/// The first Camera in the scene counts, with no MainCamera tag needed, unlike Unity, which
	/// looks for an enabled camera so tagged.
	/// </summary>
	public static Camera main => Engine.All<Camera>().FirstOrDefault();
}

public class Light : Behaviour
{
	public Color color;
}

public class Animator : Behaviour
{
}

public class AudioSource : Behaviour
{
	public float pitch = 1, volume = 1;
	public bool isPlaying;
	public void Play() => isPlaying = true;
	public void Stop() => isPlaying = false;
}

public class Material : Object
{
	public Vector2 offset;
	public Material(string name) => this.name = name;
	public void SetTextureOffset(string propertyName, Vector2 value) => offset = value;
	public override string ToString() => $"{name} offset ({offset.x}, {offset.y})";
}

//a box along the axes, centred on its object, size times its scale
public class Collider : Component
{
	public bool enabled = true, isTrigger;
	public Vector3 size = new(1, 1, 1);
	internal float[] Bound(float side)
	{
		Vector3 s = transform.localScale;
		return (transform.position + new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) * (side / 2)).Axes();
	}
	internal bool Meets(Collider other) => gameObject != other.gameObject && (GetComponent<Rigidbody>() ?? other.GetComponent<Rigidbody>()) != null && Enumerable.Range(0, 3).All(k => Bound(-1)[k] < other.Bound(1)[k] && other.Bound(-1)[k] < Bound(1)[k]);
}

public class BoxCollider : Collider
{
}

public class MeshCollider : Collider
{
}

/// <summary>
/// No gravity is ever applied here, unlike Unity, where a Rigidbody falls by default.
/// </summary>
public class Rigidbody : Component
{
	public Vector3 velocity;
	public void AddForce(Vector3 force) => velocity += force * .02f;
	public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
	{
		Vector3 d = transform.position - position;
		if(d.magnitude <= radius) velocity += (d + Vector3.up * upwardsModifier).normalized * force * (1 - d.magnitude / radius) * .02f;
	}
}

public static class Physics
{
	//the nearest collider the ray enters; one holding its origin is not hit
	public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
	{
		hit = new(null, maxDistance);
		float[] o = ray.origin.Axes(), d = ray.direction.normalized.Axes();
		foreach(Collider c in Engine.Colliders())
		{
			//where the ray is inside all three slabs of the box
			float[] lo = c.Bound(-1), hi = c.Bound(1);
			float near = Enumerable.Range(0, 3).Max(k => MathF.Min((lo[k] - o[k]) / d[k], (hi[k] - o[k]) / d[k]));
			float far = Enumerable.Range(0, 3).Min(k => MathF.Max((lo[k] - o[k]) / d[k], (hi[k] - o[k]) / d[k]));
			if(near > 0 && near <= far && near <= hit.distance) hit = new(c, near);
		}
		return hit.collider != null;
	}

	public static Collider[] OverlapSphere(Vector3 position, float radius) => Engine.Colliders().Where(c => (c.transform.position - position).magnitude <= radius).ToArray();
}

public static class Mathf
{
	//2d gradient noise in 0..1: a hashed gradient at each corner, blended smoothly
	public static float PerlinNoise(float x, float y)
	{
		float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
		float Corner(float ci, float cj)
		{
			float a = MathF.Sin(ci * 127.1f + cj * 311.7f) * 43758.5f;
			return MathF.Cos(a) * (x - ci) + MathF.Sin(a) * (y - cj);
		}
		float i = MathF.Floor(x), j = MathF.Floor(y), u = Fade(x - i);
		float bottom = Corner(i, j) + (Corner(i + 1, j) - Corner(i, j)) * u, top = Corner(i, j + 1) + (Corner(i + 1, j + 1) - Corner(i, j + 1)) * u;
		// The result is clamped to 0..1, where Unity's may stray slightly outside it.
		return Math.Clamp((bottom + (top - bottom) * Fade(y - j)) * .7071f + .5f, 0, 1);
	}
}

public static class Random
{
	static System.Random random = new();
	public static int Range(int min, int max) => random.Next(min, max);
	public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	public static Quaternion rotation => new(new(Range(0, 360f), Range(0, 360f), Range(0, 360f)));
	public static Vector3 insideUnitSphere => rotation * new Vector3(0, 0, Range(0, 1f));
}

public static class Debug
{
	//no renderer
	public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
	{
	}
}

public static class Time
{
	/// <summary>
	/// Every frame lasts exactly 1/60 s here, unlike Unity's measured deltaTime.
	/// </summary>
	public const float deltaTime = 1 / 60f;
	public static int frameCount;
	public static float time => frameCount * deltaTime;
}

//set by the host: the left button (fire1), and the key pressed this frame
public static class Input
{
	public static bool mouseHeld, mouseDown;
	public static string keyDown;
	public static Vector3 mousePosition;
	/// <summary>
	/// The button index and names are ignored, so all three read the left button, unlike Unity,
	/// which looks each one up.
	/// </summary>
	public static bool GetMouseButton(int button) => mouseHeld;
	public static bool GetKeyDown(string name) => name == keyDown;
	public static bool GetButton(string name) => mouseHeld;
	public static bool GetButtonDown(string name) => mouseDown;
}

public static class Cursor
{
	public static CursorLockMode lockState;
	public static bool visible = true;
}

public static class Screen
{
	public const int width = 640, height = 480;
}

public static class GUI
{
	//gui's y counts from the top
	public static bool Button(Rect r, string text)
	{
		float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
		return Input.mouseDown && x >= r.x && x < r.x + r.width && y >= r.y && y < r.y + r.height;
	}
}

public static class Application
{
	public static int loadedLevel, levelToLoad = -1;
	public static bool hasQuit;
	public static void LoadLevel(int index) => levelToLoad = index;
	public static void Quit() => hasQuit = true;
}

//the frame loop, in unity's order
public static class Engine
{
	public static List<GameObject> scene = new();
	public static Action<int> build;
	internal static List<(MonoBehaviour script, string name, IEnumerator routine, int frame)> routines = new();
	static HashSet<MonoBehaviour> started = new();
	static HashSet<(Collider, Collider)> touching = new();

	//an empty scene, then the host builds level n
	public static void Load(int n)
	{
		scene.Clear(); routines.Clear(); started.Clear(); touching.Clear();
		(Application.loadedLevel, Application.levelToLoad) = (n, -1);
		build(n);
	}

	internal static MethodInfo Method(object o, string name) => o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

	internal static List<T> All<T>() => scene.SelectMany(o => o.components.OfType<T>()).ToList();

	internal static List<Collider> Colliders() => All<Collider>().FindAll(c => c.enabled);

	//a message to each enabled script, with arg if it takes one
	static void Send(IEnumerable<Component> components, string message, object arg = null)
	{
		foreach(MonoBehaviour s in components.OfType<MonoBehaviour>().Where(s => s.enabled).ToList())
		{
			MethodInfo m = Method(s, message);
			m?.Invoke(s, m.GetParameters().Length > 0 ? new[] { arg } : null);
		}
	}

	//enter, stay and exit for boxes of two objects that meet, one with a rigidbody
	static void Contacts()
	{
		List<Collider> all = Colliders();
		HashSet<(Collider, Collider)> now = all.SelectMany((a, i) => all.Skip(i + 1).Where(b => a.Meets(b)).Select(b => (a, b))).ToHashSet();
		foreach((Collider a, Collider b) in now.Union(touching).ToList())
		{
			string message = (a.isTrigger || b.isTrigger ? "OnTrigger" : "OnCollision") + (!now.Contains((a, b)) ? "Exit" : touching.Contains((a, b)) ? "Stay" : "Enter");
			Send(a.gameObject.components, message, b);
			// The other object's Collider is passed, where Unity gives OnCollision messages a
			// Collision.
			Send(b.gameObject.components, message, a);
		}
		touching = now;
	}

	public static void Frame()
	{
		Time.frameCount++;
		List<MonoBehaviour> scripts = All<MonoBehaviour>();
		Send(scripts.Where(started.Add), "Start");
		// FixedUpdate runs once a frame here, where Unity runs it per fixed step, zero or more
		// times a frame.
		Send(scripts, "FixedUpdate");
		foreach(Rigidbody body in All<Rigidbody>())
		{
			body.transform.position += body.velocity * .02f;
		}
		Contacts();
		Send(scripts, "Update");
		foreach(var r in routines.FindAll(r => r.frame < Time.frameCount))
		{
			if(!r.routine.MoveNext()) routines.Remove(r);
		}
		// OnGUI runs once a frame, unlike Unity, which calls it for each GUI event.
		Send(scripts, "OnGUI");
		scene.RemoveAll(o => Time.time + .0001f >= o.destroyAt);
		if(Application.levelToLoad >= 0) Load(Application.levelToLoad);
	}
}
