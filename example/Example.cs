// The start: does the host's part that Unity's engine would. It loads one small level built in code
// with the real scripts, then plays the frames of each line typed and prints the state after it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Example
{
	static void Main()
	{
		Dictionary<string, GameObject> level = Load();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Play(level, line);
			Console.WriteLine(State(level));
		}
		Network.Disconnect();
	}

	/// <summary>A fresh scene holding the level, its objects by name.</summary>
	public static Dictionary<string, GameObject> Load()
	{
		Host.NewScene();
		var level = new Dictionary<string, GameObject>();
		// The player comes first, so that it takes the camera before the camera starts.
		GameObject player = Add(level, "Player", Vector3.zero);
		player.AddComponent<CharacterController>();
		player.AddComponent<Animator>();
		player.AddComponent<PlayerControl>().enabled = false;
		player.AddComponent<ShaderHeightControl>().enabled = false;
		player.AddComponent<SerializePlayer>().isLocalPlayer = true;
		GameObject camera = Add(level, "MainCamera", Vector3.zero);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraClass>();
		Box(level, "Ground", new Vector3(-10, -0.5f, 14), new Vector3(12, 1, 12), false).tag = "Platform";
		Box(level, "Step", new Vector3(-7, 0.1f, 11), new Vector3(2, 0.2f, 2), false).tag = "Platform";
		Box(level, "Block", new Vector3(-13, 0.5f, 17), new Vector3(2, 1, 2), false).tag = "Platform";
		Box(level, "Lab", new Vector3(-13, 1, 11), new Vector3(2, 2, 2), true).AddComponent<SectorTrigger>().sectorName = "Lab";
		Box(level, "Nameless", new Vector3(-7, 1, 17), new Vector3(2, 2, 2), true).AddComponent<SectorTrigger>();
		Box(level, "Conveyor", new Vector3(-10, 0.5f, 18), new Vector3(2, 1, 2), true).AddComponent<ConveyorTile>();
		GameObject side = Add(level, "Side", Vector3.zero);
		side.AddComponent<Renderer>().sharedMaterial = new Material { name = "side", mainTexture = new Texture { name = "side", wrapMode = TextureWrapMode.Clamp } };
		side.AddComponent<SideTextureRotationTest>();
		side.transform.eulerAngles = new Vector3(0, 90, 0);
		GameObject sheet = Add(level, "Sheet", Vector3.zero);
		Material sheetMaterial = sheet.AddComponent<Renderer>().sharedMaterial = new Material { name = "sheet" };
		TextureAnimator animator = sheet.AddComponent<TextureAnimator>();
		animator.textureList = new[] { sheetMaterial };
		animator.enable_animation = new[] { true };
		animator.fps = new[] { 10f };
		animator.frames = new[] { 4 };
		animator.columns = new[] { 2 };
		animator.rows = new[] { 2 };
		Add(level, "Shaders", Vector3.zero).AddComponent<ShaderManager>();
		Add(level, "NetMenu", Vector3.zero).AddComponent<NetMenu>().connectionIP = "127.0.0.1";
		return level;
	}

	static GameObject Add(Dictionary<string, GameObject> level, string name, Vector3 position)
	{
		var o = new GameObject(name);
		o.transform.position = position;
		level[name] = o;
		return o;
	}

	static GameObject Box(Dictionary<string, GameObject> level, string name, Vector3 centre, Vector3 size, bool trigger)
	{
		GameObject o = Add(level, name, centre);
		BoxCollider box = o.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return o;
	}

	/// <summary>
	/// Plays one typed line: "N*" at its start makes it N frames. Items, separated by commas: a button
	/// held, "Axis=value", "touch X Y DX DY Phase [finger]" (the finger's id, by default its place among
	/// the touches), and, on the first frame only, "click Text" and
	/// "set Object.Component.field value" (an inspector edit made before the frame).
	/// </summary>
	public static void Play(Dictionary<string, GameObject> level, string line)
	{
		Match repeat = Regex.Match(line, @"^\s*(\d+)\*(.*)$");
		int frames = repeat.Success ? int.Parse(repeat.Groups[1].Value) : 1;
		if (repeat.Success)
			line = repeat.Groups[2].Value;
		var buttons = new List<string>();
		var axes = new Dictionary<string, float>();
		var touches = new List<Touch>();
		var clicks = new List<string>();
		foreach (string item in line.Split(',').Select(i => i.Trim()).Where(i => i.Length > 0))
		{
			string[] words = item.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words[0] == "touch")
				touches.Add(new Touch { position = new Vector2(F(words[1]), F(words[2])), deltaPosition = new Vector2(F(words[3]), F(words[4])), phase = Enum.Parse<TouchPhase>(words[5]), fingerId = words.Length > 6 ? int.Parse(words[6]) : touches.Count });
			else if (words[0] == "click")
				clicks.Add(string.Join(" ", words.Skip(1)));
			else if (words[0] == "set")
				Set(level, words[1], string.Join(" ", words.Skip(2)));
			else if (item.Contains('='))
				axes[item.Split('=')[0].Trim()] = F(item.Split('=')[1]);
			else
				buttons.Add(item);
		}
		for (int i = 0; i < frames; i++)
			Host.PlayFrame(buttons, axes, touches, i == 0 ? clicks : new List<string>());
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Set(Dictionary<string, GameObject> level, string path, string value)
	{
		string[] parts = path.Split('.');
		Component component = level[parts[0]].GetComponent(parts[1]);
		FieldInfo field = component.GetType().GetField(parts[2]);
		field.SetValue(component, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
	}

	/// <summary>One line of what the scripts changed, and the GUI drawn this frame.</summary>
	public static string State(Dictionary<string, GameObject> level)
	{
		GameObject player = level["Player"];
		AnimatorStateInfo anim = player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
		string sector = player.GetComponent<PlayerControl>().curSector;
		GameObject camera = level["MainCamera"];
		Material sheet = level["Sheet"].GetComponent<Renderer>().sharedMaterial;
		return string.Format(CultureInfo.InvariantCulture,
			"t {0:F2} | player {1} {2} | sector {3} | camera {4:F3} size {5:F2} at {6} | _Player {7} | _ApplyShader {8} | sheet {9} x {10} | side {11} | gui: {12}",
			Time.time, player.transform.position, anim.IsName("run") ? "run" : anim.IsName("stand") ? "stand" : "-", sector == "" ? "-" : sector,
			camera.GetComponent<CameraClass>().getAngle(), camera.GetComponent<Camera>().orthographicSize, camera.transform.position,
			Shader.GetGlobalVector("_Player"), Shader.GetGlobalInt("_ApplyShader"), sheet.GetTextureOffset("_MainTex"), sheet.GetTextureScale("_MainTex"),
			level["Side"].GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex"), string.Join(" | ", GUI.drawn).Replace("\n", "\\n"));
	}
}
