//the host: builds the two levels, feeds them typed commands, runs frames and prints
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// The loop ends at the end of input or once Run reports that the game has quit.
		Start();
		string line;
		while((line = Console.ReadLine()) != null && Run(line))
		{
		}
	}

	//the title first
	public static void Start()
	{
		(Application.hasQuit, Engine.build) = (false, Build);
		// Load clears the scene and then calls Engine.build, so build has to be set first, as in
		// the line above; level 0 is the title.
		Engine.Load(0);
	}

	static GameObject Make(string name, float x = 0, float y = 0, float z = 0)
	{
		GameObject o = new GameObject(name);
		o.transform.position = new(x, y, z);
		return o;
	}

	static void Build(int level)
	{
		if(level == 0)
		{
			Make("Main Camera").AddComponent<TitleScreenButtonScript>().gameObject.AddComponent<Camera>();
			return;
		}
		// CandyCorn and Sweet are made outside the scene, so they run no frames themselves and
		// only serve as templates for the field and fountain below.
		GameObject player = Make("Player", 0, 1, -8), gun = Make("Gun"), floor = Make("Floor"), corn = new GameObject("CandyCorn", false), sweet = new GameObject("Sweet", false);
		// The player carries the only Camera of this level, so Camera.main, which Run moves with
		// at, is the player.
		player.AddComponent<Camera>();
		player.AddComponent<BoxCollider>();
		player.AddComponent<Rigidbody>();
		player.AddComponent<PlayerScript>();
		player.AddComponent<LockCursorScript>();
		player.AddComponent<LockCursorEscScript>();
		(gun.transform.parent, gun.transform.localEulerAngles) = (player.transform, new Vector3(90, 0, 0));
		// The gun, parented just above, follows the player; tilted 90 about x, its up axis (0, 1,
		// 0) becomes (0, 0, 1), the player's forward at yaw 0.
		ShootScript shoot = gun.AddComponent<ShootScript>();
		(shoot.zangyShot, shoot.zangAudio, shoot.shotDelay) = (new GameObject("Laser", false), gun.AddComponent<AudioSource>(), .1f);

		floor.AddComponent<MeshCollider>().size = new(10, 0, 10);
		corn.AddComponent<MeshCollider>();
		corn.AddComponent<AudioSource>();
		corn.AddComponent<CandyCornScript>().chanceNotToCollide = .9f;
		CandyCornArrayScript field = Make("Field").AddComponent<CandyCornArrayScript>();
		(field.candyCorn, field.myFloor, field.arraySizeX, field.arraySizeY, field.distanceApart) = (corn, floor, 4, 4, 2);
		(field.minimumSize, field.maximumSize, field.noiseTimeSpeed, field.noiseOffsetSpeed) = (.5f, 1.5f, .01f, .1f);

		sweet.AddComponent<Rigidbody>();
		sweet.AddComponent<MeshCollider>();
		FountainScript fountain = Make("Fountain", 10, 1, 0).AddComponent<FountainScript>();
		(fountain.candyCorn, fountain.spawnSpeed, fountain.forceMultiplier, fountain.timeToLive) = (sweet, 10, 300, 2);

		DoorScript door = Make("Door", 0, 1, 10).AddComponent<DoorScript>();
		// The trigger spans 4 by 3 by 4 around (0, 1, 10), so z 8 to 12, and meets only bodies
		// with a Rigidbody, such as the player.
		BoxCollider trigger = door.gameObject.AddComponent<BoxCollider>();
		(trigger.isTrigger, trigger.size) = (true, new Vector3(4, 3, 4));
		(door.myCollider, door.myAnimator) = (Make("DoorPanel", 0, 1, 12.5f).AddComponent<BoxCollider>(), door.gameObject.AddComponent<Animator>());

		GameObject wall = Make("Wall", 0, 1, 20);
		// A collider's box is its size times the scale, so the wall blocks a 40 by 4 by 1 slab at
		// z 20.
		wall.transform.localScale = new(40, 4, 1);
		wall.AddComponent<BoxCollider>();
		Make("Worm God", -10, 3, 0).AddComponent<BillboardScript>();
		Make("Light", 0, 5, 0).AddComponent<Light>().gameObject.AddComponent<LightScript>().noiseTimeSpeed = .01f;
		SkyboxScript sky = Make("Sky").AddComponent<SkyboxScript>();
		(sky.skybox, sky.rotationSpeed) = (sky.gameObject, 2);
		Make("Ground").AddComponent<TextureScript>().materials = new[] { new Material("Grass"), new Material("Dirt") };
	}

	//one typed command; false once the game has quit
	public static bool Run(string line)
	{
		// Number parses word i as a float, so a missing or non-numeric argument throws.
		string[] words = line.Split(' ');
		float Number(int i) => float.Parse(words[i]);
		Transform player = Camera.main.transform;
		// The prefix is the text after "show ", so "show Door" also lists DoorPanel.
		if(words[0] == "show")
		{
			//objects so named, their components' fields as the inspector's debug mode shows them
			foreach(GameObject o in Engine.scene.Where(o => o.name.StartsWith(line.Substring(5))))
			{
				Console.WriteLine($"{o.name} at {o.transform.position} rotation {o.transform.rotation.eulerAngles} scale {o.transform.localScale}");
				foreach(Component c in o.components)
				{
					// Only fields declared on classes below Component are kept, which leaves out
					// name and gameObject but keeps enabled and every script field.
					var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.DeclaringType.IsSubclassOf(typeof(Component)));
					Console.WriteLine("  " + c.GetType().Name + string.Concat(fields.Select(f => $" {f.Name}={(f.GetValue(c) is Array items ? string.Join(", ", items.Cast<object>()) : f.GetValue(c))}")));
				}
			}
			return true;
		}
		bool press = words[0] == "click" || words[0] == "hold";
		// hold reuses the position of the last click.
		if(words[0] == "click") Input.mousePosition = new(Number(1), Number(2), 0);
		if(words[0] == "key") Input.keyDown = words[1];
		if(words[0] == "at") (player.position, player.localEulerAngles) = (new Vector3(Number(1), Number(2), Number(3)), new Vector3(0, Number(4), 0));
		// hold n and wait n run n frames and any other command here runs one; the loop stops early
		// once the game quits.
		for(int i = words[0] == "hold" || words[0] == "wait" ? (int)Number(1) : 1; i > 0 && !Application.hasQuit; --i)
		{
			//a click or hold presses the left button in the first frame, holds it in all
			(Input.mouseHeld, Input.mouseDown) = (press, press && !Input.mouseHeld);
			Engine.Frame();
			Input.keyDown = null;
		}
		// Releasing the button here makes the next click or hold start with a fresh press.
		Input.mouseHeld = false;
		Console.WriteLine($"frame {Time.frameCount}, level {Application.loadedLevel}, cursor {Cursor.lockState}, visible {Cursor.visible}, {Engine.scene.Count} objects");
		if(Application.hasQuit) Console.WriteLine("quit");
		return !Application.hasQuit;
	}
}
