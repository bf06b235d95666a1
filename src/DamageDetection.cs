/*
 * Routes both trigger and solid collisions through one handler that decides what touching an
 * enemy, projectile or healing pickup does to the player. A projectile hitting a player who is not
 * dashing grants one second of invincibility, while a dashing player parries it instead. Update
 * counts that invincibility down and shows a quarter-second red flash after each hit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DamageDetection : MonoBehaviour
{
    public healthTracking health;
    public AudioSource heal;

    private float invincibility;

    public SpriteRenderer sprite;

    bool flickeringRed = false;
    float flickeringTimer = 0.25f;

    public AudioSource parrySFX;

    private void ProcessCollision(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
        {
            if(invincibility <= 0)
            {
                health.damageTaken();
                flickeringRed = true;
            }
        }
        else if (collision.gameObject.CompareTag("Projectile"))
        {
            // Dashing takes priority over invincibility: a parry happens whether or not the
            // invincibility window is still running.
            if (!this.GetComponent<PlayerController>().dashing)
            {
                if (invincibility <= 0)
                {
                    health.damageTaken();
                    collision.gameObject.GetComponent<Bullet>().Dissipate();
                    invincibility = 1;
                    flickeringRed = true;
                }
            }
            else
            {
                parrySFX.Play();
                collision.gameObject.GetComponent<Bullet>().Parried(this.GetComponent<Rigidbody2D>());
            }
            
        }

        if(collision.gameObject.CompareTag("Healing"))
        {
            health.healing();
            heal.Play();
            Destroy(collision.gameObject);
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        ProcessCollision(collision);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Solid collisions pass the other object's Collider2D so the same tag checks apply.
        ProcessCollision(collision.gameObject.GetComponent<Collider2D>());
    }

    // Update is called once per frame
    void Update()
    {
        if (invincibility > 0)
            invincibility -= Time.deltaTime;

        if (flickeringRed)
        {
            flickeringTimer -= Time.deltaTime;
            sprite.color = Color.red;
            // When the flash ends, its timer resets to 0.25 seconds, ready for the next hit.
            if (flickeringTimer < 0)
            {
                flickeringRed = false;
                flickeringTimer = 0.25f;
            }
        }
        else
        {
            sprite.color = Color.white;
        }
    }
}
