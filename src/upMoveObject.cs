using UnityEngine;

/// <summary>
/// Rises at speed units per second and destroys itself after deadTime seconds.
/// </summary>
public class upMoveObject : MonoBehaviour {
    //1秒で1.4区画動作
    public float deadTime=4;
    public float speed=3;
	// Use this for initialization
	void Start () {
        Invoke("Dead", deadTime);
    }
	void Dead()
    {
        Destroy(gameObject);
    }
	// Update is called once per frame
	void Update () {
        transform.position += new Vector3(0, speed * Time.deltaTime, 0);
    }
}
