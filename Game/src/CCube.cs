/*
 * Drives the player character. Start picks the Spine skin and per-character art offsets from the
 * saved selection. Update spins the body while airborne, moves the shadow, zooms and pans the main
 * camera, and handles fly mode and helmet visibility. FixedUpdate applies the horizontal speed set
 * through ChangeSpeedX. OnFloor and CanJump find ground with five short downward rays; CanJump
 * resets the jump count on ground and Jump spends it, so callers that check CanJump first get two
 * jumps per landing. The other public methods tint the body, push it, or use up the helmet on
 * hits.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
/// <summary>
/// C cube.
/// Controller for the player cube.
/// </summary>
public class CCube : MonoBehaviour
{
    /// <summary>
    /// When false, FixedUpdate stops overwriting horizontal velocity, CanJump returns false, the
    /// camera stops panning with velocity x, and landings skip ChangeFilter.
    /// </summary>
    public bool canControl = true;

    /// <summary>
    /// Layers that the OnFloor and CanJump rays report as ground.
    /// </summary>
    public LayerMask				canJumpMask;
    /// <summary>
    /// Jumps made since the last ground contact. Jump increments it, and CanJump zeroes it on
    /// ground and allows a jump while it is below 2.
    /// </summary>
    public int						currentJumpTime;

    public float					jumpSpeed = 10f;
    public float					rotateSpeed = 30f;

    public ParticleSystem			hitParticle;
    public ParticleSystem			smokeParticle;

    public Transform				myBody;
    public Transform				cubeShadow;

    public Transform				flyTransform;
    public Transform				helmet;

    /// <summary>
    /// Hits the helmet can still take. Update shows the helmet while this is above zero, and
    /// HitOnce breaks the helmet when it reaches zero.
    /// </summary>
    public int						helmetProtectionNum = 0;

    public Transform				brokenHelmetPrefab;

    /// <summary>
    /// The camera only eases back to its original size while Time.timeScale is above 0.7 of this
    /// value, which is 0.21.
    /// </summary>
    const float targetTimeScale = 0.3f;

    /// <summary>
    /// Orthographic size captured in Start. Update zooms to 1.1 times this while rising and back to
    /// it otherwise.
    /// </summary>
    float camOriginalSize;

    /// <summary>
    /// Camera position at Start. Update pans x around it and keeps the camera's current y.
    /// </summary>
    Vector3 camOriginalPos;

    float bodyOriginalScale;

	/// <summary>
	/// Jump looks up the selected character here and uses its position to choose sound clips. A
	/// character missing from the list gives -1 and gets the default clips, the same as position 0.
	/// Example: selected 19 sits at index 10, so its first jump loads "Ch11_firstjump".
	/// </summary>
	public static List<int> showingSequence = new List<int>{0,2,3,4,5,1,6,7,8,21,19,11,20,13,14,15,16,12,9,10,17,18};

    Rigidbody2D rigidBody;

    /// <summary>
    /// Horizontal speed from ChangeSpeedX, written into the rigidbody every physics step while
    /// canControl is true.
    /// </summary>
    float _speedX;

    BoxCollider2D collider2d;

    /// <summary>
    /// Set when landing on a PathFollow object. While it is set, further contacts skip the landing
    /// effects until vertical speed exceeds 0.2.
    /// </summary>
    bool onMovePlat;

    void Start()
    {
        rigidBody = GetComponent< Rigidbody2D >();
        collider2d = GetComponent< BoxCollider2D >();

        bodyOriginalScale = myBody.localScale.x;

        SkeletonAnimation sk = myBody.GetComponent< SkeletonAnimation >();
        // Skin names are one-based and zero-padded to two digits: selectedChar 4 gives
        // "character05", and 12 gives "character13".
        int showSelectedChar = PersistentSingleton< CLogicController >.Instance.playerData.selectedChar + 1;
        string charContent = "" + showSelectedChar;
        if (showSelectedChar < 10)
        {
            charContent = "0" + showSelectedChar;
        }

        sk.skeleton.SetSkin("character" + charContent);

        // Baselines for the camera effects in Update are taken once here.
        camOriginalSize = CGameController.Instance().CalculateCamOthoSize();

        camOriginalPos = Camera.main.transform.position;

        UpdateCubeOffsets();

        // HELMET_START begins the run with one helmet hit.
        if (CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.HELMET_START)
        {
            helmetProtectionNum = 1;
        }
    }

    /// <summary>
    /// Applies per-character art offsets. The offset is added to flyTransform's world position and
    /// set as myBody's local position. Characters 3, 5 and 9 also have the "character_eye" slot
    /// made fully transparent. Unlisted characters keep a zero offset and a visible eye. Because
    /// flyTransform is shifted relative to where it is, a second call would shift it again; Start
    /// calls this once.
    /// </summary>
    void UpdateCubeOffsets()
    {
        int selectedChar = PersistentSingleton< CLogicController >.Instance.playerData.selectedChar;

        bool showEye = true;

        Vector2 offset = new Vector2(0f, 0f);

        switch (selectedChar)
        {
            case 3 :
                showEye = false;
                offset = new Vector2(0.016f, -0.031f);
                break;
            case 4 :
                offset = new Vector2(0.0f, -0.073f);
                break;
            case 5 :
                showEye = false;
                offset = new Vector2(0.016f, -0.006f);
                break;
            case 6 :
                offset = new Vector2(0.005f, -0.063f);
                break;
            case 7 :
                offset = new Vector2(0.005f, -0.063f);
                break;
            case 8 :
                offset = new Vector2(0.005f, -0.063f);
                break;
            case 9 :
                showEye = false;
                offset = new Vector2(0.005f, -0.021f);
                break;
            case 10 :
                offset = new Vector2(0.005f, -0.157f);
                break;
            case 11 :
                offset = new Vector2(0.011f, -0.031f);
                break;
            case 12 :
                offset = new Vector2(0.011f, -0.052f);
                break;
            case 13 :
                offset = new Vector2(0.011f, -0.052f);
                break;
            case 14 :
                offset = new Vector2(0.011f, -0.083f);
                break;
            case 15 :
                offset = new Vector2(0.011f, -0.057f);
                break;
            case 16 :
                offset = new Vector2(0.011f, -0.047f);
                break;
            case 17 :
                offset = new Vector2(0.001f, 0.126f);
                break;
            case 18 :
                offset = new Vector2(0.001f, -0.021f);
                break;
            case 19 :
                offset = new Vector2(0.001f, 0.047f);
                break;
            case 20 :
                offset = new Vector2(0.017f, -0.042f);
                break;
            case 21 :
                offset = new Vector2(0.043f, 0f);
                break;
            default :
                break;
        }

        if (!showEye)
        {
            SkeletonAnimation sk = myBody.GetComponent< SkeletonAnimation >();
            Slot eye = sk.skeleton.FindSlot("character_eye");

            eye.a = 0f;
        }

        // Added to the current world position rather than assigned, so the fly object keeps its
        // scene placement and is only nudged by the offset.
        Vector3 tempPos = flyTransform.position;
        tempPos.x += offset.x;
        tempPos.y += offset.y;
        flyTransform.position = tempPos;

        myBody.localPosition = offset;
    }

    void Update()
    {
        // In the air the body turns each frame by five times the speed, in degrees; speed 4 turns
        // it 20 degrees per frame. On ground it snaps upright.
        if (!OnFloor())
        {
            float speed = rigidBody.velocity.magnitude * 5;
            myBody.Rotate(Vector3.forward, speed);
        } else
        {
            myBody.rotation = Quaternion.identity;
        }

        // The shadow copies the body's rotation and sits 0.2 units below it.
        Vector3 shadowPos = myBody.position;
        shadowPos.y -= 0.2f;
        cubeShadow.rotation = myBody.rotation;
        cubeShadow.position = shadowPos;

        // leave moving platform.
        if (Mathf.Abs(rigidBody.velocity.y) > 0.2f && onMovePlat)
        {
            // Any vertical speed above 0.2 counts as leaving, so the next qualifying collision can
            // fire the landing effects again.
            onMovePlat = false;
        }

        // cam out effect
        if (rigidBody.velocity.y > 3f && canControl)
        {
            // Zooms out by 10% while rising faster than 3. The else branch eases back only when
            // time is not slowed below 0.21, so slow motion leaves the size where it is.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize , camOriginalSize * 1.1f , Time.deltaTime * 8f);
        } else if (Time.timeScale > targetTimeScale * 0.7f)
        {
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize , camOriginalSize , Time.deltaTime * 8f);
        }

        // The camera pans opposite to horizontal velocity by a tenth of it: vx 5 puts the target x
        // 0.5 below the original x. Y is left to whatever else moves the camera, and the lerp by
        // deltaTime*8 smooths the motion.
        Vector3 camPos = camOriginalPos;
        camPos.y = Camera.main.transform.position.y;
        camPos.x -= rigidBody.velocity.x * 0.1f;
        if (canControl == false)
        {
            camPos.x = camOriginalPos.x;
        }
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position , camPos , Time.deltaTime * 8f);

        // In fly mode, vertical speed is forced to 15 every frame and all rotation is cleared,
        // overriding gravity and the spin above. The fly object is shown only in this state.
        if (CGameController.Instance().state == "fly")
        {
            float targetVelY = 15f;
            Vector2 vel = rigidBody.velocity;
            vel.y = targetVelY;
            rigidBody.velocity = vel;
            rigidBody.rotation = 0f;
            myBody.rotation = Quaternion.identity;

            if (flyTransform.gameObject.activeSelf == false)
            {
                flyTransform.gameObject.SetActive(true);
            }
        } else
        {
            if (flyTransform.gameObject.activeSelf == true)
            {
                flyTransform.gameObject.SetActive(false);
            }
        }

        // The helmet's visibility follows the remaining protection count every frame.
        if (helmetProtectionNum > 0)
        {
            helmet.gameObject.SetActive(true);
        }
        else
        {
            helmet.gameObject.SetActive(false);
        }

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // A contact counts as a landing only when the other object's origin is below this one's,
        // the rays see ground, and the cube is not already riding a moving platform.
        if (coll.transform.position.y < transform.position.y && OnFloor() && !onMovePlat)
        {
            if (coll.collider.GetComponent< PathFollow >() != null)
            {
                onMovePlat = true;
            }

            if (canControl)
            {
                CGameController.Instance().ChangeFilter();
            }
            CGameController.Instance().generateLandEffectAt(transform.position);
        }

        // During "start_boost", touching any collider tagged "Floor" starts the game, whether or
        // not the landing test above passed.
        if (CGameController.Instance().state == "start_boost" && coll.collider.tag == "Floor")
        {
            CGameController.Instance().GameStart();
        }
    }

    void FixedUpdate()
    {
        // Only vertical velocity is kept; horizontal velocity is replaced by _speedX each step.
        // While canControl is true, sideways pushes such as RandomBounce's are overwritten at the
        // next step.
        if (canControl)
        {
            Vector2 vel = rigidBody.velocity;
            rigidBody.velocity = new Vector2(_speedX , vel.y);
        }
    }

    /// <summary>
    /// Casts five rays of length 0.2 straight down from the collider's bottom edge, spaced evenly
    /// from the left corner to the right. For width 1 they start at 0, 0.25, 0.5, 0.75 and 1 from
    /// the left. Returns true at the first ray that hits canJumpMask.
    /// </summary>
    public bool OnFloor()
    {
        int rays = 5;

        float adjustWidth = (collider2d.bounds.extents.x * 2) / (rays - 1);
        float collRayLength = 0.2f;

        Transform f = null;

        for (int i = 0; i < rays; i++)
        {
            Vector2 startPos = collider2d.bounds.min;
            startPos.x += i * adjustWidth;

            RaycastHit2D coll = Physics2D.Raycast(startPos, -Vector2.up, collRayLength, canJumpMask);

            if (coll.collider != null)
            {
                f = coll.transform;
                break;
            }
        }

        if (f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the same ray test as OnFloor. Ground resets the jump count, and a jump is then allowed
    /// while fewer than two have been made, so two jumps are possible per landing. It returns false
    /// whenever canControl is off, without touching the count.
    /// </summary>
    public bool CanJump()
    {
        if (canControl == false)
        {
            return false;
        }

        int rays = 5;

        float adjustWidth = (collider2d.bounds.extents.x * 2) / (rays - 1);
        float collRayLength = 0.2f;

        Transform f = null;

        for (int i = 0; i < rays; i++)
        {
            Vector2 startPos = collider2d.bounds.min;
            startPos.x += i * adjustWidth;

            RaycastHit2D coll = Physics2D.Raycast(startPos, -Vector2.up, collRayLength, canJumpMask);

            if (coll.collider != null)
            {
                f = coll.transform;
                break;
            }
        }

        if (f)
        {
            currentJumpTime = 0;
        }

        if (currentJumpTime < 2)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing in fly mode and does not check CanJump itself. It plays a character-specific
    /// clip chosen by the character's position in showingSequence. With currentJumpTime 0 it uses
    /// first-jump sounds and the jump effect; with 1 it uses second-jump sounds and an effect 0.3
    /// lower. It then counts the jump and sets velocity straight up at the controller's jump speed,
    /// zeroing horizontal speed until the next FixedUpdate. Jumps after the second get no sound or
    /// effect.
    /// </summary>
    public void Jump()
    {
        if (CGameController.Instance().state == "fly")
        {
            return;
        }

        int jumpIndex = CCube.showingSequence.IndexOf(PersistentSingleton< CLogicController >.Instance.playerData.selectedChar);

        // Positions 15 to 21 play the same "_jump" clip for both the first and the second jump.
        if (currentJumpTime == 0)
        {
            if (jumpIndex == 1) {
                AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("CH2_firstjump"), transform.position);
            } else if (jumpIndex == 2){
                AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch3_firstjump"), transform.position);
			} else if (jumpIndex == 3){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch4_firstjump"), transform.position);
            } else if (jumpIndex == 4){
                AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch5_firstjump"), transform.position);
            } else if (jumpIndex == 5){
                AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch6_firstjump"), transform.position);
            } else if (jumpIndex == 6){
                AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch7_firstjump"), transform.position);
            } else if (jumpIndex == 7){
                AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch8_firstjump"), transform.position);
            } else if (jumpIndex == 8){
                AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch9_firstjump"), transform.position);
            }else if (jumpIndex == 9){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch10_firstjump"), transform.position);
			}else if (jumpIndex == 10){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch11_firstjump"), transform.position);
			}else if (jumpIndex == 11){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch12_firstjump"), transform.position);
			}else if (jumpIndex == 12){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch13_firstjump"), transform.position);
			}else if (jumpIndex == 13){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch14_firstjump"), transform.position);
			}else if (jumpIndex == 14){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch15_firstjump"), transform.position);
			}else if (jumpIndex == 15){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch16_jump"), transform.position);
			}else if (jumpIndex == 16){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch17_jump"), transform.position);
			}else if (jumpIndex == 17){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch18_jump"), transform.position);
			} else if (jumpIndex == 18){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch19_jump"), transform.position);
			} else if (jumpIndex == 19){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch20_jump"), transform.position);
			} else if (jumpIndex == 20){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch21_jump"), transform.position);
			} else if (jumpIndex == 21){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch22_jump"), transform.position);
			}   else {
                // Index 0 and characters missing from showingSequence (IndexOf gives -1) fall
                // here.
                AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("CH1_firstjump"), transform.position);
            }

            CGameController.Instance().generateJumpEffectAt(transform.position);
        } else if (currentJumpTime == 1)
        {

			if (jumpIndex == 1){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("CH2_twojump"), transform.position);
			} else if (jumpIndex == 2){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch3_twojump"), transform.position);
			} else if (jumpIndex == 3){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch4_twojump"), transform.position);
			}else if (jumpIndex == 4){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch5_twojump"), transform.position);
			}else if (jumpIndex == 5){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch6_twojump"), transform.position);
			}else if (jumpIndex == 6){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch7_twojump"), transform.position);
			}else if (jumpIndex == 7){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch8_twojump"), transform.position);
			}else if (jumpIndex == 8){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch9_twojump"), transform.position);
			}
			else if (jumpIndex == 9){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch10_twojump"), transform.position);
			}
			else if (jumpIndex == 10){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch11_twojump"), transform.position);
			}
			else if (jumpIndex == 11){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch12_twojump"), transform.position);
			}
			else if (jumpIndex == 12){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch13_twojump"), transform.position);
			}else if (jumpIndex == 13){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch14_twojump"), transform.position);
			}
			else if (jumpIndex == 14){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch15_twojump"), transform.position);
			}  else if (jumpIndex == 15){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch16_jump"), transform.position);
			}else if (jumpIndex == 16){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch17_jump"), transform.position);
			}else if (jumpIndex == 17){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch18_jump"), transform.position);
			} else if (jumpIndex == 18){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch19_jump"), transform.position);
			} else if (jumpIndex == 19){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch20_jump"), transform.position);
			} else if (jumpIndex == 20){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch21_jump"), transform.position);
			} else if (jumpIndex == 21){
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Ch22_jump"), transform.position);
			} else {
                AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("CH1_twojump"), transform.position);
            }

			Vector3 pos = transform.position;
			pos.y -= 0.3f;
			CGameController.Instance().generateSecondJumpEffectAt(pos);
        }

        currentJumpTime ++;


        // Rotation is zeroed before the velocity change, so each jump starts upright.
        rigidBody.MoveRotation(0);
        rigidBody.velocity = new Vector2(0, CGameController.Instance().v_cubeJumpSpeed);
    }

    public void ChangeSpeedX(float t)
    {
        // Inputs with magnitude 0.2 or less become 0: 0.15 stops the cube, while -0.5 passes
        // through unchanged.
        _speedX = Mathf.Abs(t) > 0.2f ? t : 0;
    }



    /// <summary>
    /// Pushes the cube sideways with a force of 1000 and a torque of 5 in a random direction.
    /// Random.Range(0, 2) with ints yields 0 or 1, which is mapped to -1 or 1.
    /// </summary>
    public void RandomBounce()
    {
        int inputX = UnityEngine.Random.Range(0, 2);
        if (inputX == 0)
        {
            inputX = -1;
        }
        else
        {
            inputX = 1;
        }

        Vector2 vel2 = new Vector2(1000 * inputX, 0);


        rigidBody.AddForce(vel2);
        rigidBody.AddTorque(5 * inputX);
    }

    /// <summary>
    /// Sets the whole skeleton tint at once. With restore, four 0.5 second DOTween tweens bring
    /// each channel back to 1, opaque white; without it, the tint stays.
    /// </summary>
    public void ChangeColor(float r, float g, float b, float a, bool restore)
    {
        SkeletonAnimation sk = myBody.GetComponent<SkeletonAnimation>();
        sk.skeleton.r = r;
        sk.skeleton.g = g;
        sk.skeleton.b = b;
        sk.skeleton.a = a;

        if (restore)
        {
            DOTween.To(() => sk.skeleton.r, x => sk.skeleton.r = x, 1.0f, 0.5f);
            DOTween.To(() => sk.skeleton.g, x => sk.skeleton.g = x, 1.0f, 0.5f);
            DOTween.To(() => sk.skeleton.b, x => sk.skeleton.b = x, 1.0f, 0.5f);
            DOTween.To(() => sk.skeleton.a, x => sk.skeleton.a = x, 1.0f, 0.5f);
        }
    }

    /// <summary>
    /// Applies a fixed dark tint at 80% opacity, with the same optional fade back as ChangeColor.
    /// </summary>
    public void WaterColor(bool restore)
    {
        SkeletonAnimation sk = myBody.GetComponent<SkeletonAnimation>();
        sk.skeleton.r = 0.1f;
        sk.skeleton.g = 0.1f;
        sk.skeleton.b = 0.1f;
        sk.skeleton.a = 0.8f;

        if (restore)
        {
            DOTween.To(() => sk.skeleton.r, x => sk.skeleton.r = x, 1.0f, 0.5f);
            DOTween.To(() => sk.skeleton.g, x => sk.skeleton.g = x, 1.0f, 0.5f);
            DOTween.To(() => sk.skeleton.b, x => sk.skeleton.b = x, 1.0f, 0.5f);
            DOTween.To(() => sk.skeleton.a, x => sk.skeleton.a = x, 1.0f, 0.5f);
        }
    }

    /// <summary>
    /// Darkens the body without changing alpha or restoring it, and turns on the smoke particles.
    /// Nothing here undoes either change.
    /// </summary>
    public void Burn()
    {
        SkeletonAnimation sk = myBody.GetComponent< SkeletonAnimation >();
        sk.skeleton.r = 0.1f;
        sk.skeleton.g = 0.1f;
        sk.skeleton.b = 0.1f;

        smokeParticle.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each hit removes one protection. Only the hit that brings the count to exactly 0 plays the
    /// lost-helmet sound, sets noDangersCounter to 0.2, and throws a broken helmet prefab sideways
    /// with force 1000 and torque 20 in a random direction. Calls at zero push the count below zero
    /// with no effect, and Update keeps the helmet hidden.
    /// </summary>
    public void HitOnce()
    {
        helmetProtectionNum -- ;
        if (helmetProtectionNum == 0)
        {
            CGameController.Instance().noDangersCounter = 0.2f;
            AudioSource.PlayClipAtPoint(PersistentSingleton< CLogicController >.Instance.uiController.GetComponent< CAudioManager >().lostHelmet, transform.position);
            Transform helmet = (Transform)Instantiate(brokenHelmetPrefab, transform.position , Quaternion.identity);
            Rigidbody2D helmetRigid = helmet.GetComponent<Rigidbody2D>();

            int inputX = UnityEngine.Random.Range(0, 2);
            if (inputX == 0)
            {
                inputX = -1;
            }
            else
            {
                inputX = 1;
            }

            Vector2 vel2 = new Vector2(1000 * inputX, 0);


            helmetRigid.AddForce(vel2);
            helmetRigid.AddTorque(20 * inputX);
        }
    }
}
