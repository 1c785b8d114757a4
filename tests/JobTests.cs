/*
 * Plays the example through its typed commands and checks what the scripts leave in the scene, on
 * the cursor and on the console. Play starts at the title and clicks its button, so tests begin in
 * level 1. Engine, Input, Cursor, Time and the output writer are all static, so Program.Start
 * resets the level while the frame count and the cursor carry on between tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

//each job as a player runs it: the example's levels and typed commands
public class JobTests
{
	/// <summary>
	/// Console output from every test gathers here, so text checks search everything written so
	/// far, and the door test reads only what follows the last match.
	/// </summary>
	static StringWriter output = new StringWriter();

	static void Run(params string[] commands) => Array.ForEach(commands, c => Program.Run(c));

	//the title, PLAY!, then the commands
	static void Play(params string[] commands)
	{
		Console.SetOut(output);
		Program.Start();
		// On the 640 by 480 screen, click 320 235 lands at GUI y 245, counted from the top.
		Run(commands.Prepend("click 320 235").ToArray());
	}

	static GameObject[] All(string name) => Engine.scene.Where(o => o.name.StartsWith(name)).ToArray();

	static object State() => (Application.loadedLevel, Cursor.lockState, Cursor.visible);

	[Fact]
	public void TitlePlayMissAndQuit()
	{
		Play();
		Assert.Equal((1, CursorLockMode.Locked, false), State());
		// The cursor stays locked from level 1, as loading does not reset it; 100 100 misses, and
		// 320 185, GUI y 295, quits.
		Program.Start();
		Assert.True(Program.Run("click 100 100"));
		Assert.Equal((0, CursorLockMode.Locked, false), State());
		Assert.False(Program.Run("click 320 185"));
	}

	[Fact]
	public void EscapeFreesTheCursorAndGoesBackToTitle()
	{
		Play("key escape");
		Assert.Equal((0, CursorLockMode.None, true), State());
		Run("click 320 235");
		(Cursor.lockState, Cursor.visible) = (CursorLockMode.None, true);
		Run("click 100 100");
		Assert.Equal((1, CursorLockMode.Locked, false), State());
	}

	[Fact]
	public void CandyCornField()
	{
		Play("wait 30");
		Transform[] corns = All("CandyCorn").Select(c => c.transform).ToArray();
		float[] sizes = corns.Select(c => c.localScale.x).ToArray(), grid = { -3, -1, 1, 3 };
		// x is the outer loop, so the expected order is (-3, -3), (-3, -1) and on; index 10 is x
		// 1, z 1.
		Assert.Equal(from x in grid from z in grid select (x, z), corns.Select(c => (c.position.x, c.position.z)));
		Assert.All(corns, c => Assert.Equal((true, c.localScale.x, c.localScale.y * .7f), (c.localScale.x is >= .5f and <= 1.5f, c.localScale.y, c.position.y)));
		Run("wait 30");
		Assert.NotEqual(sizes, corns.Select(c => c.localScale.x));
		Assert.Contains(All("CandyCorn"), c => !c.GetComponent<Collider>().enabled);
		Assert.Equal(new Vector3(.8f, 1, .8f), All("Floor")[0].transform.localScale);
	}

	[Fact]
	public void TouchedCornSings()
	{
		Play("at 1 1 1 0", "wait 60");
		GameObject corn = All("CandyCorn")[10]; //at x 1, z 1
		while(!corn.GetComponent<Collider>().enabled) Run("wait 1");
		float noise = corn.GetComponent<CandyCornScript>().noisedValue;
		Run("wait 1");
		Assert.Contains("\ncollision\n", output.ToString());
		Assert.Equal((true, noise * 6 - 3), (corn.GetComponent<AudioSource>().isPlaying, corn.GetComponent<AudioSource>().pitch));
	}

	[Fact]
	public void FountainTossesSweetsAndBlowsThemAway()
	{
		Play("wait 20");
		// Frames carry over between tests, so this pads to the next multiple of 10: from frame 21
		// it waits 9.
		Run("wait " + (10 - Time.frameCount % 10));
		GameObject sweet = All("Sweet").Last();
		Assert.NotEqual(0, sweet.GetComponent<Rigidbody>().velocity.magnitude);
		Run("wait 9");
		Assert.Equal(sweet, All("Sweet").Last());
		// With timeToLive 2, a sweet from frame 30 is due at 2.5 s, frame 150, so it must survive
		// frame 149 and be gone after 150.
		Run("wait 110");
		Assert.Contains(sweet, Engine.scene);
		Run("wait 1");
		Assert.DoesNotContain(sweet, Engine.scene);
		// This stops one frame short of a multiple of 120, so the next single frame is the one
		// checked.
		Run("wait " + (119 - Time.frameCount % 120));
		var near = All("Sweet").Select(s => s.GetComponent<Rigidbody>()).Select(b => (body: b, before: b.velocity, away: b.transform.position - new Vector3(10, 1, 0))).Where(s => s.away.magnitude < 5).ToList();
		Run("wait 1");
		Assert.NotEmpty(near);
		Assert.All(near, s => Assert.True((s.body.velocity - s.before).x * s.away.x > 0 && (s.body.velocity - s.before).z * s.away.z > 0));
	}

	[Fact]
	public void LaserBeamsReachHalfWayAndWaitForTheirDelay()
	{
		Play("wait 10", "at 5 1 0 0", "hold 3");
		AudioSource audio = All("Gun")[0].GetComponent<AudioSource>();
		Assert.Equal(1, audio.volume);
		Assert.Equal(Enumerable.Repeat((9.75f, 9.75f), 3), All("Laser").Select(b => (b.transform.position.z, b.transform.localScale.y)));
		// A frame later the gun is quiet, and a fresh hold adds no beam inside the shot delay;
		// after ten more frames it does.
		Run("wait 1", "hold 1");
		Assert.Equal((0, 3), (audio.volume, All("Laser").Length));
		Run("wait 10", "hold 1");
		Assert.Equal(4, All("Laser").Length);
	}

	[Fact]
	public void DoorKnowsWhenItCanBeKnockedOn()
	{
		Play();
		foreach((string at, bool ready) in new[] { ("0 1 10 0", true), ("0 1 10 180", false), ("0 1 10 0", true), ("0 1 0 0", false) })
		{
			Run("at " + at, "wait 1", "show Door");
			// Only text after the last readyToBeKnockedOn= counts, which is the Door line this
			// round printed.
			Assert.StartsWith(ready + " ", output.ToString().Split("readyToBeKnockedOn=")[^1]);
		}
	}

	[Fact]
	public void WormGodFacesThePlayer()
	{
		Play("wait 5");
		Transform worm = All("Worm")[0].transform;
		foreach(string at in new[] { "0 1 -8 0", "5 1 5 0" })
		{
			Run("at " + at);
			Vector3 away = Camera.main.transform.position - worm.position;
			Assert.Equal(0, (new Vector3(away.x, 0, away.z).normalized - worm.forward).magnitude, .001f);
		}
		Assert.Contains("(0.0, -2.0, 0.0)", output.ToString());
	}

	[Fact]
	public void LightSkyAndGroundDrift()
	{
		Play("wait 1");
		(Light light, Transform sky, Material[] materials) = (All("Light")[0].GetComponent<Light>(), All("Sky")[0].transform, All("Ground")[0].GetComponent<TextureScript>().materials);
		(Color color, float turn, float offset) = (light.color, sky.rotation.eulerAngles.y, materials[0].offset.x);
		Run("wait 60");
		Assert.NotEqual(color, light.color);
		Assert.All(new[] { light.color.r, light.color.g, light.color.b }, c => Assert.InRange(c, 0, 1));
		Assert.Equal(turn + .5f, sky.rotation.eulerAngles.y, .0001f);
		Assert.All(materials, m => Assert.Equal(offset + .003f, m.offset.x, .00001f));
	}
}
