// The start: plays the host's part on the first level with a player's keys and clicks, and prints
// a line each time something in the game changes, until the door loads scene 2.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;

static class Program
{
    static bool clicked;

    static int Main()
    {
        Random.InitState(1);
        var level = new Level();
        var watched = new (string label, Func<string> value)[]
        {
            ("player", () => level.controller.dashing ? "dashes" : level.player.GetComponent<Rigidbody2D>().velocity == Vector2.zero ? "stands" : "walks"),
            ("hearts", () => level.Hearts().ToString()),
            ("shots in flight", () => string.Join(", ", Object.FindObjectsOfType<Bullet>().Select(b => b.owner + "'s"))),
            ("enemies left", () => level.door.enemies.Count(e => e != null).ToString()),
            ("meat on the ground", () => Object.FindObjectsOfType<Collider2D>().Count(c => c.tag == "Healing").ToString()),
            ("key taken", () => level.key.key.ToString()),
            ("door open", () => level.door.GetComponent<Animator>().GetBool("DoorOpens").ToString()),
            ("slime", () => level.slime.GetComponent<Rigidbody2D>().velocity == Vector2.zero ? "waits" : "chases"),
            ("crystal ball at", () => level.ball.transform.position.ToString()),
            ("scene", () => SceneManager.GetActiveScene().buildIndex.ToString()),
        };
        var shown = new string[watched.Length];
        const float deltaTime = 0.02f;
        for (int frame = 1; frame <= 1500 && SceneManager.GetActiveScene().buildIndex != 2; frame++)
        {
            Play(level);
            Host.Frame(deltaTime);
            for (int i = 0; i < watched.Length; i++)
            {
                string value = watched[i].value();
                if (value != shown[i])
                    Console.WriteLine($"{frame * deltaTime,5:0.00}s  {watched[i].label}: {shown[i] = value}");
            }
        }
        return SceneManager.GetActiveScene().buildIndex == 2 ? 0 : 1;
    }

    // What a player does on seeing the screen: walks up a little, takes the first shot, dashes
    // through the next, then picks up the meat if any, the key, and goes to the door.
    static void Play(Level level)
    {
        var position = level.player.transform.position;
        Hold(KeyCode.W, position.y < 1.5f && level.shooter != null);
        if (level.shooter != null)
        {
            var shot = Object.FindObjectsOfType<Bullet>().FirstOrDefault(b => b.owner == "Enemy" && Vector3.Distance(b.transform.position, position) < 2.5f);
            if (level.Hearts() < 5 && shot != null && !clicked)
            {
                Input.Click(shot.transform.position - level.camera.transform.position);
                clicked = true;
            }
            return;
        }
        var meat = Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.tag == "Healing");
        var target = meat != null ? meat.transform.position : !level.key.key ? level.key.transform.position : level.door.transform.position;
        Hold(KeyCode.RightArrow, target.x - position.x > 0.1f);
        Hold(KeyCode.LeftArrow, target.x - position.x < -0.1f);
        Hold(KeyCode.UpArrow, target.y - position.y > 0.1f);
        Hold(KeyCode.DownArrow, target.y - position.y < -0.1f);
    }

    static void Hold(KeyCode key, bool down)
    {
        if (down)
            Input.Press(key);
        else
            Input.Release(key);
    }
}
