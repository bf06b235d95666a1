using UnityEngine;

public class VBulletRotate : MonoBehaviour
{
    PlayerController target;
    // Start is called before the first frame update
    void Start()
    {
        target = FindObjectOfType<PlayerController>();
        // Turns the shot once at spawn so its up axis faces the player; it never turns again.
        Vector3 Diff = target.transform.position - transform.position;
        transform.rotation = Quaternion.LookRotation(Vector3.forward, Diff);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
