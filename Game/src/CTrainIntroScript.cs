/*
 * Stops the jump and electric particle systems when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class CTrainIntroScript : MonoBehaviour {

	public Text trainText;
	public Text title1,title2;
	public Transform greatTextTransform;
	public ParticleSystem electricPar;
	public ParticleSystem jumpPar;
	void Start () {
		jumpPar.Stop ();
		electricPar.Stop ();
	}
	
	void Update () {
	
	}
}
