//a plain stand-in for the Unity engine: only what the game's scripts call, and what the host needs to drive it
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
	public static Vector3 up => new Vector3(0, 1, 0);
	public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
	public Vector3 normalized => this * (1 / magnitude);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
	internal float[] Axes() => new[] { x, y, z };
	public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) => (this.x, this.y) = (x, y);
}

//plain: it holds euler angles, and turns a vector about x, then about y
public struct Quaternion
{
	public Vector3 eulerAngles;
	public static Vector3 operator *(Quaternion q, Vector3 v)
	{
		float a = q.eulerAngles.x * MathF.PI / 180, b = q.eulerAngles.y * MathF.PI / 180;
		float y = v.y * MathF.Cos(a) - v.z * MathF.Sin(a), z = v.y * MathF.Sin(a) + v.z * MathF.Cos(a);
		return new Vector3(v.x * MathF.Cos(b) + z * MathF.Sin(b), y, z * MathF.Cos(b) - v.x * MathF.Sin(b));
	}
}

public struct Color
{
	public float r, g, b;
	public Color(float r, float g, float b) => (this.r, this.g, this.b) = (r, g, b);
	public static Color cyan => new Color(0, 1, 1);
	public override string ToString() => $"RGB({r:F3}, {g:F3}, {b:F3})";
}

public struct Rect
{
	internal float x, y, width, height;
	public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
}

public struct Ray
{
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction.normalized);
}

public struct RaycastHit
{
	public Collider collider;
	public float distance;
}

public enum CursorLockMode { None, Locked }

public class Object
{
	public string name;
	public override string ToString() => name;

	public static Object Instantiate(Object original) => Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation);

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		GameObject from = (GameObject)original, copy = new GameObject(from.name + "(Clone)");
		copy.transform.localScale = from.transform.localScale;
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		copy.components.AddRange(from.components.Select(c => c.CopyTo(copy)));
		return copy;
	}

	public static void Destroy(Object obj, float t) => ((GameObject)obj).destroyAt = Time.time + t;
}

//a prefab is a gameobject kept out of the scene
public class GameObject : Object
{
	public Transform transform = new Transform();
	public List<Component> components = new List<Component>();
	internal float destroyAt = float.MaxValue;
	public GameObject(string name, bool inScene = true)
	{
		this.name = name;
		if(inScene) Engine.scene.Add(this);
	}
	public T AddComponent<T>() where T : Component, new()
	{
		T c = new T { gameObject = this, name = name };
		components.Add(c);
		return c;
	}
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

//plain: a child's position is its parent's plus its own, its euler angles too
public class Transform
{
	public Transform parent;
	public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);
	Vector3 Parents(bool angles) => parent == null ? default : angles ? parent.rotation.eulerAngles : parent.position;
	public Vector3 position { get => Parents(false) + localPosition; set => localPosition = value - Parents(false); }
	public Quaternion rotation { get => new Quaternion { eulerAngles = Parents(true) + localEulerAngles }; set => localEulerAngles = value.eulerAngles - Parents(true); }
	public Vector3 forward => rotation * new Vector3(0, 0, 1);
	public Vector3 up => rotation * Vector3.up;
	public void LookAt(Vector3 point)
	{
		Vector3 d = point - position;
		rotation = new Quaternion { eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), MathF.Atan2(d.x, d.z), 0) * (180 / MathF.PI) };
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
		c.name = g.name;
		return c;
	}
}

public class Behaviour : Component
{
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
	public static void print(object message) => Console.WriteLine(message);

	//runs to its first yield now, then once a frame after update
	public void StartCoroutine(string methodName)
	{
		IEnumerator e = (IEnumerator)Engine.Method(this, methodName).Invoke(this, null);
		if(e.MoveNext()) Engine.routines.Add((this, methodName, e, Time.frameCount));
	}
	public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.script == this && r.name == methodName);
}

public class Camera : Behaviour
{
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

//a plain box along the axes, centred on its object, size times its scale
public class Collider : Component
{
	public bool enabled = true, isTrigger;
	public Vector3 size = new Vector3(1, 1, 1);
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
	//the nearest enabled collider the ray enters; one that holds its origin is not hit
	public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
	{
		hit = new RaycastHit { distance = maxDistance };
		float[] o = ray.origin.Axes(), d = ray.direction.Axes();
		foreach(Collider c in Engine.Colliders())
		{
			//where the ray is inside all three slabs of the box; along an axis it doesn't move on, that is everywhere or nowhere
			float[] lo = c.Bound(-1), hi = c.Bound(1);
			float near = Enumerable.Range(0, 3).Max(k => MathF.Min((lo[k] - o[k]) / d[k], (hi[k] - o[k]) / d[k]));
			float far = Enumerable.Range(0, 3).Min(k => MathF.Max((lo[k] - o[k]) / d[k], (hi[k] - o[k]) / d[k]));
			if(near > 0 && near <= far && near <= hit.distance) hit = new RaycastHit { collider = c, distance = near };
		}
		return hit.collider != null;
	}

