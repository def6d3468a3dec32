using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

    /// <summary>
    /// Play fills these from the spawners. They stay usable after Play destroys the spawners,
    /// because prefabs are never in play.
    /// </summary>
    private static GameObject[] hazardPrefabs, powerUpPrefabs;

    /// <summary>
    /// A field name that is not found makes GetField return null and these helpers throw.
    /// </summary>
    private static object Get(object target, string field) => target.GetType().GetField(field, Private).GetValue(target);

    private static void Set(object target, string field, object value) => target.GetType().GetField(field, Private).SetValue(target, value);

    // Starts the program and clicks through the menus into SampleScene, after its first frame. With arrange, the
    // spawners are destroyed and the islands, hazards and power-ups moved far off, each apart, out of the boat's way;
    // where the first power-up landed on the boat in that frame, it starts again.
    private static Player Play(bool arrange = true)
    {
        do
        {
            // Boot clears the objects in play but no static field, so this drops the GameManager
            // singleton left by an earlier run.
            GameManager.instance = null;
            Host.Start();
            Host.Command("click Start_Game.PlayGame");
            Host.Command("click Control_button.LoadGame");
            Host.Command("wait 1");
        }
        while (arrange && GameObject.Find("PowerUp Container").transform.childCount == 0);
        hazardPrefabs = (GameObject[])Get(GameObject.Find("Hazards").GetComponent<Hazards>(), "hazzards");
        powerUpPrefabs = (GameObject[])Get(GameObject.Find("PowerUpSpawnManager").GetComponent<PowerUpSpawnManager>(), "powerupPrefabs");
        if (arrange)
        {
            // Destroy with no delay removes them at the end of the next frame, so their Update
            // still runs once in the wait below.
            Object.Destroy(GameObject.Find("Hazards"));
            Object.Destroy(GameObject.Find("PowerUpSpawnManager"));
            var items = Engine.scene.Where(g => g.tag is "Island" or "Rock" or "Shark" or "PowerUp").ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                // Items go in a row 20 units apart from (1000, 1000); the third stands at (1040,
                // 1000).
                items[i].transform.position = new Vector3(1000f + 20f * i, 1000f);
            }
            Host.Command("wait 1");
        }
        return GameObject.Find("Player").GetComponent<Player>();
    }

    // Runs the boat's Update a second time each frame.
    private class SecondFrame : MonoBehaviour
    {
        /// <summary>
        /// Added after the scene started, it begins on the next frame. The Update broadcast reaches
        /// it after Player's own Update, since it comes later in the component list.
        /// </summary>
        private void Update() => typeof(Player).GetMethod("Update", Private).Invoke(GetComponent<Player>(), null);
    }

    private static GameObject Place(GameObject prefab, float x, float y) =>
        Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity);

    [Fact]
    public void MenuButtonsLoadTheirScenesAndQuit()
    {
        GameManager.instance = null;
        // Boot runs no frame, so this is the menu exactly as Build made it.
        Assert.Equal("scene: Main_Menu\nbuttons: Start_Game.PlayGame, Start_Game.QuitGame\n", Host.Start());
        Assert.StartsWith("scene: Help_Screen 1\n", Host.Command("click Start_Game.PlayGame"));
        Assert.StartsWith("scene: Help_Screen\n", Host.Command("click Help_Button.LoadGame"));
        Assert.StartsWith("scene: Main_Menu\n", Host.Command("click BacktoBed.BLoadGame"));
        Assert.StartsWith("usage:", Host.Command("click"));
        // This runs back in Main_Menu, where Help_Button is on no object.
        Assert.StartsWith("no button Help_Button.LoadGame", Host.Command("click Help_Button.LoadGame"));
        Host.Command("click Start_Game.PlayGame");
        Assert.StartsWith("scene: SampleScene\n", Host.Command("click Control_button.LoadGame"));

        typeof(GameManager).GetMethod("ControlScreen", Private).Invoke(GameManager.instance, null);
        Assert.StartsWith("scene: SampleScene\n", Host.Command("wait 1"));

        // Escape is pressed in the command's only frame, and the load it causes shows in the same
        // reply.
        Assert.StartsWith("scene: Pause_Screen\n", Host.Command("Escape"));
        Assert.StartsWith("scene: Pause_Screen (quit)", Host.Command("click Quit_pause.QuitGame"));

        GameManager.instance = null;
        // Boot also clears the quitting flag.
        Host.Start();
        Assert.False(Engine.quitting);
        Host.Command("click Start_Game.QuitGame");
        Assert.True(Engine.quitting);
    }

    [Fact]
    public void GameManagerSurvivesSceneLoadsAndItsDuplicateIsDestroyed()
    {
        GameManager.instance = null;
        Host.Start();
        var first = GameManager.instance;
        Host.Command("click Start_Game.PlayGame");
        Host.Command("click Help_Button.LoadGame");
        Host.Command("click BacktoBed.BLoadGame");

        // Main_Menu has been built a second time, yet only the first GameManager's object remains.
        Assert.Same(first.gameObject, Engine.scene.Single(g => g.GetComponent<GameManager>() != null));
        Assert.StartsWith("scene: Help_Screen 1\n", Host.Command("click Start_Game.PlayGame"));
        Assert.Contains(first.gameObject, Engine.scene);
    }

    [Fact]
    public void BoatDrivesAlongItsHeadingTurnsIsCappedAndWraps()
    {
        var boat = Play().GetComponent<Rigidbody2D>();
        Host.Command("UpArrow 10");
        Assert.True(boat.transform.position.y > 0.5f && System.Math.Abs(boat.transform.position.x) < 0.001f);

        Host.Command("LeftArrow 18");
        Assert.Equal(90f, boat.rotation);
        boat.velocity = default;
        var start = boat.transform.position;
        Host.Command("UpArrow 10");
        // At 90 degrees AddRelativeForce turns a force pointing up, (0, f), into (-f, 0), so the
        // boat moves left with y unchanged.
        Assert.True(boat.transform.position.x < start.x - 0.5f && System.Math.Abs(boat.transform.position.y - start.y) < 0.001f);

        boat.velocity = new Vector2(600f, 800f);
        Host.Command("wait 1");
        // (600, 800) has magnitude 1000; one frame later the speed is held to 500.
        Assert.Equal(500f, boat.velocity.magnitude, 2);

        boat.velocity = default;
        // Each pair is a position outside the sea and where the boat must stand one frame later.
        // Velocity is zero, so physics does not move it.
        foreach (var (from, to) in new[] { ((-51f, 0f), (50f, 0f)), ((71f, 0f), (-50f, 0f)), ((0f, -51f), (0f, 50f)), ((0f, 71f), (0f, -50f)) })
        {
            boat.transform.position = new Vector3(from.Item1, from.Item2);
            Host.Command("wait 1");
            Assert.Equal((to.Item1, to.Item2), (boat.transform.position.x, boat.transform.position.y));
        }

        // At twice the frame rate Update runs twice a physics step; the thrust still comes once a step.
        boat.velocity = default;
        boat.gameObject.AddComponent<SecondFrame>();
        Host.Command("UpArrow 10");
        // Each step adds force × 0.02 to the velocity, so a thrust of 50 gives 1 per step and 10
        // after ten steps. Thrust taken twice a step would give 20.
        Assert.Equal(10f, boat.velocity.magnitude, 2);
    }

    [Fact]
    public void SurvivorsBoardAtAnIslandAndScoreAtTheDropOff()
    {
        var player = Play();
        var island = Engine.scene.First(g => g.tag == "Island");
        Set(island.GetComponent<Island>(), "noOfPeopleOn", 3);
        island.transform.position = new Vector3(20f, 0f);
        player.transform.position = new Vector3(20f, 0f);
        player.maxPassengers = 2;

        Assert.Contains("Capacity 1/2 | message \"Extracting Survivors... \n3\"", Host.Command("wait 2"));
        Host.Command("wait 45");
        Assert.Equal(1, player.passengersOnBoard);
        Host.Command("wait 10");
        Assert.Equal(2, player.passengersOnBoard);
        Assert.Contains("message \"Boat Full!\"", Host.Command("wait 55"));

        player.maxPassengers = 15;
        Assert.Contains("Capacity 3/15 | message \"Island Clear!\"", Host.Command("wait 55"));

        player.transform.position = new Vector3(40f, 0f);
        Assert.Contains("message \"\"", Host.Command("wait 1"));
        // 500 frames are 10 s spent away from the island.
        Host.Command("wait 500");
        Assert.InRange((int)Get(island.GetComponent<Island>(), "noOfPeopleOn"), 1, 19);

        player.transform.position = new Vector3(0f, 0f);
        // At the origin the boat is within the drop-off's reach of 3.5.
        Assert.Contains("score 3 | Capacity 0/15 | message \"3 Passengers Saved!\"", Host.Command("wait 1"));
        Assert.Equal(3, player.passengersSaved);
        Assert.Contains("message \"\"", Host.Command("wait 255"));
    }

    [Fact]
    public void HazardsAndPowerUpsSpawnNearTheBoat()
    {
        var player = Play(arrange: false);
        var hazards = GameObject.Find("Hazard Container").transform;
        // Two click frames come first, so Play's last frame, the scene's first, is at 0.06 s. 249
        // more frames bring the time to 5.04 s, and the next frame reaches 5.06 s, five seconds
        // after Start, when the second hazard appears.
        Host.Command("wait 249");
        Assert.Equal(1, hazards.childCount);
        Host.Command("wait 1");
        Assert.Equal(2, hazards.childCount);

        var hazard = Engine.scene.Last(g => g.tag is "Rock" or "Shark").transform.position - player.transform.position;
        // The newest hazard is 1 to 10 units up and right of the boat on each axis; the power-up
        // is within 10 on each axis.
        Assert.True(hazard.x >= 1f && hazard.x <= 10f && hazard.y >= 1f && hazard.y <= 10f);
        var powerUp = Engine.scene.Last(g => g.tag == "PowerUp").transform.position - player.transform.position;
        Assert.True(System.Math.Abs(powerUp.x) <= 10f && System.Math.Abs(powerUp.y) <= 10f);
    }

    [Fact]
    public void RocksAndSharksCostHealthUnlessShieldedAndNoHealthLoses()
    {
        var player = Play();
        // Each item is placed 0.5 from the boat's centre, inside their joint reach of 1, so
        // contact begins in the next frame. Hazards left touching are known contacts and send no
        // second enter message.
        Place(hazardPrefabs[0], 0.5f, 0f);
        Host.Command("wait 2");
        Assert.Equal(2, player.currentHealth);

        Place(hazardPrefabs[1], -0.5f, 0f);
        Host.Command("wait 2");
        Assert.Equal(1, player.currentHealth);

        // The shield is picked up first, so the rock placed after it costs no health.
        Place(powerUpPrefabs[(int)POWERUPTYPE.SHIELD], 0f, 0.5f);
        Host.Command("wait 2");
        Place(hazardPrefabs[0], 0f, -0.5f);
        Assert.StartsWith("scene: SampleScene\n", Host.Command("wait 2"));
        Assert.Equal(1, player.currentHealth);

        // At (0.5, 0.5) the shark is about 0.71 away, inside the reach of 1. The last health goes
        // and Lose_Screen loads.
        Place(hazardPrefabs[1], 0.5f, 0.5f);
        Assert.StartsWith("scene: Lose_Screen\nbuttons: BacktoBed.BLoadGame, Quit_pause.QuitGame\n", Host.Command("wait 2"));
    }

    [Fact]
    public void PowerUpsHealBoostAndDespawnAfterTheirLifetime()
    {
        var player = Play();
        player.currentHealth = 2;
        Place(powerUpPrefabs[(int)POWERUPTYPE.HEALTH], 0.5f, 0f);
        Host.Command("wait 2");
        Assert.Equal(3, player.currentHealth);
        Place(powerUpPrefabs[(int)POWERUPTYPE.HEALTH], -0.5f, 0f);
        Host.Command("wait 2");
        Assert.Equal(3, player.currentHealth);

        Place(powerUpPrefabs[(int)POWERUPTYPE.BOOST], 0f, 0.5f);
        Host.Command("wait 2");
        // Speed is private and read by reflection: 50 normally and 75 with the boost. The boost
        // still holds 492 frames after placing and is gone by 512, about 10 s.
        Assert.Equal(75f, Get(player, "speed"));
        Host.Command("wait 490");
        Assert.Equal(75f, Get(player, "speed"));
        Host.Command("wait 20");
        Assert.Equal(50f, Get(player, "speed"));

        // One copy of each power-up is placed far off, in enum order, with expected lifetimes of
        // 10, 20 and 30 s.
        var items = powerUpPrefabs.Select((prefab, i) => Place(prefab, 500f + 10f * i, 500f)).ToArray();
        int elapsed = 1;
        Host.Command("wait 1");
        foreach (var (item, lifetime) in items.Zip(new[] { 10, 20, 30 }))
        {
            // Each item is checked 5 frames before and 5 after its lifetime × 50. For the first,
            // it is still there 1 + 494 = 495 frames after placing, gone at 505, and elapsed
            // becomes 505.
            Host.Command("wait " + (lifetime * 50 - elapsed - 5));
            Assert.Contains(item, Engine.scene);
            Host.Command("wait 10");
            Assert.DoesNotContain(item, Engine.scene);
            elapsed = lifetime * 50 + 5;
        }
    }

    [Fact]
    public void IslandsArePlacedAndTheHudAndCameraFollowTheBoat()
    {
        var player = Play(arrange: false);
        var islands = Engine.scene.Where(g => g.tag == "Island").ToArray();
        // All fifteen islands are children of IslandManager, with x between -45 and 65.
        Assert.Equal(15, GameObject.Find("IslandManager").transform.childCount);
        Assert.Equal(15, islands.Length);
        Assert.All(islands, g => Assert.InRange(g.transform.position.x, -45f, 65f));

        player = Play();
        foreach (var health in new[] { 2, 1 })
        {
            player.currentHealth = health;
            Assert.Contains("health health" + health + " |", Host.Command("wait 1"));
        }

        Host.Command("UpArrow 20");
        var camera = GameObject.Find("Main Camera").transform.position;
        // The camera stands on the boat's x and y at z -25.
        Assert.Equal((player.transform.position.x, player.transform.position.y, -25f), (camera.x, camera.y, camera.z));
    }

    [Fact]
    public void HealthBarScaleFollowsHealthBothWays()
    {
        Play();
        var bar = GameObject.Find("Bar").transform;
        var first = bar.localPosition.x;
        // Each key is held for one frame.
        foreach (var key in new[] { "LeftArrow", "LeftArrow", "RightArrow", "RightArrow" })
        {
            Host.Command(key);
        }
        Assert.Equal((20f, first), (bar.localScale.x, bar.localPosition.x));

        Assert.Contains("bar scale 19 at x -0.5", Host.Command("LeftArrow"));
        // Losing one unit of scale moves the bar's centre 0.5 left. With width equal to scale, the
        // left end stays at first - 10: before, first - 20/2; after, first - 0.5 - 19/2.
        Assert.Equal((19f, first - 0.5f), (bar.localScale.x, bar.localPosition.x));
    }
}
