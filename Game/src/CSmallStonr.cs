using UnityEngine;

public class CSmallStonr : MonoBehaviour {

	private Rigidbody2D rigibody;
	// Use this for initialization
	void Start () {
		rigibody = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		// This fires only once, because gravityScale becomes 2 and the < 0.5 check then fails.
		if(CGameController.Instance().cube.transform.position.y > transform.position.y && rigibody.gravityScale < 0.5f)
		{
			rigibody.AddForce(new Vector2(Random.Range(-0.1f, 0.1f), 0.15f));
			rigibody.gravityScale = 2;
		}
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
	}
}
