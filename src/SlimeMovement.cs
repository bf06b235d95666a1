/*
 * Moves straight toward the player at enemySpeed while the distance is between 3 and 6 units
 * inclusive, and stands still otherwise.
 */
using UnityEngine;

public class SlimeMovement : MonoBehaviour
{

    private PlayerController player;
    Rigidbody2D rb;

    float distance;

    float aggro = 6;
    float stopDistance = 3;

    public float enemySpeed = 1.25f;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Distance is measured here and used in FixedUpdate. Until the first Update it is zero,
        // which is below stopDistance, so the slime stays still.
        distance = Vector3.Distance(player.transform.position, transform.position);
    }

    private void FixedUpdate()
    {
        if (distance <= aggro && distance >= stopDistance)
        {
            rb.velocity = -(this.transform.position - player.transform.position).normalized * enemySpeed;
        }
        else
        {
            rb.velocity = Vector2.zero;
        }
    }
}
