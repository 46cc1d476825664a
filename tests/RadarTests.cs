using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J26: the radar demo (level 4) through the host: ExampleScene's keys and GUILayout controls, RadarArrows' arrows.</summary>
[Collection("engine")]
public class RadarTests
{
	static RadarArrows Demo(int enemies)
	{
		Host.Boot(null);
		Host.Command("load 4");
		Random.seed = 7;
		for (int i = 0; i < enemies; i++) Host.Command("click 0");
		return Camera.main.GetComponent<RadarArrows>();
	}

	static string[] Arrows() { return Engine.Drawn.Where(d => d.StartsWith("texture arrow")).ToArray(); }

	static int Behind()
	{
		return GameObject.FindGameObjectsWithTag("Enemy").Count(e => Camera.main.WorldToViewportPoint(e.transform.position).z < 0);
	}

	[Fact]
	public void KeysMoveAndTurnTheCameraAndEnemiesBehindGetArrowsOnTheScreenEdge()
	{
		Demo(8);
		Assert.Equal(8, GameObject.FindGameObjectsWithTag("Enemy").Length);
		int behind = Behind();
		Assert.InRange(behind, 1, 7);
		// Those in front sit inside the default blind spot; each one behind gets an arrow on the border, inset by half its size
		// (drawn from its corner), where the line from the centre meets it: on a side within 385 * 480 / 800 = 231 of the middle
		// (so up to 6 past the bottom row), on the top or bottom within 225 * 800 / 480 = 375.
		var arrows = Arrows();
		Assert.Equal(behind, arrows.Length);
		foreach (var a in arrows)
		{
			var xy = a.Split(' ').Last().Split(',').Select(float.Parse).ToArray();
			if (xy[0] == 0 || xy[0] == 770) Assert.InRange(xy[1], 225 - 231, 225 + 231);
			else
			{
				Assert.True(xy[1] == 0 || xy[1] == 450, a);
				Assert.InRange(xy[0], 385 - 375, 385 + 375);
			}
		}

		var cam = Camera.main.transform;
		foreach (var key in new[] { "w", "d", "space" }) Host.Command("key " + key);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), cam.position);
		foreach (var key in new[] { "s", "a", "left alt" }) Host.Command("key " + key);
		Assert.Equal(Vector3.zero, cam.position);
		Host.Command("key right");
		Host.Command("key down");
		Assert.Equal(1, cam.eulerAngles.x, 3);
		Assert.Equal(1, cam.eulerAngles.y, 3);
		Host.Command("key up");
		Host.Command("key left");
		Assert.Equal(0, (cam.forward - Vector3.forward).magnitude, 4);
	}

	[Fact]
	public void AnEnemyBehindAndToOneSideGetsItsArrowOnThatSide()
	{
		Demo(1);
		var enemy = GameObject.FindGameObjectsWithTag("Enemy").Single();
		foreach (var (x, edge) in new[] { (80, "770"), (-80, "0") })
		{
			enemy.transform.position = new Vector3(x, 0, -50);	// behind the camera; its arrow aims 20 above it
			Host.Command("wait 0.02");
			var xy = Arrows().Single().Split(' ').Last().Split(',');
			Assert.Equal(edge, xy[0]);
			Assert.InRange(float.Parse(xy[1]), 100, 224);	// above the middle row (225)
		}
	}

	[Fact]
	public void ButtonsStepBlindSpotAndDistanceByRoundedTenthsAndSizeByTwo()
	{
		var r = Demo(0);
		for (int i = 0; i < 3; i++) Host.Command("click 1");
		Host.Command("click 2");
		Assert.Equal(0.3f, r.blindSpot);
		Host.Command("click 3");
		Host.Command("click 4");
		Host.Command("click 4");
		Assert.Equal(20.1f, r.distanceAbove);
		Host.Command("click 5");
		Assert.Equal(28, r.size);
		Host.Command("click 6");
		Host.Command("click 6");
		Assert.Equal(32, r.size);
		Assert.Contains("label 0.3", Engine.Drawn);
		Assert.Contains("label 20.1", Engine.Drawn);
	}

	[Fact]
	public void WithoutBlindSpotEnemiesOnScreenGetHoverArrowsAtTheSliderAngleUnlessHoverIsOff()
	{
		var r = Demo(8);
		int behind = Behind();
		for (int i = 0; i < 5; i++) Host.Command("click 1");
		Assert.Equal(0, r.blindSpot);
		Assert.Equal(8, Arrows().Length);
		// A hover arrow turns by 360 - hoverAngle.
		Assert.Equal(8 - behind, Engine.Drawn.Count(d => d == "rotate 90"));
		Host.Command("click 8 180");
		Host.Command("wait 0.02");
		Assert.Equal(8 - behind, Engine.Drawn.Count(d => d == "rotate 180"));
		Host.Command("click 7");
		Host.Command("wait 0.02");
		Assert.False(r.hoverOnScreen);
		Assert.Equal(behind, Arrows().Length);
	}
}
