/*
 * Opens the final door once every listed enemy is gone, removing the trap and playing its
 * particles, and shows the end-game screen when the player then touches the door.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrincessDoorScript : MonoBehaviour
{
    public GameObject[] enemies;

    int index;
    int aliveCount;

    bool allEnemiesDead;

    Animator anim;

    public GameObject trap;

    public ParticleSystem trapParticles;

    public GameObject endGameUI;

    // Start is called before the first frame update
    void Start()
    {
        aliveCount = enemies.Length;
        anim = GetComponent<Animator>();
        endGameUI.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Only enemies[index] is checked, so deaths are counted in array order, at most one per
        // frame. A later enemy that dies first is counted only once the earlier ones are gone.
        if (index < enemies.Length && enemies[index] == null)
        {
            index++;
            aliveCount--;
        }
        allEnemiesDead = (aliveCount <= 0);
        if (allEnemiesDead)
        {
            anim.SetBool("DoorOpens", true);
            Destroy(trap);
            trapParticles.transform.position = this.transform.position;
            trapParticles.Play();
        }
        else
            anim.SetBool("DoorOpens", false);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (allEnemiesDead)
                endGameUI.SetActive(true);
        }
    }
}
