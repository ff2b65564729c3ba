/*
 * Each test gets a fresh level loaded from the example, plays input lines through it, and reads
 * the player, the orbit camera and its orthographic size. Printed captures console output while
 * lines play. Tests run one at a time because the console writer and the drawn GUI text are
 * process-wide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh scene holding the example's level, played through its input lines.</summary>
public abstract class LevelTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test loads its own level.
	/// </summary>
	protected Dictionary<string, GameObject> level = Example.Load();

	protected void Play(params string[] lines)
	{
		foreach (string line in lines)
			Example.Play(level, line);
	}

	/// <summary>What the scripts print while the lines play.</summary>
	protected string Printed(params string[] lines)
	{
		TextWriter console = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		// Console.Out is restored in finally, so a failing line does not leave later output
		// captured.
		try { Play(lines); }
		finally { Console.SetOut(console); }
		return printed.ToString();
	}

	protected Transform player { get { return level["Player"].transform; } }
	protected CameraClass orbit { get { return level["MainCamera"].GetComponent<CameraClass>(); } }
	protected float size { get { return level["MainCamera"].GetComponent<Camera>().orthographicSize; } }

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", was " + actual);
	}

	protected static void Shows(string text) { Assert.Contains(text, GUI.drawn); }
}
