/*
 * Makes a bird fly away, with a sound and a Fly animation, when the player touches it, then
 * removes it 8 seconds later.
 */
using UnityEngine;

public class BirdController : MonoBehaviour
{
    bool flyAway = false;
    Vector2 destinationPoint;

    public Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        // The destination is chosen once at start: a random whole-number x offset within five
        // units, and 20 units up.
        destinationPoint = new Vector2(transform.position.x + Random.Range(5, -5), transform.position.y + 20f);
    }

    // Update is called once per frame
    void Update()
    {
        if(flyAway)
        {
            // The bird covers about a quarter of the remaining distance per second, so it slows as
            // it nears the destination and is destroyed before arriving.
            transform.position = Vector2.Lerp(transform.position, destinationPoint, Time.deltaTime * 0.25f);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            flyAway = true;
            // The bird is removed 8 seconds after the touch, whether or not it has reached its
            // destination.
            Destroy(gameObject, 8f);

            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.birdFly, 0.6f);
            }

            animator.SetBool("Fly", true);
        }
    }
}
