/*
 * Keeps this object 15 units left of its parent mesh's left bounds edge, repositioning it about
 * every 0.3 seconds.
 */
using System.Collections;
using UnityEngine;

public class CShopCoinPositionFixer : MonoBehaviour
{
	private float timer;
	
	public CShopCoinPositionFixer () {
	}
		
	void Start () {
	}
	
	void Update () {
		timer += Time.deltaTime;
		if(timer > 0.3f) {
			timer = 0;
			MeshRenderer meshR = transform.parent.GetComponent<MeshRenderer>();
			Vector3 offset = new Vector3(meshR.bounds.extents.x,0,0);
			// Center minus x extent is the bounds' minimum x, so center x 40, extent 10 gives 30,
			// then 15.
			Vector3 pos = meshR.bounds.center - offset;
			pos.x -= 15f;
			transform.position = pos;		
		}
	}

	/// <summary>
	/// Same placement, repeated every 0.3 seconds when run as a coroutine.
	/// </summary>
	private IEnumerator UpdatePos() {
		while (true) {
			MeshRenderer meshR = transform.parent.GetComponent<MeshRenderer>();
			Vector3 offset = new Vector3(meshR.bounds.extents.x,0,0);
			Vector3 pos = meshR.bounds.center - offset;
			pos.x -= 15f;
			transform.position = pos;
			yield return new WaitForSeconds(0.3f);
		}
	}
}
