using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CameraTests
{
	static void Frames(int count, params string[] buttons)
	{
		for (int i = 0; i < count; i++)
			Host.PlayFrame(i == 0 ? buttons : new string[0], new System.Collections.Generic.Dictionary<string, float>(), new Touch[0], new string[0]);
	}

	[Fact]
	public void CameraLeftTurnsTheOrbitByAQuarterAndSettles()
	{
		Host.NewScene();
		var target = new GameObject("Target");
		target.transform.position = new Vector3(2, 1, 3);
		var camera = new GameObject("Camera");
		camera.AddComponent<Camera>();
		CameraClass orbit = camera.AddComponent<CameraClass>();
		orbit.target = target.transform;

		Frames(1);
		Assert.Equal(Mathf.PI / 4, orbit.getAngle(), 5);
		Frames(90, "Camera Left");

		Assert.Equal(Mathf.PI / 2, orbit.getAngle(), 5);
		Vector3 p = camera.transform.position;
		Assert.Equal(7f, p.x, 3);
		Assert.Equal(3f, p.z, 3);
		Vector3 look = camera.transform.forward;
		Assert.Equal(-1f, look.x / new Vector2(look.x, look.z).magnitude, 3);
	}
}
