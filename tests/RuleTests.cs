/*
 * Plays input lines and asserts on camera or player state to check camera turning and reset, zoom
 * limits, direction wrapping, the run/walk double tap and following a step down.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, where the job tests would miss a fault.</summary>
public class RuleTests : LevelTest
{
	[Fact]
	public void CameraKeepsTurningWhileHeldAndResetGoesTheShortWayRound()
	{
		Play("150* Camera Left", "90*");
		float turned = orbit.getAngle();
		Assert.True(turned > Mathf.PI, "held past pi: " + turned);
		// Once the held key is released, the turn settles on a multiple of pi/4.
		Assert.Equal(0f, Mathf.Repeat(turned, Mathf.PI / 4), 3);
		Play("Camera Reset", "10*");
		// Reset keeps the angle rising rather than unwinding, then settles on pi/4, one full turn
		// wrapped.
		Assert.True(orbit.getAngle() > turned, "turns up toward 2 pi + 45 degrees: " + orbit.getAngle());
		Play("90*");
		Assert.Equal(Mathf.PI / 4, orbit.getAngle(), 4);
	}

	[Fact]
	public void ZoomStopsAtFourAndTenAndDirectionsWrap()
	{
		Play("120* Camera Zoom In", "30*");
		Assert.Equal(4f, size, 3);
		Play("200* Camera Zoom Out", "30*");
		Assert.Equal(10f, size, 3);
		Assert.Equal(7 * Mathf.PI / 4, orbit.getDirection(-2), 4);
	}

	[Fact]
	public void OnlyAQuickDoubleTapOfRunWalkSwapsTheGaits()
	{
		Play("2*", "Run/Walk", "14*", "Run/Walk", "10* Vertical=1");
		float run = 14 - player.position.z;
		Play("Chat", "20*", "Run/Walk", "", "Run/Walk", "10* Vertical=1");
		float walk = 14 - player.position.z;
		// Both distances are measured from z = 14, and walking covers 3/7 of the running distance.
		Assert.Equal(3f / 7f, walk / run, 3);
	}

	[Fact]
	public void TheStepDownIsFollowed()
	{
		Play("30* Horizontal=-1", "30* Horizontal=1");
		Assert.Equal(1f, player.position.y, 3);
	}
}
