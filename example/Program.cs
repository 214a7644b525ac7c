// The start: plays Unity's part. It builds the menu (level 0) and the lane (level 1) in code with the
// objects that the scripts look up, blank placeholder art named after its field, runs the frames,
// moves the pointer, reports contacts, and reads a player's commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

static public class Program
{
	static public Vector3 pointer;
	static public bool lifted = true;
	static public int pinsToFall;
	static bool launched, atPins, atRoom;

	static public void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) Console.WriteLine(Command(line.Trim()));
	}

	static public void Start()
	{
		Engine.levels = new Action[] { Menu, Lane };
		Engine.physics = Contacts;
		// The last score sheet is shown as the lane goes.
		Engine.unloading = () => { if (Application.loadedLevel == 1) Console.WriteLine(Status()); };
		Engine.Load(0);
	}

	/// <summary>
	/// "click LABEL" clicks in the next frame and runs three seconds, enough for a fade and a load;
	/// "throw PINS [SIDE]" drags, knocks PINS of the standing pins and runs until the lane is ready.
	/// </summary>
	static public string Command(string line)
	{
		string[] words = line.Split(' ');
		if (words[0] == "click" && words.Length > 1)
		{
			Engine.click = line.Substring(6);
			Run(150);
		}
		else if (words[0] == "throw" && words.Length > 1 && Application.loadedLevel == 1)
		{
			pinsToFall = int.Parse(words[1]);
			Drag(words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 0);
			Settle();
		}
		else return "commands: click LABEL, throw PINS [SIDE] (on the lane)";
		return Status();
	}

	static public void Run(int frames)
	{
		for (int i = 0; i < frames; i++) Engine.Frame();
	}

	/// <summary>
	/// Moves the pointer a step a frame from the ball's spot toward the pins onto the push zone, then
	/// lifts it. side: the sideways part of the drag.
	/// </summary>
	static public void Drag(float side)
	{
		Vector3 from = GameObject.FindWithTag("ball").transform.position;
		lifted = false;
		for (int i = 0; i <= 12; i++)
		{
			pointer = new Vector3(from.x + side * i / 12, 0, from.z + (20.9f - from.z) * i / 12);
			Engine.Frame();
		}
		lifted = true;
	}

	/// <summary>
	/// Runs frames until the lane is ready for the next roll, then one more; or until the menu loads,
	/// then three seconds of it.
	/// </summary>
	static public void Settle()
	{
		for (int i = 0; i < 1000 && !BlockPanel.open && Application.loadedLevel == 1; i++) Engine.Frame();
		Run(Application.loadedLevel == 1 ? 1 : 150);
	}

	static public string Status()
	{
		if (Application.loadedLevel == 0)
			return "level 0: ball " + GameObject.FindWithTag("ball").renderer.materials[0].mainTexture.name + "; buttons: " + string.Join(", ", Engine.drawn);
		return "level 1:" + string.Concat(Engine.scene.Where(o => o.transform.parent != null && o.guiText != null && !string.IsNullOrEmpty(o.guiText.text)).Select(o => " " + o.name + " " + o.guiText.text));
	}

	static bool InStrip(float x)
	{
		return x > -6 && x < -4.6f;
	}

	/// <summary>
	/// The lane's physics after the engine's moves: what lies under the pointer, then the ball's
	/// contacts with the push zone, the borders, the first pin to fall and the room's back.
	/// </summary>
	static void Contacts()
	{
		if (Application.loadedLevel != 1) return;
		GameObject ball = GameObject.FindWithTag("ball"), push = GameObject.FindWithTag("push_ball");
		Physics.underPointer = new RaycastHit();
		if (!lifted && pointer.z >= 21 && InStrip(pointer.x))
			Physics.underPointer = new RaycastHit { transform = GameObject.FindWithTag("ball_area").transform, point = pointer };
		else if (!lifted && pointer.z < 21)
			Physics.underPointer = new RaycastHit { transform = push.transform, point = pointer };

		if (!Player.pushed)
		{
			launched = atPins = atRoom = false;
			return;
		}
		Vector3 p = ball.transform.position, v = ball.rigidbody.velocity;
		if (!launched)
		{
			launched = true;
			Touch(ball, push);
		}
		if (!atRoom && (p.x < -6 && v.x < 0 || p.x > -4.6f && v.x > 0))
		{
			ball.rigidbody.velocity = new Vector3(-v.x, v.y, v.z);
			Touch(ball, GameObject.FindWithTag("alley.border"));
		}
		if (!atPins && p.z < 2.2f)
		{
			atPins = true;
			GameObject[] falling = GameObject.FindGameObjectsWithTag("bawl").Where(o => o.transform.position.y >= 0.45f).Take(pinsToFall).ToArray();
			if (falling.Length > 0) Touch(ball, falling[0]);
			foreach (GameObject pin in falling)
			{
				pin.transform.position = new Vector3(pin.transform.position.x, 0.2f, pin.transform.position.z);
				pin.transform.rotation = new Quaternion(0, 0, 0.7071f, 0.7071f);
			}
		}
		if (!atRoom && p.z < -1)
		{
			atRoom = true;
			Touch(ball, GameObject.FindWithTag("room"));
		}
	}

	static public void Touch(GameObject o, GameObject other)
	{
		Engine.Send(o, "OnCollisionEnter", new Collision { gameObject = other });
	}

	static GameObject Make(string name, string tag, Transform parent = null)
	{
		GameObject o = new GameObject(name);
		o.tag = tag;
		o.transform.parent = parent;
		return o;
	}

	/// <summary>
	/// Gives each art field (clip, texture, material, skin) a blank placeholder named after it.
	/// </summary>
	static T Placeholders<T>(T holder)
	{
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			if (f.FieldType.IsSubclassOf(typeof(UnityEngine.Object)))
			{
				UnityEngine.Object art = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
				art.name = f.Name.TrimStart('_');
				f.SetValue(holder, art);
			}
		return holder;
	}

	/// <summary>
	/// What Config.Init dresses, in both levels; the room is also the lane's back.
	/// </summary>
	static void Dress()
	{
		foreach (string tag in new[] { "room", "colons", "alley", "ball_area", "alley.border.cap", "alley.border", "alley.border.top", "banner.front",
			"banner.left.1", "banner.left.2", "banner.left.3", "banner.right.1", "banner.right.2", "banner.right.3" })
			Make(tag, tag).AddComponent<Renderer>();
	}

	static void Menu()
	{
		Dress();
		Make("light", "light.effect").AddComponent<GUITexture>().color = new Color { a = 1 };
		GameObject ball = Make("ball", "ball");
		ball.AddComponent<Renderer>();
		Animation spin = ball.AddComponent<Animation>();
		spin.clip = "spin";
		spin.length = 2;
		ball.AddComponent<BallRotator>();
		GameObject cam = Make("camera", "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();

		// The Config prefab stays out of the level until Menu instantiates it.
		GameObject conf = Make("Config", null);
		Engine.scene.Remove(conf);
		Config config = Placeholders(conf.AddComponent<Config>());
		config._Sounds = Placeholders(new SoundsConfig());
		config._Textures = new TexturesConfig { _Banners = Placeholders(new BannerConfig()), _Balls = new Texture[] { new Texture(), new Texture(), new Texture() } };
		for (int i = 0; i < 3; i++) config._Textures._Balls[i].name = "Ball" + (i + 1);
		config._Materials = Placeholders(new MaterialsConfig());
		config._EndShotDelay = 10;
		config._PlayersName = "Player";

		Make("menu", null).AddComponent<Menu>().Conf = conf;
		Make("admob", null).AddComponent<StartAdmob>();
		Make("chartboost", null).AddComponent<StartChartboost>();
	}

	static void Lane()
	{
		Dress();
		GameObject ball = Make("ball", "ball");
		ball.transform.position = new Vector3(-5.3f, 0.437f, 21.5f);
		ball.AddComponent<Renderer>();
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<AudioSource>();
		Placeholders(ball.AddComponent<Ball>());
		GameObject cam = Make("camera", "MainCamera");
		cam.transform.position = new Vector3(-5.3f, 1.2f, 23);
		cam.AddComponent<Camera>();
		cam.AddComponent<Player>().target = ball.transform;

		// Four rows of pins, the head pin nearest the ball.
		for (int row = 0; row < 4; row++)
			for (int k = 0; k <= row; k++)
			{
				GameObject pin = Make("pin", "bawl");
				pin.transform.position = new Vector3(-5.3f + (k - row / 2f) * 0.3f, 0.6f, 2 - row * 0.3f);
				pin.AddComponent<Rigidbody>();
				pin.AddComponent<AudioSource>();
				Placeholders(pin.AddComponent<Bowl>());
			}
		GameObject block = Make("block", null);
		block.AddComponent<Animation>();
		block.AddComponent<BlockPanel>();
		Make("push", "push_ball");

		Transform ui = Make("my_ui", null).transform;
		List<GUIText> cells = new List<GUIText>();
		for (int f = 1; f <= 11; f++)
		{
			for (int k = 1; k <= (f < 11 ? 2 : 1); k++) cells.Add(Make("f" + f + "_" + k, null, ui).AddComponent<GUIText>());
			if (f < 11) cells.Add(Make("f" + f, null, ui).AddComponent<GUIText>());
		}
		Make("total", null, ui).AddComponent<GUIText>();
		Make("name", "name", ui).AddComponent<GUIText>();
		Make("photo", "photo", ui).AddComponent<GUITexture>();
		foreach (string message in new[] { "spare", "strike" })
		{
			GameObject o = Make(message + "_message", null);
			o.AddComponent<GUITexture>().enabled = false;
			o.AddComponent<Animation>().clip = message;
		}
		Make("game", null).AddComponent<Game>().my_GUI_frames = cells.ToArray();
	}
}
