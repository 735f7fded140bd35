/*
 * Shows a hint ten seconds after start, popping it in with a shrinking scale and fade-in, and when
 * the Hero enters the trigger, boosts the game start, spawns a jump effect and plays the jump
 * animation.
 */
using UnityEngine;

using DG.Tweening;

public partial class CStartLine : MonoBehaviour {

	public Transform hintWords;
	float counting;
	void Start () {

		StartCoroutine (StartAnim ());
	}

	void Update () {
	
		if (counting>=0 && hintWords!=null) {

			counting += Time.deltaTime;
			if(counting>10){
				// Setting counting to -1 fails the check above, so the hint appears once.
				counting = -1f;
				float scaleX = hintWords.localScale.x;
				hintWords.gameObject.SetActive(true);


				CanvasGroup cg = hintWords.GetComponent<CanvasGroup>();
				cg.alpha = 0f;

				// Starts at three times its size and eases back, e.g. 0.5 grows to 1.5 then tweens
				// to 0.5 over 0.3 seconds.
				hintWords.localScale = 3f*new Vector2(scaleX,scaleX);
				hintWords.DOScale(scaleX,0.3f).SetEase(Ease.OutBack);
				
				DOTween.To(()=>cg.alpha, x=> cg.alpha = x, 1, 0.3f);
			}
		}
		


	}

	

	void OnTriggerEnter2D(Collider2D other) {
		
		if (other.tag == "Hero") {
			CGameController.Instance().GameStartBoostCube();
			// Disabling the component stops Update, so the hint timer halts once the hero arrives.
			this.enabled = false;
			CGameController.Instance().generateHugeJumpParAt(other.transform.position);

			Animator anim = transform.FindChild("lope").GetComponent<Animator>();
			anim.SetTrigger("jump");
		}
	}

}
