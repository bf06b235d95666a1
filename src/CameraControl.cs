using UnityEngine;

public class CameraControl : MonoBehaviour
{
    float shakeAmount;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Offset is redrawn every frame within plus or minus shakeAmount, so shake stops once the
        // amount reaches zero.
        this.transform.position =  Camera.main.transform.position + 
            new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);

        if (shakeAmount > 0)
            shakeAmount = Mathf.Clamp(shakeAmount -0.01f, 0, Mathf.Infinity);
    }

    public void screenShake(int amount)
    {
        // A weaker shake never cuts short a stronger one already running.
        if (shakeAmount < amount)
            shakeAmount = amount;
    }
}
