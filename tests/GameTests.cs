// Each part of the game played through the scripts on the stand-in engine, from an empty scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Each test builds its scene from scratch and drives it frame by frame with Run. Keys, clicks and
/// positions are set between frames to stage each situation.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this empties the static scene, contacts, input and
    /// active build index before every test. Without it, objects from earlier tests would keep
    /// running.
    /// </summary>
    public GameTests() => Host.Clear();

    /// <summary>
    /// Each frame is 0.02 s by default, so 50 frames make one second.
    /// </summary>
    static void Run(int frames, float deltaTime = 0.02f)
    {
        for (int i = 0; i < frames; i++)
            Host.Frame(deltaTime);
    }

    /// <summary>
    /// Compares x and y to three decimals and ignores z.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
    }

    /// <summary>
    /// A copy of the bullet prefab, so it starts with damage 1, velocity 4 and timer 5, and is in
    /// flight from its first frame.
    /// </summary>
    static Bullet Shot(Level level, float x, float y, string owner = "Enemy")
    {
        var shot = ((GameObject)Object.Instantiate(level.bullet, new Vector3(x, y), Quaternion.identity)).GetComponent<Bullet>();
        shot.owner = owner;
        return shot;
    }

    // The slime touches the player and steps back, so each touch is a new contact.
    static void Touch(Level level, int times)
    {
        for (int i = 0; i < times; i++)
        {
            // At the origin its collider overlaps the player's (distance 0 against radii 0.5 +
            // 0.5). Back at -5 the contact ends, so the next overlap is reported again.
            level.slime.transform.position = Vector3.zero;
            Run(1);
            level.slime.transform.position = new Vector3(-5, 0);
            Run(1);
        }
    }

    static bool Open(Component door) => door.GetComponent<Animator>().GetBool("DoorOpens");

    [Fact]
    public void WalkMovesAtMoveSpeedFacingTheHeldKey()
    {
        var level = new Level();
        Input.Press(KeyCode.D);
        // With D held the horizontal axis is 1, so velocity is 1 × MoveSpeed 3 and the player
        // turns to face along +x.
        Run(2);
        Near(new Vector3(3, 0), level.player.GetComponent<Rigidbody2D>().velocity);
        Near(new Vector3(1, 0), level.player.transform.up);
        Assert.Equal(1, level.controller.anim.GetFloat("Horizontal"));
        Assert.Equal(0, level.controller.anim.GetFloat("Vertical"));
    }

    [Fact]
    public void DashGoesTowardTheMouseWithItsHeadingSetOnceThenCoolsDown()
    {
        var level = new Level();
        var body = level.player.GetComponent<Rigidbody2D>();
        // From the camera at (0, 0, -10) the click's world point is (3, 4). Its direction (0.6,
        // 0.8) times DashSpeed 12 gives (7.2, 9.6), and exactly one of the three dash sounds
        // plays.
        Input.Click(new Vector3(3, 4));
        Run(2);
        Near(new Vector3(7.2f, 9.6f), body.velocity);
        Assert.Single(new[] { level.controller.dash0, level.controller.dash1, level.controller.dash2 }, s => s.isPlaying);
        // Moved aside mid-dash, the player keeps the heading that the first dash frame set.
        level.player.transform.position = new Vector3(-1, 0);
        // Thirteen frames in, the dash is still on with its first heading; the fourteenth frame
        // ends it.
        Run(11);
        Assert.True(level.controller.dashing);
        Near(new Vector3(7.2f, 9.6f), body.velocity);
        Run(1);
        Assert.False(level.controller.dashing);
        // This click comes right after the dash, within the 0.5 s cooldown, so no new dash starts.
        Input.Click(new Vector3(0, 1));
        Run(2);
        Assert.False(level.controller.dashing);
    }

    [Fact]
    public void DashingThroughAnEnemyShotParriesIt()
    {
        var level = new Level();
        // The shot sits two units right of the player, heading at it, while the player dashes
        // toward it. After the overlap the shot is the player's, moving the other way at 12, and
        // no heart is lost.
        var shot = Shot(level, 2, 0);
        shot.direction = new Vector3(-1, 0);
        Input.Click(new Vector3(2, 0));
        Run(8);
        Assert.Equal("Player", shot.owner);
        Assert.Equal(12, shot.velocity, 3);
        Near(new Vector3(1, 0), shot.direction);
        Assert.True(level.damage.parrySFX.isPlaying);
        Assert.Equal(5, level.Hearts());
    }

    [Fact]
    public void EnemyShotsCostAHeartOncePerSecondAndContactEachTime()
    {
        var level = new Level();
        // A shot placed on the player hits in the first frame. It is destroyed, one of five hearts
        // is lost, the hurt sound plays and the sprite turns red.
        var first = Shot(level, 0, 0);
        Run(1);
        Assert.True(first == null);
        Assert.Equal(4, level.Hearts());
        Assert.True(level.hearts.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(Color.red, level.damage.sprite.color);
        // A second hit one frame later neither costs a heart nor is destroyed.
        var second = Shot(level, 0, 0);
        Run(1);
        Assert.True(second != null);
        Assert.Equal(4, level.Hearts());
        // Contact starts no invincibility, so each new touch costs a heart.
        Run(50);
        Touch(level, 2);
        Assert.Equal(2, level.Hearts());
    }

    [Fact]
    public void MeatGivesALostHeartBack()
    {
        var level = new Level();
        Run(1);
        level.hearts.healing();
        Shot(level, 0, 0);
        Run(1);
        // Meat placed on the player is used up in the next frame and gives back the heart the shot
        // took.
        var meat = Object.Instantiate(level.meat, Vector3.zero, Quaternion.identity);
        Run(1);
        Assert.Equal(5, level.Hearts());
        Assert.True(level.damage.heal.isPlaying);
        Assert.True(meat == null);
    }

    [Fact]
    public void HeartsStandOnTheCanvasHalfAUnitApart()
    {
        var level = new Level();
        Run(1);
        var icons = Object.FindObjectsOfType<Animator>().Where(a => a.transform.parent == level.canvas.transform).Select(a => a.transform.position);
        // Five icons, each half a unit right of the one before, starting at x -7, all at y 4.
        Assert.Equal(new[] { -7f, -6.5f, -6f, -5.5f, -5f }, icons.Select(p => p.x));
        Assert.All(icons, p => Assert.Equal(4, p.y));
    }

    [Fact]
    public void WithNoHeartsLeftThePlayerDiesAndStandsStill()
    {
        var level = new Level();
        // Five touches take all five hearts, and holding D afterwards still leaves the player
        // standing.
        Touch(level, 5);
        Input.Press(KeyCode.D);
        Run(2);
        Assert.True(level.controller.dead);
        Assert.True(level.controller.anim.GetBool("Dead"));
        Assert.True(level.controller.deathUI.activeInHierarchy);
        Assert.Equal(Vector2.zero, level.player.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void AShooterFiresAtItsTargetAndShotsEndOnTimerOrWalls()
    {
        var level = new Level();
        // From (2, 3) to the shooter at (6, 0) is (-4, 3), length 5, so shots head along (-0.8,
        // 0.6). Nothing is fired in 74 frames (1.48 s, under secsBetweenShots 1.5), and one shot
        // is out by frame 77.
        level.player.transform.position = new Vector3(2, 3);
        Run(74);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
        Run(3);
        var shot = Assert.Single(Object.FindObjectsOfType<Bullet>());
        Assert.True(level.shooter.shootSound.isPlaying);
        Near(new Vector3(-0.8f, 0.6f), shot.direction);
        Near(new Vector3(-0.8f, 0.6f), shot.transform.up);
        var from = shot.transform.position;
        Run(10);
        // Ten frames at velocity 4 and 0.02 s cover 0.8 units along the heading.
        Near(from + shot.direction * 0.8f, shot.transform.position);

        // The wall's centre is 1.5 below toWall's. They touch once the gap falls under 0.2 + 0.5 =
        // 0.7, after moving a little over 0.8 units (about ten frames), so the shot survives 6
        // frames and is gone by 14. shortLived's 0.1 s timer runs out within 5 frames.
        Level.Make("Wall", "Walls", 0, -3, typeof(CircleCollider2D));
        var toWall = Shot(level, 0, -1.5f);
        toWall.direction = new Vector3(0, -1);
        var shortLived = Shot(level, -3, -3);
        shortLived.timer = 0.1f;
        Run(6);
        Assert.True(shortLived == null);
        Assert.True(toWall != null);
        Run(8);
        Assert.True(toWall == null);
    }

    [Fact]
    public void OnlyAPlayersShotKillsAnEnemyWhichDropsMeatTwoTimesInThree()
    {
        var level = new Level();
        // A copy of the live shooter, kept out of the scene with its fields (health 1, meat,
        // sounds), used below as a template for fresh enemies.
        var template = Host.Prefab((GameObject)Object.Instantiate(level.shooter.gameObject, Vector3.zero, Quaternion.identity));
        // An enemy's own shot on it neither kills it nor is used up.
        var stray = Shot(level, 6, 0);
        Run(1);
        Assert.True(level.shooter != null);
        Assert.True(stray != null);
        Shot(level, 6, 0, "Player");
        Run(1);
        Assert.True(level.shooter == null);
        // The destroyed shooter compares equal to null, yet its fields can still be read through
        // the same reference.
        Assert.True(level.shooter.deathSound.isPlaying);
        Assert.True(level.shooter.deathParticles.isPlaying);
        Near(new Vector3(6, 0), level.shooter.deathParticles.transform.position);

        // Seeded so the count is the same on every run. At two in three, 300 kills expect 200
        // drops, and each drop is destroyed so it is not counted twice.
        Random.InitState(3);
        int drops = 0;
        for (int i = 0; i < 300; i++)
        {
            Object.Instantiate(template, new Vector3(20, 20), Quaternion.identity);
            Shot(level, 20, 20, "Player");
            Run(1);
            foreach (var meat in Object.FindObjectsOfType<Collider2D>().Where(c => c.tag == "Healing"))
            {
                drops++;
                Object.Destroy(meat.gameObject);
            }
        }
        Assert.InRange(drops, 170, 230);
    }

    [Fact]
    public void ASlimeChasesOnlyBetweenThreeAndSixUnits()
    {
        var level = new Level();
        var body = level.slime.GetComponent<Rigidbody2D>();
        Run(2);
        // Five units away, the slime moves toward the player at 1.25 units a second. At two units
        // and at seven units it stays still.
        Near(new Vector3(1.25f, 0), body.velocity);
        level.slime.transform.position = new Vector3(-2, 0);
        Run(2);
        Assert.Equal(Vector2.zero, body.velocity);
        level.slime.transform.position = new Vector3(-7, 0);
        Run(2);
        Assert.Equal(Vector2.zero, body.velocity);
    }

    [Fact]
    public void AKeyDoorOpensOnceItsEnemyIsDeadAndItsKeyTaken()
    {
        var level = new Level();
        Object.Destroy(level.shooter.gameObject);
        // The only enemy is gone, but the key is not taken, so the door stays shut and touching it
        // loads nothing.
        Run(3);
        Assert.False(Open(level.door));
        level.player.transform.position = level.door.transform.position;
        Run(1);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        // An enemy shot on the key does not take it; only the player does.
        Shot(level, 6, 3);
        Run(1);
        Assert.False(level.key.key);
        level.player.transform.position = level.key.transform.position;
        Run(1);
        Assert.True(level.key.key);
        Assert.False(level.key.gameObject.activeInHierarchy);
        Assert.True(level.key.pickupSFX.isPlaying);
        Run(1);
        Assert.True(Open(level.door));
        Assert.True(level.door.doorOpenSFX.isPlaying);
        // Once stopped, the open sound stays off, so it plays only when the door opens and not on
        // every frame.
        level.door.doorOpenSFX.Stop();
        Run(1);
        Assert.False(level.door.doorOpenSFX.isPlaying);
        // The player moved to the key in between, so this touch is a new contact and loads
        // nextLevel 2.
        level.player.transform.position = level.door.transform.position;
        Run(1);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ADoorCountsItsEnemiesInArrayOrderOneAFrame()
    {
        var first = new GameObject("First");
        var second = new GameObject("Second");
        var door = new GameObject("Door", typeof(CircleCollider2D), typeof(Animator), typeof(DoorScript)).GetComponent<DoorScript>();
        door.enemies = new[] { first, second };
        door.nextLevel = 4;
        door.doorOpenSFX = Level.Sound("Door open");
        var player = Level.Make("Player", "Player", 0, 0, typeof(CircleCollider2D));
        // The second listed enemy is gone but the first is not, so five frames pass with the door
        // shut.
        Object.Destroy(second);
        Run(5);
        Assert.False(Open(door));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Object.Destroy(first);
        // After the first enemy is destroyed, the door opens in the third frame, not at once.
        Run(2);
        Assert.False(Open(door));
        Run(1);
        Assert.True(Open(door));
        // The player has touched the door since frame one. Only stepping away and back gives a new
        // contact, which loads 4.
        player.transform.position = new Vector3(2, 0);
        Run(1);
        player.transform.position = Vector3.zero;
        Run(1);
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ThePrincessDoorOpensOnTheTrapAndShowsTheEnd()
    {
        var enemy = new GameObject("Enemy");
        var trap = new GameObject("Trap");
        var door = Level.Make("Princess door", "Untagged", 1, 1, typeof(CircleCollider2D), typeof(Animator), typeof(PrincessDoorScript)).GetComponent<PrincessDoorScript>();
        door.enemies = new[] { enemy };
        door.trap = trap;
        door.trapParticles = new GameObject("Trap particles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        door.endGameUI = new GameObject("End game UI");
        var player = Level.Make("Player", "Player", 1, 1, typeof(CircleCollider2D));
        // With its enemy alive the door stays shut and the end UI stays hidden, even though the
        // player stands on the door.
        Run(2);
        Assert.False(Open(door));
        Assert.False(door.endGameUI.activeInHierarchy);

        Object.Destroy(enemy);
        // Moved three units off, clear of the door, so the later return counts as a new contact.
        player.transform.position = new Vector3(4, 1);
        Run(2);
        Assert.True(Open(door));
        Assert.True(trap == null);
        Assert.True(door.trapParticles.isPlaying);
        // The particles go to the door's spot, not to the trap's spot at the origin.
        Near(new Vector3(1, 1), door.trapParticles.transform.position);
        player.transform.position = door.transform.position;
        Run(1);
        Assert.True(door.endGameUI.activeInHierarchy);
        // Reaching the open door shows the end UI and loads no scene.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheCrystalBallHopsThroughItsSpacesInOrder()
    {
        var level = new Level();
        // At 0.25 s a frame, 8 frames make the 2 s teleportTimer, so the ball moves one space per
        // 8 frames and wraps from 4 back to -4. The first placement makes no sound.
        Run(1, 0.25f);
        var xs = new[] { level.ball.transform.position.x }.ToList();
        Assert.False(level.ball.teleportSound.isPlaying);
        for (int i = 0; i < 3; i++)
        {
            Run(8, 0.25f);
            xs.Add(level.ball.transform.position.x);
        }
        Assert.Equal(new[] { -4f, 0, 4, -4 }, xs);
        Assert.True(level.ball.teleportSound.isPlaying);
    }

    [Fact]
    public void ScreenShakeStaysWithinItsAmountAndDiesAway()
    {
        // The offset is measured from the camera at (1, 2), so it shows only the shake.
        var camera = Level.Make("Main Camera", "MainCamera", 1, 2, typeof(Camera));
        var shake = new GameObject("Shake", typeof(CameraControl));
        var control = shake.GetComponent<CameraControl>();
        Func<Vector3> offset = () => shake.transform.position - camera.transform.position;
        control.screenShake(1);
        Run(1);
        Assert.NotEqual(0, offset().magnitude);
        for (int i = 0; i < 50; i++)
        {
            Run(1);
            // With amount 1 neither axis of the offset goes past 1, and 60 more frames bring it
            // back to exactly zero.
            Assert.InRange(Math.Max(Math.Abs(offset().x), Math.Abs(offset().y)), 0, 1);
        }
        Run(60);
        Assert.Equal(0, offset().magnitude);

        // A weaker call leaves the stronger shake running past where the weaker one would end.
        control.screenShake(2);
        Run(10);
        // Called 10 frames into a strength-2 shake; 140 frames later the camera is still shaking.
        control.screenShake(1);
        Run(140);
        Assert.NotEqual(0, offset().magnitude);
    }

    [Fact]
    public void ButtonsLoadALevelTogglePopUpsAndQuit()
    {
        // Each button is called directly, with no frame run.
        var buttons = new GameObject("Buttons", typeof(ButtonsScript)).GetComponent<ButtonsScript>();
        buttons.NextLevel(3);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        var image = new GameObject("Image");
        image.SetActive(false);
        buttons.PopUp(image);
        Assert.True(image.activeInHierarchy);
        buttons.PopUp(image);
        Assert.False(image.activeInHierarchy);
        bool quit = false;
        Action onQuit = () => quit = true;
        // Quit is observed through the quitting event. The handler is removed again so later tests
        // do not see it.
        Application.quitting += onQuit;
        buttons.Quit();
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void TheOldControllerSpeedsUpToMaxSpeedAndSlowsToAStop()
    {
        var body = new GameObject("Old player", typeof(Rigidbody2D), typeof(OldPlayerController)).GetComponent<Rigidbody2D>();
        var controller = body.GetComponent<OldPlayerController>();
        controller.AccelForce = 10;
        controller.DecelForce = 2;
        controller.MaxSpeed = 3;
        // D and W together push diagonally. Speed never passes MaxSpeed 3 (allowing a little float
        // slack) and ends within 0.1 of it.
        Input.Press(KeyCode.D);
        Input.Press(KeyCode.W);
        for (int i = 0; i < 100; i++)
        {
            Run(1);
            Assert.InRange(body.velocity.magnitude, 0, 3.0001f);
        }
        Assert.InRange(body.velocity.magnitude, 2.9f, 3);
        Input.Release(KeyCode.D);
        Input.Release(KeyCode.W);
        float last = body.velocity.x;
        // Once the keys are released, the x velocity falls frame by frame without going negative
        // and reaches exactly zero within 100 frames.
        for (int i = 0; i < 100; i++)
        {
            Run(1);
            Assert.InRange(body.velocity.x, 0, last);
            last = body.velocity.x;
        }
        Assert.Equal(Vector2.zero, body.velocity);
    }
}