	//the enabled colliders whose centre is within radius of the point
	public static Collider[] OverlapSphere(Vector3 position, float radius) => Engine.Colliders().Where(c => (c.transform.position - position).magnitude <= radius).ToArray();
}

public static class Mathf
{
	//2d gradient noise in 0..1: a hashed unit gradient at each lattice point, blended smoothly
	static float Gradient(int i, int j, float x, float y)
	{
		uint h = (uint)i * 374761393u + (uint)j * 668265263u;
		float a = ((h ^ (h >> 13)) * 1274126177u >> 24) * MathF.PI / 128;
		return MathF.Cos(a) * x + MathF.Sin(a) * y;
	}
	static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
	static float Lerp(float a, float b, float t) => a + (b - a) * t;
	public static float PerlinNoise(float x, float y)
	{
		int i = (int)MathF.Floor(x), j = (int)MathF.Floor(y);
		float fx = x - i, fy = y - j, u = Fade(fx);
		float a = Lerp(Gradient(i, j, fx, fy), Gradient(i + 1, j, fx - 1, fy), u);
		float b = Lerp(Gradient(i, j + 1, fx, fy - 1), Gradient(i + 1, j + 1, fx - 1, fy - 1), u);
		return Math.Clamp(Lerp(a, b, Fade(fy)) * .7071f + .5f, 0, 1);
	}
}

public static class Random
{
	static System.Random random = new System.Random();
	public static int Range(int min, int max) => random.Next(min, max);
	public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	public static Quaternion rotation => new Quaternion { eulerAngles = new Vector3(Range(0, 360f), Range(0, 360f), Range(0, 360f)) };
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
	public const float deltaTime = 1 / 60f;
	public static float time;
	public static int frameCount;
}

//set by the host: the left mouse button (fire1), where it is, and the key pressed this frame
public static class Input
{
	public static bool mouseHeld, mouseDown;
	public static string keyDown;
	public static Vector3 mousePosition;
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
	public static List<GameObject> scene = new List<GameObject>();
	public static Action<int> build;
	internal static List<(MonoBehaviour script, string name, IEnumerator routine, int frame)> routines = new();
	static HashSet<MonoBehaviour> started = new();
	static HashSet<(Collider, Collider)> touching = new();

	//empties the scene and has the host build level n
	public static void Load(int n)
	{
		scene.Clear(); routines.Clear(); started.Clear(); touching.Clear();
		Application.loadedLevel = n;
		Application.levelToLoad = -1;
		build(n);
	}

	internal static MethodInfo Method(object o, string name) => o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

	internal static List<T> All<T>() => scene.SelectMany(o => o.components.OfType<T>()).ToList();

	internal static List<Collider> Colliders() => All<Collider>().FindAll(c => c.enabled);

	//a message to each enabled script; one that takes a parameter gets arg
	static void Send(IEnumerable<Component> components, string message, object arg = null)
	{
		foreach(MonoBehaviour s in components.OfType<MonoBehaviour>().Where(s => s.enabled).ToList())
		{
			MethodInfo m = Method(s, message);
			m?.Invoke(s, m.GetParameters().Length > 0 ? new[] { arg } : null);
		}
	}

	//enter, stay and exit for each pair of boxes that meet, on different objects, one with a rigidbody
	static void Contacts()
	{
		List<Collider> all = Colliders();
		HashSet<(Collider, Collider)> now = all.SelectMany((a, i) => all.Skip(i + 1).Where(b => a.Meets(b)).Select(b => (a, b))).ToHashSet();
		foreach((Collider a, Collider b) in now.Union(touching).ToList())
		{
			string message = (a.isTrigger || b.isTrigger ? "OnTrigger" : "OnCollision") + (!now.Contains((a, b)) ? "Exit" : touching.Contains((a, b)) ? "Stay" : "Enter");
			Send(a.gameObject.components, message, b);
			Send(b.gameObject.components, message, a);
		}
		touching = now;
	}

	public static void Frame()
	{
		Time.frameCount++;
		Time.time = Time.frameCount * Time.deltaTime;
		List<MonoBehaviour> scripts = All<MonoBehaviour>();
		Send(scripts.Where(started.Add), "Start");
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
		Send(scripts, "OnGUI");
		scene.RemoveAll(o => Time.time + .0001f >= o.destroyAt);
		if(Application.levelToLoad >= 0) Load(Application.levelToLoad);
	}
}
