/*
 * Cycles the object through the teleportSpaces positions in order, wrapping back to the first, and
 * plays a sound on every jump once each interval of teleportTimer seconds ends.
 */
using UnityEngine;

public class CrystalBallTeleportScript : MonoBehaviour
{
    public Transform[] teleportSpaces;
    int currentSpace;
    public float teleportTimer = 5;
    float holdTimer;


    public AudioSource teleportSound;

    // Start is called before the first frame update
    void Start()
    {
        currentSpace = 0;
        transform.position = teleportSpaces[currentSpace].position;
        // holdTimer keeps the configured interval, because Update counts teleportTimer itself down
        // and restores it from here after each jump.
        holdTimer = teleportTimer;
    }

    // Update is called once per frame
    void Update()
    {
        teleportTimer -= Time.deltaTime;
        if (teleportTimer <= 0)
        {
            teleportSound.Play();
            // With three spaces, index 2 fails this test and wraps to 0.
            if (currentSpace + 1 < teleportSpaces.Length)
            { 
                currentSpace += 1;
                transform.position = teleportSpaces[currentSpace].position;
            }
            else
            {
                currentSpace = 0;
                transform.position = teleportSpaces[currentSpace].position;
            }
            teleportTimer = holdTimer;
        }
    }
}
