/*
 * Moves itself along direction at velocity each frame until its lifetime timer runs out or it
 * enters a wall trigger, and becomes a player bullet when parried.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float damage;

    public string owner;

    public Vector3 direction;

    public float velocity;

    public float timer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += direction * velocity * Time.deltaTime;
        timer -= Time.deltaTime;
        if (timer <= 0) 
        {
            Dissipate();
        }
    }

    public void Dissipate()
    {
        Destroy(this.gameObject);
    }

    public void Parried(Rigidbody2D player)
    {
        owner = "Player";
        // The parrying body's current velocity becomes the new speed and heading, so the bullet
        // flies wherever the player was moving.
        velocity = player.velocity.magnitude;
        direction = player.velocity.normalized;
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Walls")
        {
            Dissipate();
        }
    }
}
