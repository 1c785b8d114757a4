//the host's part: builds the two levels, feeds typed commands to them as input, runs frames and prints
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Start();
		string line;
		while((line = Console.ReadLine()) != null && Run(line))
		{
		}
	}

	//the title, level 0, first
	public static void Start()
	{
		Application.hasQuit = false;
		Engine.build = Build;
		Engine.Load(0);
	}

	static GameObject Make(string name, float x, float y, float z, bool inScene = true)
	{
		GameObject o = new GameObject(name, inScene);
		o.transform.position = new Vector3(x, y, z);
		return o;
	}

	static void Build(int level)
	{
		if(level == 0)
		{
			Make("Main Camera", 0, 0, 0).AddComponent<Camera>().gameObject.AddComponent<TitleScreenButtonScript>();
			return;
		}
		GameObject player = Make("Player", 0, 1, -8);
		player.AddComponent<Camera>();
		player.AddComponent<BoxCollider>();
		player.AddComponent<Rigidbody>();
		player.AddComponent<PlayerScript>();
		player.AddComponent<LockCursorScript>();
		player.AddComponent<LockCursorEscScript>();
		GameObject gun = Make("Gun", 0, 0, 0);
		gun.transform.parent = player.transform;
		gun.transform.localEulerAngles = new Vector3(90, 0, 0);
		ShootScript shoot = gun.AddComponent<ShootScript>();
		shoot.zangyShot = Make("Laser", 0, 0, 0, false);
		shoot.zangAudio = gun.AddComponent<AudioSource>();
		shoot.shotDelay = .1f;

		GameObject floor = Make("Floor", 0, 0, 0);
		floor.AddComponent<MeshCollider>().size = new Vector3(10, 0, 10);
		GameObject corn = Make("CandyCorn", 0, 0, 0, false);
		corn.AddComponent<MeshCollider>();
		corn.AddComponent<AudioSource>();
		corn.AddComponent<CandyCornScript>().chanceNotToCollide = .9f;
		CandyCornArrayScript field = Make("Field", 0, 0, 0).AddComponent<CandyCornArrayScript>();
		field.candyCorn = corn;
		field.myFloor = floor;
		field.arraySizeX = field.arraySizeY = 4;
		field.distanceApart = 2;
		field.minimumSize = .5f;
		field.maximumSize = 1.5f;
		field.noiseTimeSpeed = .01f;
		field.noiseOffsetSpeed = .1f;

		GameObject sweet = Make("Sweet", 0, 0, 0, false);
		sweet.AddComponent<Rigidbody>();
		sweet.AddComponent<MeshCollider>();
		FountainScript fountain = Make("Fountain", 10, 1, 0).AddComponent<FountainScript>();
		fountain.candyCorn = sweet;
		fountain.spawnSpeed = 10;
		fountain.forceMultiplier = 300;
		fountain.timeToLive = 2;

		GameObject door = Make("Door", 0, 1, 10);
		BoxCollider trigger = door.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		trigger.size = new Vector3(4, 3, 4);
		DoorScript knock = door.AddComponent<DoorScript>();
		knock.myAnimator = door.AddComponent<Animator>();
		knock.myCollider = Make("DoorPanel", 0, 1, 12.5f).AddComponent<BoxCollider>();

		GameObject wall = Make("Wall", 0, 1, 20);
		wall.transform.localScale = new Vector3(40, 4, 1);
		wall.AddComponent<BoxCollider>();
		Make("Worm God", -10, 3, 0).AddComponent<BillboardScript>();
		GameObject light = Make("Light", 0, 5, 0);
		light.AddComponent<Light>();
		light.AddComponent<LightScript>().noiseTimeSpeed = .01f;
		SkyboxScript sky = Make("Sky", 0, 0, 0).AddComponent<SkyboxScript>();
		sky.skybox = sky.gameObject;
		sky.rotationSpeed = 2;
		Make("Ground", 0, 0, 0).AddComponent<TextureScript>().materials = new[] { new Material("Grass"), new Material("Dirt") };
	}

	//n frames, the left button pressed in the first and held through all when press is set
	static void Frames(int n, bool press)
	{
		for(int i = 0; i < n && !Application.hasQuit; ++i)
		{
			Input.mouseDown = press && i == 0;
			Input.mouseHeld = press;
			Engine.Frame();
			Input.keyDown = null;
		}
		Input.mouseDown = Input.mouseHeld = false;
	}

	static string Text(object value) => value is Array items ? "[" + string.Join(", ", items.Cast<object>().Select(Text)) + "]" : "" + value;

	//each object whose name starts with name, with its components' fields as the inspector shows them in debug mode
	static void Show(string name)
	{
		foreach(GameObject o in Engine.scene.Where(o => o.name.StartsWith(name)))
		{
			Console.WriteLine(o.name + " at " + o.transform.position + " rotation " + o.transform.rotation.eulerAngles + " scale " + o.transform.localScale);
			foreach(Component c in o.components)
			{
				FieldInfo[] fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				Console.WriteLine("  " + c.GetType().Name + string.Concat(fields.Where(f => f.DeclaringType.IsSubclassOf(typeof(Component))).Select(f => " " + f.Name + "=" + Text(f.GetValue(c)))));
			}
		}
	}

	//one typed command; false once the game has quit
	public static bool Run(string line)
	{
		string[] words = line.Split(' ');
		float Number(int i) => float.Parse(words[i]);
		switch(words[0])
		{
			case "show":
				Show(line.Substring(5));
				return true;
			case "click":
				Input.mousePosition = new Vector3(Number(1), Number(2), 0);
				Frames(1, true);
				break;
			case "hold":
				Frames((int)Number(1), true);
				break;
			case "key":
				Input.keyDown = words[1];
				Frames(1, false);
				break;
			case "at":
				Camera.main.transform.position = new Vector3(Number(1), Number(2), Number(3));
				Camera.main.transform.localEulerAngles = new Vector3(0, Number(4), 0);
				Frames(1, false);
				break;
			case "wait":
				Frames((int)Number(1), false);
				break;
		}
		Console.WriteLine($"frame {Time.frameCount}, level {Application.loadedLevel}, cursor {Cursor.lockState}, visible {Cursor.visible}, {Engine.scene.Count} objects");
		if(Application.hasQuit) Console.WriteLine("quit");
		return !Application.hasQuit;
	}
}
