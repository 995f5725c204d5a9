/*
 * Keeps the camera at the offset from its target measured at startup, using the object tagged
 * Player when no target is assigned.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    private Vector3 targetDistance;
	public Transform m_Target;
	public float m_XOffset = 0.0f;
	public float m_YOffset = 0.0f;
	public float m_DampTime = 10.0f;
	public float margin = 0.1f;

	void Start () {
		if (m_Target == null)
		{
			m_Target = GameObject.FindGameObjectWithTag("Player").transform;
		}
		targetDistance = m_Target.transform.position - transform.position;
	}

	// Update is called once per frame
	void Update () {
       
    }

	void FixedUpdate() {

	}

	void LateUpdate() {
       
		// A Lerp factor of 1 returns the end point, so the camera snaps to the offset position
		// every frame.
		transform.position = Vector3.Lerp(transform.position , m_Target.transform.position - targetDistance, 1.0f);

	}
}
