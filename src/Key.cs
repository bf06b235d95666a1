using UnityEngine;

public class Key : MonoBehaviour
{
    public bool key;
    public AudioSource pickupSFX;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Any collider entering sets the key, and the object is then hidden so it fires only once.
        key = true;
        pickupSFX.Play();
        this.gameObject.SetActive(false);
    }
}
