/*
 * Tweens a fork from one point to another, wobbles its bone, plays a fall sound and then turns off
 * its polygon collider. Touching an object tagged "Hero" ends in one of three ways: a miss (random
 * anti roll or an active anti-fork skill), a helmet block, or game over. The hitted flag keeps a
 * second contact from applying the hit again.
 */
using UnityEngine;
using DG.Tweening;

public class CFork : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	}
	public Transform bone;
	public bool hitted;

	/// <summary>
	/// The position is set before the tween so the move always starts at from. The steps run 0.1 s
	/// wait, 0.7 s move, two 0.1 s punch loops and a 0.1 s wait, so the collider goes off about 1.1
	/// s after the call.
	/// </summary>
	public void Stab(Vector2 from,Vector2 to)
	{
		transform.position = from;

		Sequence mySequence = DOTween.Sequence();
		mySequence.AppendInterval(.1f);
		mySequence.Append (transform.DOMove (to,.7f).SetEase(Ease.OutQuint));
		mySequence.Append(bone.DOPunchRotation (new Vector3 (0, 0, -10), .1F, 10).SetLoops(2,LoopType.Yoyo));
		mySequence.AppendCallback (()=>{
			AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().forkFall,transform.position);
		});
		mySequence.AppendInterval(.1f);
		mySequence.AppendCallback (()=>{
			GetComponent<PolygonCollider2D>().enabled = false;
		});

	}
	void OnCollisionEnter2D (Collision2D other) {
		if(other.collider.gameObject.tag == "Hero" && !PersistentSingleton<CLogicController>.Instance.DEBUG_GODLIKE && !hitted)
		{
			CCube player = other.collider.gameObject.GetComponent<CCube> ();
			if(CGameController.Instance().ShouldRandomAnti())
			{
				hitted = true;
				CGameController.Instance ().createBlcokEffect (CGameController.Instance ().cube.transform.position, "MISS!");
				this.enabled = false;
				return;
			}
			if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.ANTI_FORK)
			{
				hitted = true;
				CGameController.Instance ().createBlcokEffect (CGameController.Instance ().cube.transform.position, "MISS!");
				this.enabled = false;
				return;
			}
			// HitOnce runs in both branches, but only the branch without helmet protection ends
			// the game.
			if (player.helmetProtectionNum > 0) {
				CGameController.Instance ().createBlcokEffect (CGameController.Instance ().cube.transform.position, "BLOCK!");
				player.HitOnce ();

			} else {

				player.HitOnce ();
				player.canControl = false;

				player.Burn ();
				player.gameObject.layer = 12;

				player.RandomBounce ();
				CGameController.Instance ().GameOver ();
			}
			hitted = true;
			this.enabled = false;
		}

	}

	/// <summary>
	/// Does the same work as the sequence's first callback.
	/// </summary>
	void fx()
	{
		AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().forkFall,transform.position);
	}
	void fy(){
		GetComponent<PolygonCollider2D>().enabled = false;
	}
}
