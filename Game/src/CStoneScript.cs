/*
 * Moves a spinning stone sideways at a fixed speed, stopping its smoke and destroying itself past
 * either edge. GoFromLeftToRight or GoFromRightToLeft sets its start x and direction. When it hits
 * the Hero during the game state, it explodes and is either blocked (random miss, anti-bomb skill
 * or helmet) or ends the game.
 */
using UnityEngine;

public class CStoneScript : MonoBehaviour {

	float speedPerSec = 3f;
	Vector3 targetPos;
	ParticleSystem smoke;
	public Transform bombPrefab;
	void Start () {
		smoke = GetComponentInChildren<ParticleSystem> ();
	}
	

	void Update () {
		Vector3 p = transform.position;


		// Only the sign of the target x matters: positive moves right, else left. With neither Go
		// method called it stays zero and the stone moves left.
		if (targetPos.x > 0) {
			p.x += speedPerSec * Time.deltaTime;
		} else {
			p.x -= speedPerSec * Time.deltaTime;
		}

		transform.position = p;

		// The limits sit just beyond the start points 4.43 and -4.76, so a new stone is not caught
		// at once. Past them emission stops and the stone is destroyed once its remaining
		// particles are gone.
		if (p.x >= 4.5f || p.x <= -4.8) {
			smoke.emissionRate = 0f;
			if(smoke.particleCount<= 0){
				Destroy (gameObject);
			}
		}

		// One full turn per second.
		transform.Rotate (new Vector3 (0, 0, Time.deltaTime * 360));
	}


	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.collider.tag == "Hero" && !PersistentSingleton<CLogicController>.Instance.DEBUG_GODLIKE) {
			GameObject cam = GameObject.FindGameObjectWithTag ("MainCamera");
			CGameController gc = cam.GetComponent<CGameController> ();

			// Checks run in order and the first match wins; only the last branch ends the game.
			if (gc.state == "game") {
				if(CGameController.Instance().ShouldRandomAnti()){
						Instantiate (bombPrefab,transform.position,Quaternion.identity);
						AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().bombEffect,transform.position);
						CGameController.Instance().createBlcokEffect(CGameController.Instance().cube.transform.position,"MISS!");
						Destroy(gameObject);
				}else if(CSpecialSkills.getCurrentSkillType()== CSpecialSkills.SkillType.ANTI_BOOMS){
						Instantiate (bombPrefab,transform.position,Quaternion.identity);
						AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().bombEffect,transform.position);
						CGameController.Instance().createBlcokEffect(CGameController.Instance().cube.transform.position,"BLOCK!");
						Destroy(gameObject);
				}
				 else if (gc.cube.helmetProtectionNum > 0) {
						CGameController.Instance ().createBlcokEffect (CGameController.Instance ().cube.transform.position, "BLOCK!");
						gc.cube.HitOnce ();

						Instantiate (bombPrefab,transform.position,Quaternion.identity);
						AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().bombEffect,transform.position);
						Destroy(gameObject);
				}else{
						gc.cube.HitOnce();
						gc.cube.Burn();
						gc.cube.RandomBounce();
						gc.GameOver();

						Instantiate (bombPrefab,transform.position,Quaternion.identity);
						AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().bombEffect,transform.position);
						Destroy(gameObject);
				}
			}

		}
	}

	public void GoFromLeftToRight(){
		
		
		float xPos =  -4.76f;
		
		Vector3 p = transform.position;
		p.x = xPos;
		transform.position = p;
		p.x = 4.43f;
		targetPos = p;
	}
	public void GoFromRightToLeft(){
		float xPos =  4.43f;
		
		Vector3 p = transform.position;
		p.x = xPos;
		transform.position = p;
		p.x = -4.76f;
		targetPos = p;
	}
}
