/*
 * Scrolls and recycles the near background layers behind the player and adds a depth-based
 * parallax effect during jumps. It reads the parent PlayerController's state every frame. The near
 * holder slides left while the player is not idle. When the player gets far enough past the last
 * near layer, a new layer is added ahead and the oldest is destroyed, so only two tracked layers
 * are kept. Jumping eases both holders 10 units deeper in z, and running eases them back to their
 * starting z.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    PlayerController player;

    public GameObject nearLayersHolder;
    public GameObject farthestLayersHolder;

    public float speed = 2f;
    public float nearLayerZ;
    public float farthestLayerZ;
    public float spawnDistance = 50f;

    public GameObject firstNearLayer;
    public GameObject lastNearLayer;
    public float nearLayerDistance;
    public GameObject nearLayer;

    Transform playerTransform;

    // Start is called before the first frame update
    void Start()
    {
        player = transform.parent.GetComponent<PlayerController>();
        nearLayerZ = nearLayersHolder.transform.position.z;
        farthestLayerZ = farthestLayersHolder.transform.position.z;
        // This is the spacing between the two starting near layers. For example, layers at x = 0
        // and x = 40 give 40, which is the step used for each new layer.
        nearLayerDistance = lastNearLayer.transform.position.x - firstNearLayer.transform.position.x;

        playerTransform = player.gameObject.transform;
    }

    // Update is called once per frame
    void Update()
    {
        // All movement runs only when Time.timeScale is exactly 1, so a paused or slowed game
        // freezes the background.
        if(Time.timeScale == 1f)
        {
            // For example, with spawnDistance 50, the last layer at x 40 and the player at x 90,
            // the gap is 50, so a layer is placed at x 80. The layer at x 0 is destroyed, the
            // first layer becomes the one at 40 and the last becomes the one at 80.
            if (playerTransform.position.x - lastNearLayer.transform.position.x >= spawnDistance)
            {
                GameObject temp = Instantiate(nearLayer, new Vector3(lastNearLayer.transform.position.x + nearLayerDistance, lastNearLayer.transform.position.y, lastNearLayer.transform.position.z), Quaternion.identity);
                // Setting transform.parent keeps the world position, so the new layer stays where
                // it was placed even though the holder has moved.
                temp.transform.parent = nearLayersHolder.transform;

                Destroy(firstNearLayer);

                firstNearLayer = lastNearLayer;
                lastNearLayer = temp;
            }

            if (player.currentPlayerState != PlayerStates.PLAYER_IDLE)
            {
                nearLayersHolder.transform.position -= Vector3.right * Time.deltaTime * speed;
            }

            if (player.currentPlayerState == PlayerStates.PLAYER_JUMPING_ON_AIR)
            {
                JumpParallexEffect(nearLayersHolder, nearLayerZ + 10);

                JumpParallexEffect(farthestLayersHolder, farthestLayerZ + 10);
            }
            else if (player.currentPlayerState == PlayerStates.PLAYER_RUNNING)
            {
                JumpParallexEffect(nearLayersHolder, nearLayerZ);

                JumpParallexEffect(farthestLayersHolder, farthestLayerZ);
            }
        }
        

        
    }

    /// <summary>
    /// Each call moves z 1% of the remaining gap toward the target, per frame. For example, z 0
    /// with target 10 becomes 0.1 after one frame, so the speed depends on the frame rate.
    /// </summary>
    public void JumpParallexEffect(GameObject obj, float targetDistance)
    {
        obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, Mathf.Lerp(obj.transform.position.z, targetDistance, 0.01f));
    }
}
