/*
 * Plays the example level through each script's job and checks the result: camera orbit and zoom,
 * walking, edges, steps and blocks, the touch stick, sectors, the conveyor, shader globals,
 * textures, the network menu and the local player. Each test types lines in the example's input
 * syntax, then reads positions, globals, materials or the last frame's GUI.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>One short test a job, as the example plays it.</summary>
public class JobTests : LevelTest
{
	/// <summary>
	/// 7 units per second over one 1/60 s frame, split onto x and z by cos 45° for the camera's
	/// starting angle: about 0.0825 per axis.
	/// </summary>
	const float Step = 7f / 60f * 0.70710677f;

	[Fact]
	public void CameraTurnsResetsAndZooms()
	{
		Play("Camera Left", "90*");
		Assert.Equal(Mathf.PI / 2, orbit.getAngle(), 4);
		Transform camera = level["MainCamera"].transform;
		Assert.Equal(player.position.x + 5, camera.position.x, 3);
		Assert.Equal(player.position.z, camera.position.z, 3);
		Assert.Equal(-1f, camera.forward.x / new Vector2(camera.forward.x, camera.forward.z).magnitude, 3);
		Play("Camera Zoom In", "40*");
		Assert.Equal(6f, size, 2);
		Play("Camera Reset", "90*");
		Assert.Equal(Mathf.PI / 4, orbit.getAngle(), 4);
		Assert.Equal(8f, size, 2);
	}

	[Fact]
	public void WalksRelativeToTheCameraRunsWalksAndGoesHome()
	{
		Play("2*", "10* Vertical=1");
		Near(new Vector3(-10 - 10 * Step, 1, 14 - 10 * Step), player.position);
		Assert.True(level["Player"].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("run"));
		Play("10* Vertical=1, Run/Walk");
		Near(new Vector3(-10 - 10 * Step * 10 / 7, 1, 14 - 10 * Step * 10 / 7), player.position);
		Play("Chat");
		Near(new Vector3(-10, 1, 14), player.position);
		Assert.True(level["Player"].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("stand"));
	}

	[Fact]
	public void EdgesSlideStepsClimbAndBlocksStop()
	{
		Play("2*");
		player.position = new Vector3(-10, 1, 9);
		Play("30* Vertical=1");
		// Ground spans x -16..-4 and z 8..20; from z 9 the walk meets the z edge, and x must pass
		// -12.5, beyond the -12.47 that 30 plain diagonal Steps would give.
		Assert.InRange(player.position.z, 8.3f, 8.5f);
		Assert.True(player.position.x < -12.5f, "slid along the edge: " + player.position);
		// Chat brings the player back to (-10, 1, 14), so each phase starts from home.
		Play("Chat", "30* Horizontal=-1");
		// Step's top is 0.2 and the controller reaches 1 below its centre, hence 1.2.
		Assert.Equal(1.2f, player.position.y, 3);
		Play("Chat", "60* Horizontal=1");
		Vector3 stopped = player.position;
		Play("30* Horizontal=1");
		Near(stopped, player.position);
		// Block spans x -14..-12 and z 16..18; the 0.5 radius keeps the player short of x -12.5 or
		// z 16.5.
		Assert.True(stopped.x > -12.5f && stopped.z < 16.5f && stopped.y == 1, "stopped at the block: " + stopped);
	}

	[Fact]
	public void TouchStickMovesLikeTheAxesUntilLifted()
	{
		Play("2*", "10* Horizontal=1");
		Vector3 byAxis = player.position;
		Play("Chat", "10* touch 100 300 30 0 Moved");
		Near(byAxis, player.position);
		Assert.Contains("GOT TOUCH", GUI.drawn[0]);
		Play("Chat", "10* touch 130 300 0 0 Ended", "10* touch 100 300 0 0 Began");
		Near(new Vector3(-10, 1, 14), player.position);

		// The thumb turns right, up, then left while a camera finger before it lifts.
		Play("Chat", "2* Horizontal=1", "Vertical=1", "3* Horizontal=-1");
		byAxis = player.position;
		// Finger 0 at x 600, right of the 800-pixel screen's middle, is the camera finger; finger
		// 1 keeps its id when finger 0 lifts, and its deltas trace right, up, left.
		Play("Chat", "2* touch 600 300 0 0 Began 0, touch 100 300 30 0 Moved 1", "touch 600 300 0 0 Ended 0, touch 100 300 0 30 Moved 1", "3* touch 100 300 -30 0 Moved 1");
		Near(byAxis, player.position);
	}

	[Fact]
	public void NamedSectorsBecomeCurrentOnceAndNamelessOnesNever()
	{
		// Forty backward Steps reach about (-6.7, 17.3), inside Nameless, whose sectorName
		// AddComponent left as "", so nothing prints.
		Assert.Equal("", Printed("2*", "40* Vertical=-1"));
		Assert.Equal("", level["Player"].GetComponent<PlayerControl>().curSector);
		// Forty forward Steps reach about (-13.3, 10.7), inside Lab; entered twice, it prints
		// once.
		Assert.Equal("Lab\n", Printed("Chat", "40* Vertical=1", "Chat", "40* Vertical=1"));
		Assert.Equal("Lab", level["Player"].GetComponent<PlayerControl>().curSector);
	}

	[Fact]
	public void ConveyorPushesAgainstItsForwardAxis()
	{
		Play("2*");
		player.position = new Vector3(-10, 1, 18);
		Play("4*");
		// Conveyor's rotation is the identity, so its forward axis is +z and the push goes toward
		// -z.
		Near(new Vector3(-10, 1, 17.5f), player.position, 0.001f);
	}

	[Fact]
	public void PlayerGlobalFollowsThePlayerAndItsSettledHeight()
	{
		Play("30* Horizontal=-1");
		// Horizontal=-1 heads for the Step, whose top is 0.2; after 30 frames _Player.y is still
		// under 0.19.
		Assert.True(Shader.GetGlobalVector("_Player").y < 0.19f);
		Play("60*");
		Near(player.position - Vector3.up, Shader.GetGlobalVector("_Player"), 0.001f);
	}

	[Fact]
	public void ApplyShaderIsOnInPlayAndOffWhenSetAfterStart()
	{
		Play("");
		Assert.Equal(1, Shader.GetGlobalInt("_ApplyShader"));
		Play("set Shaders.ShaderManager.shaderInEditor false");
		Assert.Equal(0, Shader.GetGlobalInt("_ApplyShader"));
	}

	[Fact]
	public void SideTextureWrapsAndFollowsTheYaw()
	{
		Play("");
		Material side = level["Side"].GetComponent<Renderer>().material;
		Assert.Equal(TextureWrapMode.Repeat, side.mainTexture.wrapMode);
		Assert.Equal(-0.5f, side.GetTextureOffset("_MainTex").x, 4);
	}

	[Fact]
	public void SpriteSheetStepsThroughItsCellsAndTheListGrowsAndShrinks()
	{
		Material sheet = level["Sheet"].GetComponent<Renderer>().sharedMaterial;
		string cells = "";
		foreach (string line in new[] { "", "6*", "6*", "6*", "6*" })
		{
			Play(line);
			cells += sheet.GetTextureOffset("_MainTex");
		}
		// At 10 fps a cell lasts 6 frames of 1/60 s; the 2 × 2 sheet's offsets go top left, top
		// right, bottom left, bottom right, then wrap.
		Assert.Equal("(0.00, 0.50)(0.50, 0.50)(0.00, 0.00)(0.50, 0.00)(0.00, 0.50)", cells);
		Assert.Equal("(0.50, 0.50)", sheet.GetTextureScale("_MainTex").ToString());

		TextureAnimator animator = level["Sheet"].GetComponent<TextureAnimator>();
		Play("set Sheet.TextureAnimator.incrementListLength true");
		Assert.Equal(2, animator.textureList.Length);
		Assert.Same(sheet, animator.textureList[1]);
		Assert.Equal(new[] { 10f, 1, 1, 1 }, new[] { animator.fps[1], animator.frames[1], animator.columns[1], animator.rows[1] });
		Play("set Sheet.TextureAnimator.decrementListLength true");
		Assert.Single(animator.textureList);

		TextureAnimator bare = new GameObject("Bare").AddComponent<TextureAnimator>();
		Play("");
		bare.incrementListLength = true;
		Play("");
		// With no materials the new entry comes from AssetDatabase, whose placeholder takes the
		// file's name.
		Assert.Equal("tile_Lab_big", bare.textureList[0].name);
	}

	[Fact]
	public void NetworkMenuHostsConnectsAndComesBack()
	{
		int port = FreePort();
		// Nothing listens on the free port, so Connect fails and the menu comes back.
		Play("set NetMenu.NetMenu.portNumber " + port, "click Connect", "");
		Shows("button Connect");
		Shows("button Host");

		Play("click Host", "");
		Shows("label Connections: 0");
		using (var peer = new TcpClient("127.0.0.1", port))
		{
			Play("");
			Shows("label Connections: 1");
		}

		level = Example.Load();
		Play("set NetMenu.NetMenu.portNumber " + port);
		var host = new TcpListener(IPAddress.Loopback, port);
		host.Start();
		Play("click Connect", "");
		Shows("label Connections: 1");
		host.AcceptSocket().Close();
		host.Stop();
		// The wait lets the close arrive, so Check finds the socket readable with nothing
		// available, drops it and sends OnDisconnectedFromServer.
		Thread.Sleep(200);
		Play("");
		Shows("button Connect");
	}

	static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	[Fact]
	public void LocalPlayerTakesControlAndEveryCopyShowsItsName()
	{
		var remote = new GameObject("Remote");
		remote.transform.position = new Vector3(-6, 1, 10);
		remote.AddComponent<PlayerControl>().enabled = false;
		remote.AddComponent<ShaderHeightControl>().enabled = false;
		remote.AddComponent<SerializePlayer>().pName = "Remote";
		Play("");

		Assert.True(level["Player"].GetComponent<PlayerControl>().enabled && level["Player"].GetComponent<ShaderHeightControl>().enabled);
		Near(new Vector3(-10, 1, 14), player.position);
		Assert.Same(player, orbit.target);
		Assert.Same(orbit, level["Player"].GetComponent<PlayerControl>().gameCam);
		Assert.False(remote.GetComponent<PlayerControl>().enabled || remote.GetComponent<ShaderHeightControl>().enabled);
		Near(new Vector3(-6, 1, 10), remote.transform.position);
		foreach (GameObject copy in new[] { level["Player"], remote })
		{
			Vector3 p = Camera.main.WorldToScreenPoint(copy.transform.position + new Vector3(0, 1.48f, 0));
			// WorldToScreenPoint counts y from the bottom and the label rect from the top of the
			// 600-pixel screen, hence 600 - p.y.
			Shows("label " + new Rect(p.x - 20, 600 - p.y - 20, 80, 20) + " " + copy.GetComponent<SerializePlayer>().pName);
		}
	}
}
