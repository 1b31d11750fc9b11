// Host example: does the engine's part. It builds the main scene as the editor would have saved it,
// then runs frames for the commands read from standard input (see README).
using System;
using UnityEngine;

public static class Host
{
	///メイン画面のシーンを組み立てる
	public static GameMain BuildScene()
	{
		// Clears objects, coroutines, time and input, so calling this again builds a fresh scene
		// instead of adding a second copy.
		Engine.Reset();
		// The stub's Camera constructor records this camera as Camera.main.
		new GameObject("camera").AddComponent<Camera>();
		GameObject obj = new GameObject("GameMain");
		obj.AddComponent<AudioSource>();
		GameMain game = obj.AddComponent<GameMain>();
		game.clip_attack = Clip("attack");
		game.clip_mix = Clip("mix");
		game.bgm = new GameObject("bgm");
		game.bgm.AddComponent<AudioSource>().clip = Clip("bgm");
		// A looping source counts as playing from Play until Stop.
		game.bgm.audio.loop = true;
		obj = new GameObject("Manager");
		obj.AddComponent<AudioSource>().clip = Clip("click");
		game.m = obj.AddComponent<Manager>();
		game.help = new GameObject("GameHelp").AddComponent<GameHelp>();
		game.ending = new GameObject("Ending").AddComponent<Ending>();
		AlpakaManager manager = game.alpaka_manager = new GameObject("AlpakaManager").AddComponent<AlpakaManager>();
		manager.game = game;
		// x 320 is the middle of the 640-wide screen; the two extra creatures sit at 160 and 480,
		// where the food creatures also appear.
		manager.alpaka = MakeAlpaka("alpaka_body" , game , 320);
		// The backdrop has a renderer but no collider, so taps never hit it; only its material
		// colour changes.
		manager.alpaka.back = new GameObject("back");
		manager.alpaka.back.AddComponent<MeshRenderer>();
		manager.alpaka_god = new Alpaka[] { MakeAlpaka("alpaka_god" , game , 160) , MakeAlpaka("alpaka_god" , game , 480) };
		return game;
	}
	
	/// <summary>
	/// No collider is added, so the creature cannot be tapped until Alpaka.Resume(true) gives it
	/// one; its "good" clip is what DoLastTouch plays.
	/// </summary>
	static Alpaka MakeAlpaka(string name , GameAbstruct game , float x)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(x , 650);
		obj.AddComponent<MeshRenderer>();
		obj.AddComponent<AudioSource>().clip = Clip("good");
		Alpaka alpaka = obj.AddComponent<Alpaka>();
		alpaka.game = game;
		return alpaka;
	}
	
	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}
	
	///X,Yは左上から数える
	public static void Tap(float x , float y)
	{
		// Input counts y from the bottom, so a tap at (300, 100) sets mousePosition to (300, 860).
		Input.mousePosition = new Vector3(x , Screen.height - y);
		Input.held = true;
		Engine.Frame();
		// The release frame matters: without it the next tap would find the button still held and
		// GetMouseButtonDown would not fire.
		Input.held = false;
		Engine.Frame();
	}
	
	public static void Wait(float seconds)
	{
		// Each frame adds 0.02 seconds, so Wait(1) runs about 50 frames; a Quit stops it early.
		for(float end = Time.time + seconds; Time.time < end && !Application.quitting; )
		{
			Engine.Frame();
		}
	}
	
	static void Main()
	{
		// An unset LANG counts as empty and gives English.
		Application.systemLanguage = (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
		BuildScene();
		// One frame runs Start on the new behaviours and fills GUI.drawn before the first command.
		Engine.Frame();
		string line;
		while(!Application.quitting && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ' , StringSplitOptions.RemoveEmptyEntries);
			if(w.Length == 3 && w[0] == "tap")
			{
				// A number that does not parse throws and ends the run.
				Tap(float.Parse(w[1]) , float.Parse(w[2]));
			}else if(w.Length == 2 && w[0] == "wait"){
				Wait(float.Parse(w[1]));
			}else if(line.Trim() == "screen"){
				GUI.drawn.ForEach(Console.WriteLine);
				foreach(GameObject g in GameObject.scene)
				{
					Vector3 p = g.transform.position;
					Material look = g.renderer != null ? g.renderer.material : null;
					// Only objects with a box collider are printed as creatures, with y turned
					// back to count from the top so the printed point can be fed to tap.
					if(g.GetComponent(typeof(BoxCollider)) != null) Console.WriteLine("creature " + g.name + " " + p.x + " " + (Screen.height - p.y));
					if(look != null) Console.WriteLine("look " + g.name + " " + (look.mainTexture?.name ?? "-") + " " + look.color);
				}
				Console.WriteLine("light " + RenderSettings.ambientLight);
			}else{
				Console.WriteLine("unknown command: " + line);
			}
		}
		// "quit" is printed only when the game itself quit, not when input ran out.
		if(Application.quitting)
		{
			Console.WriteLine("quit");
		}
	}
}
