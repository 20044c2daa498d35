/*
 * Drives the game as xUnit facts that play it through commands. Each test loads the menu with
 * Program.Start, feeds text commands through Do to Program.Run, and then checks scene objects,
 * renderers, line renderers and the recorded GUI text. Board and Place build a known position: the
 * main level with its random ships destroyed, then ships set on chosen grid squares. All tests
 * share static scene state, so parallel runs are turned off and each test starts its own scene.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as the player drives it: example's levels, typed commands, frames run through the stand-in.
public class GameTests
{
	/// <summary>
	/// Commands run in the order given, and each one sees the scene left by the one before it.
	/// </summary>
	static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	// the main board, cleared of its random ships
	static void Board()
	{
		Program.Start();
		// The "wait 1" after the click lets the newly loaded level run before its ships are
		// gathered for destruction.
		Do("click New Game", "wait 1");
		foreach (Ship ship in Object.FindObjectsOfType(typeof(Ship)))
			Object.Destroy(ship.gameObject);
	}

	// a ship placed as GridClick.Start places one
	static GameObject Place(string prefab, int x, int y)
	{
		GameObject ship = (GameObject)Object.Instantiate(Resources.Load(prefab), At(x, y), Quaternion.identity);
		// The square handed to BeginAt is the one the tests later click, so orders given on that
		// square reach this ship.
		ship.GetComponent<Ship>().BeginAt(Square(x, y), 0, 999);
		ship.GetComponent<Ship>().ChangeTimeView(0);
		return ship;
	}

	/// <summary>
	/// Squares are found by their "grid[x,y]" name. For a name with no square this returns null,
	/// and At then throws.
	/// </summary>
	static GameObject Square(int x, int y) => GameObject.Find("grid[" + x + "," + y + "]");
	static Vector3 At(int x, int y) => Square(x, y).transform.position;
	static bool Shown(GameObject ship) => ship.transform.FindChild("cube2_default").renderer.enabled;
	/// <summary>
	/// A square counts as selected only when its "default" child's alpha is exactly 1.
	/// </summary>
	static bool Selected(GameObject square) => square.transform.Find("default").renderer.material.color.a == 1;
	/// <summary>
	/// This returns null when the ship has no "line" child, which is how tests see that no order
	/// was taken.
	/// </summary>
	static LineRenderer Line(GameObject ship) => ship.transform.FindChild("line")?.GetComponent<LineRenderer>();
	/// <summary>
	/// The test fails unless exactly one object tagged Laser exists.
	/// </summary>
	static LineRenderer Laser() => Assert.Single(GameObject.FindGameObjectsWithTag("Laser")).GetComponent<LineRenderer>();
	/// <summary>
	/// Everything GUI recorded as drawn is joined, so tests can search it for labels such as "0:01"
	/// or "[End Turn]".
	/// </summary>
	static string Gui => string.Join(" ", GUI.drawn);

	[Fact]
	public void StartOpensTheMenuAndMusicLivesOnUndoubled()
	{
		Program.Start();
		Assert.Equal("menu", Application.loadedLevelName);
		Object music = Assert.Single(Object.FindObjectsOfType(typeof(Music)));
		Do("click Help", "wait 1");
		Assert.Same(music, Assert.Single(Object.FindObjectsOfType(typeof(Music))));
	}

	[Fact]
	public void MenuButtonsLoadTheirLevelsAndQuit()
	{
		Program.Start();
		Do("click New Game");
		Assert.Equal("main", Application.loadedLevelName);
		Program.Start();
		Do("click Help");
		Assert.Equal("help", Application.loadedLevelName);
		Program.Start();
		Do("click Quit");
		Assert.True(Application.quit);
		Application.quit = false;
	}

	[Fact]
	public void BoardLaysSquaresWithShipsAndPulses()
	{
		Program.Start();
		Do("click New Game", "wait 1");
		// The board has 256 squares (16 by 16), and square 15,15 sits at 150,0,150.
		Assert.Equal(256, GameObject.FindGameObjectsWithTag("Grid").Length);
		Assert.Equal(new Vector3(150, 0, 150), At(15, 15));
		Ship[] ships = Object.FindObjectsOfType(typeof(Ship)).Cast<Ship>().ToArray();
		Assert.NotEmpty(ships);
		// The first history entry of every ship is the square whose GridClick holds that ship.
		Assert.All(ships, ship => Assert.Same(ship.gameObject, ship.history[0].GetComponent<GridClick>().playingpiece));
		float alpha = GameObject.Find("Grid").renderer.material.color.a;
		// The sleep lets real time pass, so the pulsing alpha, which starts between .2 and .4,
		// differs after the next frame.
		Thread.Sleep(300);
		Do("wait 1");
		Assert.InRange(alpha, .2f, .4f);
		Assert.NotEqual(alpha, GameObject.Find("Grid").renderer.material.color.a);
	}

	[Fact]
	public void HelpDimsTheLightUntilAClick()
	{
		Program.Start();
		Do("click Help", "wait 1");
		Assert.Equal(.2f, GameObject.Find("Directional light").light.intensity);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Gui"));
		Do("click");
		Assert.Equal(.5f, GameObject.Find("Directional light").light.intensity);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Gui"));
		Assert.Null(GameObject.Find("HalpText"));
	}

	[Fact]
	public void EscapeShowsAMenuThatWorks()
	{
		Board();
		GameObject grid = GameObject.Find("Grid");
		Do("click New Game");
		// A destroyed Unity object converts to false. The grid surviving here shows that New Game
		// does nothing while no menu is open.
		Assert.True(grid);
		Do("key Escape");
		Assert.Contains("text: New Game", Program.Look());
		Do("click New Game");
		Assert.False(grid);
		// The first Escape opens the menu and the second closes it, leaving no text on screen.
		Do("wait 1", "key Escape", "key Escape");
		Assert.DoesNotContain("text:", Program.Look());
	}

	[Fact]
	public void ClickSelectsOneSquare()
	{
		Board();
		Do("click grid[3,3]", "click grid[4,4]");
		Assert.True(Selected(Square(4, 4)));
		// After two clicks, exactly one square stays selected.
		Assert.Single(GameObject.FindGameObjectsWithTag("Grid"), Selected);
	}

	[Fact]
	public void RightClickOrdersAMoveOrAnAttack()
	{
		Board();
		GameObject ship = Place("RedShip", 2, 2);
		Place("YellowShip", 2, 4);
		// The move line to the empty square 4,2 is yellow. The order on 2,4, where a ship stands,
		// turns the line white as an attack.
		Do("click grid[2,2]", "rclick grid[4,2]");
		Assert.Equal(At(4, 2), Line(ship).positions[1]);
		Assert.Equal(new Color(.9f, .9f, 0, .9f), Line(ship).colors[0]);
		Do("rclick grid[2,4]");
		Assert.Equal(new Color(.9f, .9f, .9f, .9f), Line(ship).colors[0]);
	}

	[Fact]
	public void NoOrderOutOfReachOrForAComputerShip()
	{
		Board();
		GameObject ship = Place("RedShip", 2, 2), computer = Place("YellowShip", 8, 8);
		// 6,2 is four squares from 2,2, so that order is refused. The yellow ship is the
		// computer's, so it takes no order either.
		Do("click grid[2,2]", "rclick grid[6,2]", "click grid[8,8]", "rclick grid[8,10]");
		Assert.Null(Line(ship));
		Assert.Null(Line(computer));
	}

	[Fact]
	public void EndTurnCarriesOutAMove()
	{
		Board();
		GameObject ship = Place("RedShip", 2, 2);
		Do("click grid[2,2]", "rclick grid[2,4]", "press End Turn");
		Assert.Equal(At(2, 4), ship.transform.position);
		// One End Turn moves the clock to 0:01.
		Assert.Contains("0:01", Gui);
	}

	[Fact]
	public void LaserTravelsAndDestroysTheShipInItsPath()
	{
		Board();
		Place("RedShip", 2, 2);
		GameObject hit = Place("RedShip", 2, 5);
		Do("click grid[2,2]", "rclick grid[2,5]", "press End Turn");
		Assert.Equal(At(2, 2), Laser().positions[0]);
		// The laser runs from 2,2 to 2,6, one square past its target at 2,5. The hit ship is
		// hidden and stays hidden on the next turn.
		Assert.Equal(At(2, 6), Laser().positions[1]);
		Assert.False(Shown(hit));
		Do("press End Turn");
		Assert.False(Shown(hit));
	}

	[Fact]
	public void ComputerShipAttacksANearPlayerShip()
	{
		Board();
		GameObject player = Place("RedShip", 2, 2);
		Place("YellowShip", 2, 4);
		Do("press End Turn");
		// With no order given, the computer ship at 2,4 fires on the player ship two squares away.
		Assert.Equal(At(2, 4), Laser().positions[0]);
		Assert.False(Shown(player));
	}

	[Fact]
	public void NoEndTurnAtTheLastTurn()
	{
		Board();
		// Ten turns reach 0:10, and after that the End Turn button is no longer drawn.
		for (int turn = 0; turn < 10; turn++)
			Do("press End Turn");
		Do("wait 1");
		Assert.Contains("0:10", Gui);
		Assert.DoesNotContain("[End Turn]", Gui);
	}

	[Fact]
	public void SliderShowsAnEarlierTurnAndRefusesAnUnreachedOne()
	{
		Board();
		GameObject ship = Place("RedShip", 2, 2);
		Do("click grid[2,2]", "rclick grid[2,4]", "press End Turn", "slide 0");
		Assert.Equal(At(2, 2), ship.transform.position);
		// Turn 2 has not been reached, so the slide is refused and the clock keeps showing 0:00.
		Do("slide 2");
		Assert.Contains("0:00", Gui);
	}

	[Fact]
	public void EndTurnFromAnEarlierTurnErasesWhatFollowed()
	{
		Board();
		Place("RedShip", 2, 2);
		GameObject hit = Place("RedShip", 2, 5);
		// Ending the turn again from turn 0 replaces the two later turns. The laser is gone, the
		// target is shown again, and only turn 1 can be reached.
		Do("click grid[2,2]", "rclick grid[2,5]", "press End Turn", "press End Turn", "slide 0", "press End Turn");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Laser"));
		Assert.True(Shown(hit));
		Do("slide 2");
		Assert.Contains("0:01", Gui);
	}

	[Fact]
	public void TimeJumpSendsACopyOfTheShipToAnEarlierTurn()
	{
		Board();
		GameObject ship = Place("RedShip", 2, 2);
		// The ship moves 2,2 to 4,2 to 6,2 over two turns, then jumps from turn 2 back to turn 1.
		// A copy at 6,2 then shares turn 1 with the original at 4,2.
		Do("click grid[2,2]", "rclick grid[4,2]", "press End Turn", "click grid[4,2]", "rclick grid[6,2]", "press End Turn",
			"click grid[6,2]", "press Time Jump", "slide 1", "press Confirm", "wait 1");
		// This fails unless exactly one ship other than the original exists.
		GameObject copy = Object.FindObjectsOfType(typeof(Ship)).Cast<Ship>().Single(s => s.gameObject != ship).gameObject;
		Assert.Equal(At(6, 2), copy.transform.position);
		Assert.True(Shown(copy));
		Assert.Equal(At(4, 2), ship.transform.position);
		Assert.Contains("[Time Jump]", Gui);
		Do("slide 2");
		Assert.Contains("0:01", Gui);
	}

	[Fact]
	public void ConfirmAtTheSameTurnOrOntoAnOccupiedSquareMakesNoCopy()
	{
		Board();
		Place("RedShip", 2, 2);
		Do("click grid[2,2]", "press Time Jump");
		Assert.Single(GameObject.FindGameObjectsWithTag("Vortex"));
		// A confirm without a slide stays on the same turn, so the vortex goes away and no copy is
		// made.
		Do("press Confirm");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Vortex"));
		// At turn 0 the ship itself holds 2,2, so the jump there is refused and the count stays at
		// one ship.
		Do("press End Turn", "click grid[2,2]", "press Time Jump", "slide 0", "press Confirm");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Vortex"));
		Assert.Single(Object.FindObjectsOfType(typeof(Ship)));
	}

	[Fact]
	public void CameraTurnsPansAndZooms()
	{
		Board();
		Transform cam = GameObject.Find("Main Camera").transform;
		Vector3 facing = cam.TransformDirection(Vector3.forward), at = cam.position;
		Do("drag 2 3 4");
		Assert.NotEqual(facing, cam.TransformDirection(Vector3.forward));
		Do("axis Horizontal 1");
		// The left argument is read before the assignment, so this compares the old position with
		// the new one and keeps the new one in at.
		Assert.NotEqual(at, at = cam.position);
		// Moving the mouse to the left edge of the screen pans the camera.
		Do("mouse 0 300", "mouse 400 300");
		Assert.NotEqual(at, cam.position);
		float z = cam.localPosition.z;
		Do("axis Mouse ScrollWheel 1");
		// One scroll step moves the camera 8 along its local z.
		Assert.Equal(z + 8, cam.localPosition.z);
	}

	[Fact]
	public void ZoomStopsAtItsLimits()
	{
		Board();
		Transform cam = GameObject.Find("Main Camera").transform;
		for (int i = 0; i < 20; i++)
			Do("axis Mouse ScrollWheel 1");
		// Twenty steps in stop z between -10 and -2, and thirty steps out stop it between -168 and
		// -160.
		Assert.InRange(cam.localPosition.z, -10, -2);
		for (int i = 0; i < 30; i++)
			Do("axis Mouse ScrollWheel -1");
		Assert.InRange(cam.localPosition.z, -168, -160);
	}

	[Fact]
	public void MenuCameraOrbitsTheCentre()
	{
		Program.Start();
		Transform cam = GameObject.Find("Main Camera").transform;
		Do("drag 1 10 0");
		Assert.NotEqual(new Vector3(0, 0, -2), cam.position);
		// A squared distance of 4 (checked to 3 places) keeps the camera 2 from the centre, as at
		// its start of 0,0,-2.
		Assert.Equal(4, cam.position.sqrMagnitude, 3);
	}
}
