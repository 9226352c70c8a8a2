using UnityEngine;
using UnityEngine.UI;

public class HitEffect : MonoBehaviour
{
    private Image img;

    // Start is called before the first frame update
    void Start()
    {
        img = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Alpha drops by one per second, so the overlay fades out.
        img.color = new Color(img.color.r, img.color.g, img.color.b, 
            img.color.a - Time.deltaTime);
    }

    public void Hit()
    {
        // From 0.2 alpha, the flash fades out in about 0.2 seconds.
        img.color = new Color(img.color.r, img.color.g, img.color.b, .2f);
    }
}
