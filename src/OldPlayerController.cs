/*
 * Steers a Rigidbody2D by turning it to face the input direction and pushing it forward while any
 * movement key is held. It then caps the speed and bleeds each velocity axis toward zero every
 * frame.
 */
using UnityEngine;

public class OldPlayerController : MonoBehaviour
{
    public float AccelForce;
    public float DecelForce;
    public float MaxSpeed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        bool up = Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow);
        bool left = Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow);
        bool down = Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow);
        bool right = Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow);
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        // Atan2(-horizontal, vertical) gives the angle whose up vector matches the input: right
        // (1, 0) yields -90 degrees, so transform.up points along +x.
        transform.rotation = Quaternion.Euler(new Vector3(0,0,Mathf.Atan2(-horizontal, vertical) * Mathf.Rad2Deg));

        if (up|| down || left || right)
        {
            body.velocity += (Vector2) transform.up * Time.deltaTime * AccelForce;
        }

        if (body.velocity.magnitude > MaxSpeed)
        {
            body.velocity = body.velocity.normalized * MaxSpeed;
        }

        // Each axis moves toward zero by DecelForce times deltaTime and is clamped so it stops at
        // zero instead of reversing. For example, x = 0.05 with a step of 0.1 becomes 0.
        if (body.velocity != Vector2.zero)
        {
            float x = 0;
            float y = 0;
            if (body.velocity.x > 0)
                x = Mathf.Clamp(body.velocity.x - DecelForce * Time.deltaTime, 0, MaxSpeed);
            if (body.velocity.x < 0)
                x = Mathf.Clamp(body.velocity.x + DecelForce * Time.deltaTime, -MaxSpeed, 0);
            if (body.velocity.y > 0)
                y = Mathf.Clamp(body.velocity.y - DecelForce * Time.deltaTime, 0, MaxSpeed);
            if (body.velocity.y < 0)
                y = Mathf.Clamp(body.velocity.y + DecelForce * Time.deltaTime, -MaxSpeed, 0);

            body.velocity = new Vector2(x, y);
        }
    }

}
