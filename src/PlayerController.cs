/*
 * Drives the player's Rigidbody2D: Update reads input and starts dashes on a mouse click,
 * FixedUpdate applies walking or dashing velocity, and Dead freezes movement and shows the death
 * screen. A dash lasts DashDuration seconds toward the clicked point, then starts a cooldown that
 * Update counts down. DamageDetection reads the public dashing flag to decide parries.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    List<AudioSource> dashes = new List<AudioSource>();

    public Camera Camera;
    public float MoveSpeed;
    public float DashSpeed;
    public float DashDuration;
    public float DashCooldownDuration;
    float dashtime;


    float horizontal;
    float vertical;

    public bool dashing;
    float dashCooldown;

    bool firstDashFrame;
    Vector2 dashDirection;

    Vector3 mousePosition;
    Rigidbody2D rb;

    public Animator anim;

    public AudioSource dash0, dash1, dash2;

    public bool dead;
    public GameObject deathUI;
    // Start is called before the first frame update
    void Start()
    {
        dead = false;
        dashes.Add(dash0);
        dashes.Add(dash1);
        dashes.Add(dash2);
        rb = this.GetComponent<Rigidbody2D>();
        deathUI.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        anim.SetBool("Dead", dead);

        horizontal = Input.GetAxis("Horizontal");
        vertical = Input.GetAxis("Vertical");

        if (!dead)
        {
            // A new dash needs no dash in progress and an expired cooldown. The click position is
            // stored here but only turned into a direction in the next FixedUpdate.
            if (Input.GetMouseButtonDown(0) && !dashing && dashCooldown <= 0)
            {
                mousePosition = Camera.ScreenToWorldPoint(Input.mousePosition);
                firstDashFrame = true;
                dashing = true;
                anim.SetBool("Dashing", true);
                dashtime = DashDuration;
                // Integer Random.Range excludes its upper bound, so one of the three dash sounds
                // is picked.
                dashes[Random.Range(0, dashes.Count)].Play();
            }
        }


        if (dashCooldown > 0)
            dashCooldown -= Time.deltaTime;

        anim.SetFloat("Horizontal", horizontal);
        anim.SetFloat("Vertical", vertical);
    }

    private void FixedUpdate()
    {
        if (!dead)
        {
            // Walking sets velocity directly along the facing, so movement starts and stops
            // instantly. During a dash this branch zeroes velocity, and the dash block below then
            // overrides it.
            if ((horizontal != 0 || vertical != 0)&& !dashing)
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(-horizontal, vertical) * Mathf.Rad2Deg));
                rb.velocity = (Vector2)transform.up * MoveSpeed;
            }
            else
            {
                rb.velocity = Vector2.zero;
            }


            if (dashing)
            {
                if (firstDashFrame)
                {
                    firstDashFrame = false;
                    // The direction is captured once per dash, so the dash keeps a straight line
                    // even as the body moves.
                    dashDirection = new Vector2(mousePosition.x - transform.position.x, mousePosition.y - transform.position.y);
                }
                transform.up = dashDirection;
                rb.velocity = (Vector2)transform.up * DashSpeed;
                dashtime -= Time.deltaTime;

                if (dashtime <= 0)
                {
                    dashing = false;
                    anim.SetBool("Dashing", false);
                    dashCooldown = DashCooldownDuration;
                }
            }
        }
        else
            rb.velocity = Vector2.zero;
    }

    public void Dead()
    {
        dead = true;
        deathUI.SetActive(true);
    }
}
