using UnityEngine;

public class Key : MonoBehaviour
{
    public bool key;
    public AudioSource pickupSFX;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the player takes the key, and the object is then hidden so it fires only once.
        if (!collision.gameObject.CompareTag("Player"))
            return;
        key = true;
        pickupSFX.Play();
        this.gameObject.SetActive(false);
    }
}
