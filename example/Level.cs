// The first level as its scene would hold it, built in code with each script's fields set as the
// scene sets them. The example plays it and the tests reuse it.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds every object in the constructor, and each GameObject joins the Host scene as it is made.
/// A new Level therefore needs an empty scene, which the tests clear first, and Host.Frame then
/// runs its scripts. The public fields are handles that the example and the tests read and change.
/// </summary>
public class Level
{
    public Camera camera;
    public Canvas canvas;
    public GameObject player, bullet, meat;
    public PlayerController controller;
    public DamageDetection damage;
    public healthTracking hearts;
    public BasicEnemy shooter;
    public SlimeMovement slime;
    public Key key;
    public DoorScript door;
    public CrystalBallTeleportScript ball;

    public Level()
    {
        // Camera.main looks for the MainCamera tag. The camera sits at z -10 and
        // ScreenToWorldPoint adds its position, so a click at (3, 4) lands on the world point (3,
        // 4, -10).
        camera = Make("Main Camera", "MainCamera", 0, 0, typeof(Camera)).GetComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        Make("Camera shake", "Untagged", 0, 0, typeof(CameraControl));
        canvas = Make("Canvas", "Untagged", 0, 0, typeof(Canvas)).GetComponent<Canvas>();

        // The player starts at the origin, and the shooter, slime, key and door positions below
        // are measured from there.
        player = Make("Player", "Player", 0, 0, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer),
            typeof(Animator), typeof(PlayerController), typeof(DamageDetection));
        controller = player.GetComponent<PlayerController>();
        controller.Camera = camera;
        controller.MoveSpeed = 3;
        controller.DashSpeed = 12;
        controller.DashDuration = 0.25f;
        controller.DashCooldownDuration = 0.5f;
        controller.dash0 = Sound("Dash 0");
        controller.dash1 = Sound("Dash 1");
        controller.dash2 = Sound("Dash 2");
        controller.anim = player.GetComponent<Animator>();
        controller.deathUI = new GameObject("Death UI");

        hearts = Make("Hearts", "Untagged", 0, 0, typeof(AudioSource), typeof(healthTracking)).GetComponent<healthTracking>();
        // This is only the prefab. After one frame the tests find five Animator copies parented to
        // the canvas, which Hearts counts.
        hearts.hp = Host.Prefab(new GameObject("Heart", typeof(Animator)));
        hearts.canvas = canvas;
        hearts.player = controller;
        damage = player.GetComponent<DamageDetection>();
        damage.health = hearts;
        damage.heal = Sound("Heal");
        damage.parrySFX = Sound("Parry");
        damage.sprite = player.GetComponent<SpriteRenderer>();

        // Make puts the bullet in the scene and Prefab takes it out again, so the template never
        // gets Start, Update or contacts. Only its Instantiate copies fly, and they keep these
        // field values.
        bullet = Host.Prefab(Make("Bullet", "Projectile", 0, 0, typeof(CircleCollider2D), typeof(Bullet), typeof(VBulletRotate)));
        Trigger(bullet, 0.2f);
        var shot = bullet.GetComponent<Bullet>();
        shot.damage = 1;
        // Shots start as the enemy's. A parry changes the owner to Player, and only a Player shot
        // kills an enemy.
        shot.owner = "Enemy";
        shot.velocity = 4;
        shot.timer = 5;
        meat = Host.Prefab(Make("Meat", "Healing", 0, 0, typeof(CircleCollider2D)));
        Trigger(meat, 0.3f);
        // Six units right of the player. With health 1, a single player shot kills it.
        shooter = Make("Shooter", "Enemy", 6, 0, typeof(CircleCollider2D), typeof(BasicEnemy)).GetComponent<BasicEnemy>();
        shooter.target = player.transform;
        shooter.secsBetweenShots = 1.5f;
        shooter.bulletOriginal = bullet;
        shooter.health = 1;
        shooter.meat = meat;
        shooter.shootSound = Sound("Shoot");
        shooter.deathSound = Sound("Enemy death");
        shooter.deathParticles = new GameObject("Death particles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        // Five units left of the player, inside the three-to-six-unit band in which it chases, so
        // it moves from the first frames.
        slime = Make("Slime", "Enemy", -5, 0, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SlimeMovement)).GetComponent<SlimeMovement>();

        key = Make("Key", "Untagged", 6, 3, typeof(CircleCollider2D), typeof(Key)).GetComponent<Key>();
        Trigger(key.gameObject, 0.3f);
        key.pickupSFX = Sound("Key pickup");
        // Neither this collider nor the player's is a trigger, so the player's touch arrives as
        // OnCollisionEnter2D.
        door = Make("Door", "Untagged", 9, 0, typeof(CircleCollider2D), typeof(Animator), typeof(DoorScript)).GetComponent<DoorScript>();
        door.nextLevel = 2;
        // The door waits for every listed enemy to be destroyed. Because keyDoor is set, it also
        // waits for this key to be taken.
        door.enemies = new[] { shooter.gameObject };
        door.keyDoor = true;
        door.matchingKey = key;
        door.doorOpenSFX = Sound("Door open");

        ball = new GameObject("Crystal ball", typeof(CrystalBallTeleportScript)).GetComponent<CrystalBallTeleportScript>();
        // Three spaces at y 4, at x -4, 0 and 4. The ball visits them in this order and then
        // starts again at -4.
        ball.teleportSpaces = new[] { -4, 0, 4 }.Select(x => Make("Space", "Untagged", x, 4).transform).ToArray();
        ball.teleportTimer = 2;
        ball.teleportSound = Sound("Teleport");
    }

    // The hearts on the canvas that are not marked as lost.
    public int Hearts() => Object.FindObjectsOfType<Animator>().Count(a => a.transform.parent == canvas.transform && !a.GetBool("Damage"));

    /// <summary>
    /// The tag is set after the GameObject constructor has already added the object to the scene,
    /// and z is always 0.
    /// </summary>
    public static GameObject Make(string name, string tag, float x, float y, params Type[] components)
    {
        var gameObject = new GameObject(name, components) { tag = tag };
        gameObject.transform.position = new Vector3(x, y);
        return gameObject;
    }

    /// <summary>
    /// Each sound gets its own object, so every isPlaying can be checked on its own.
    /// </summary>
    public static AudioSource Sound(string name) => new GameObject(name, typeof(AudioSource)).GetComponent<AudioSource>();

    /// <summary>
    /// Makes contacts arrive as OnTriggerEnter2D on both sides. The object must already have a
    /// CircleCollider2D, since GetComponent gives null otherwise.
    /// </summary>
    public static void Trigger(GameObject gameObject, float radius)
    {
        var collider = gameObject.GetComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.radius = radius;
    }
}
