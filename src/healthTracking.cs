using System;
using System.Collections.Generic;
using UnityEngine;

public class healthTracking : MonoBehaviour
{
    public int maxHealth = 5;
    public UnityEngine.Object hp;

    public UnityEngine.Canvas canvas;
    List<GameObject> UI = new List<GameObject>();
    int health;

    public PlayerController player;

    AudioSource Audio;
    // Start is called before the first frame update
    void Start()
    {
        health = maxHealth;
        for(int i = 0; i < maxHealth; i++)
        {
            // Icons sit 0.5 units apart starting at x = -7, so five icons span -7 to -5.
            UI.Add(Instantiate(hp, new Vector3(i * 0.5f -7, 4, 0), Quaternion.identity, canvas.transform) as GameObject);
        }
        Audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (health <= 0)
            player.Dead(); 
    }

    public void damageTaken()
    {
        // Decrement first so UI[health] is the icon for the heart just lost, such as index 4 when
        // going from 5 to 4.
        health--;
        UI[health].GetComponent<Animator>().SetBool("Damage", true);
        Audio.Play();
    }

    public void healing()
    {
        // At full health there is no lost heart to restore.
        if (health >= maxHealth)
            return;
        // Uses the index before increment, restoring the icon for the heart being regained.
        UI[health].GetComponent<Animator>().SetBool("Damage", false);
        health++;
    }
}
