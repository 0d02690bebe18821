/*
 * Spins the object about its local forward axis at m_rotSpeed degrees per second, starting from a
 * random angle.
 */
using UnityEngine;

public class PTRotateObject : MonoBehaviour {
    [SerializeField]
    private float m_rotSpeed = 25.0f;

    void Awake()
    {
        transform.Rotate(Vector3.forward, Random.Range(0.0f, 360.0f));
    }
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(Vector3.forward, Time.deltaTime * m_rotSpeed);
	}
}
