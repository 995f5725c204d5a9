/*
 * Spins the coin's child sprite and pulls the coin toward the player after it enters a MagnetRange
 * trigger. Touching the Player tag scores one coin, plays the coin sound if enabled and destroys
 * the coin.
 */
using UnityEngine;

public class CoinController : MonoBehaviour {

	public GameObject coinSprite;
	private Transform coinSpriteTransform;
	private bool translateToPlayer;
	private Transform player;
	private int rotationAngle = 180;

	public float translationSpeed = 20;
	// Use this for initialization
	void Start () {
		player = FindObjectOfType<PlayerController>().gameObject.transform;
		coinSprite = this.transform.GetChild(0).gameObject;
		coinSpriteTransform = coinSprite.transform;
		// The integer Range excludes its maximum, so the spin speed is 180 to 199 degrees per
		// second.
		rotationAngle = UnityEngine.Random.Range(180, 200);
	}
	
	// Update is called once per frame
	void Update () {
		coinSpriteTransform.RotateAround(coinSpriteTransform.position, Vector3.up, rotationAngle * Time.deltaTime);
		if (translateToPlayer) {
			// translationSpeed grows by one each frame, so the Lerp factor rises, for example 20 ×
			// 0.016 = 0.32, until it reaches 1 and the coin lands on the player.
			this.transform.position = Vector3.Lerp (this.transform.position, player.position, translationSpeed++ * Time.deltaTime);
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "Player") {
			ScoreManager.instance.IncrementCoinScore(1);
			if(AudioManager.instance.audioData.isSFXOn){
				AudioManager.instance.PlaySFX (AudioManager.instance.coin);
			}
			Destroy (this.gameObject);
		}
		if (collision.gameObject.tag == "MagnetRange") {
			this.translateToPlayer = true;
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		
	}
}
