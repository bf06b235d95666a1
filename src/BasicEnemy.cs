/*
 * Shoots a bullet at its target every secsBetweenShots seconds and loses one health for each
 * player-owned projectile that enters its trigger. At zero health it may drop meat, plays its
 * death sound and particles, then destroys itself.
 */
using UnityEngine;

public class BasicEnemy : MonoBehaviour
{
    public Transform target;
    public float secsBetweenShots;
    public Object bulletOriginal;
    float bulletTimer;
    public float health;
    public GameObject meat;
    public AudioSource shootSound, deathSound;
    public ParticleSystem deathParticles;

    // Start is called before the first frame update
    void Start()
    {
        bulletTimer = secsBetweenShots;
    }

    // Update is called once per frame
    void Update()
    {
        bulletTimer -= Time.deltaTime;

        // The copy is cast to GameObject, so bulletOriginal must be a GameObject that carries a
        // Bullet. The direction is normalized, so only the bullet's velocity sets its speed.
        if(bulletTimer <= 0)
        {
            ((GameObject)Instantiate(bulletOriginal, transform.position, 
                Quaternion.identity)).GetComponent<Bullet>().
                direction = (target.position - transform.position).normalized;
            bulletTimer = secsBetweenShots;
            shootSound.Play();
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Get hit by bullet
        if (collision.gameObject.CompareTag("Projectile")
            && collision.gameObject.GetComponent<Bullet>().owner == "Player")
        {
            collision.gameObject.GetComponent<Bullet>().Dissipate();
            health--;

            if(health <= 0)
            {
                // Integer Random.Range returns 0, 1 or 2, so meat drops on two of three deaths.
                if (Random.Range(0, 3) >= 1)
                    Instantiate(meat, transform.position, Quaternion.identity);
                deathSound.Play();
                deathParticles.transform.position = this.transform.position;
                deathParticles.Play();
                Destroy(this.gameObject);
            }

        }
    }
}
