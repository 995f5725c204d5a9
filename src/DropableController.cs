using UnityEngine;

public class DropableController : MonoBehaviour {

	private Rigidbody2D _rigidbody;
	// Use this for initialization
	void Start () {
		this._rigidbody = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "Player") {
			// Only the first player contact changes anything; later contacts set the same value.
			this._rigidbody.gravityScale = 5;
		}
	}
}
