using UnityEngine;
using UnityEngine.SceneManagement;

public class DoorScript : MonoBehaviour
{
    public int nextLevel;

    public GameObject[] enemies;
    public bool keyDoor;
    public Key matchingKey;

    int index;
    int aliveCount;

    bool allEnemiesDead;

    Animator anim;

    public AudioSource doorOpenSFX;
    // Start is called before the first frame update
    void Start()
    {
        aliveCount = enemies.Length;
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Opens when all enemies are gone and, on a key door, only once the key is picked up.
        if (allEnemiesDead && ((keyDoor && matchingKey.key) || !keyDoor))
        {
            // Plays once, on the frame the door goes from closed to open.
            if (!anim.GetBool("DoorOpens"))
                doorOpenSFX.Play();
            anim.SetBool("DoorOpens", true);
        }
        else
        {
            anim.SetBool("DoorOpens", false); 
        }
        // Enemies are checked in array order, at most one per frame; a destroyed enemy is only
        // counted once every earlier one is also destroyed.
        if (index < enemies.Length && enemies[index] == null)
        {
            index++;
            aliveCount--;
        }
        allEnemiesDead = (aliveCount <= 0);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Entry uses the same conditions as the opening animation, so the player passes only
            // through an open door.
            if (allEnemiesDead)
            {
                if ((keyDoor && matchingKey.key) || !keyDoor)
                    SceneManager.LoadScene(nextLevel);
            }
        }
    }
}
