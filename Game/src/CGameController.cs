/*
 * Runs a vertical endless-jumping game from the main camera. Each frame, Update turns tilt or a
 * held side button into the cube's horizontal speed, keeps up to four level pieces and four
 * background tiles stacked upward, destroys those far below the view, and ends the run when the
 * cube falls under the last removal line. A plain string field, state, gates most behaviour; other
 * scripts change it through public entry points such as JumpCube, GameStartBoostCube,
 * EnterFlyMode, BackFromHacker and PrepareToRelifeCube. Score notifications choose harder level
 * lists, recolour newly built content by sprite swapping, shorten hazard intervals and sometimes
 * place an item on a platform above the view. Hazards spawned here go into one shared list so that
 * a revive or the start of a flight can clear them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using System;
using DG.Tweening;

public partial class CGameController:MonoBehaviour
{  
	public GameObject cubePrefab;
	public Camera cam;
	public CDeadFollow deadFollow;
	public Transform deadLightPrefab;
	public Transform backgroundPrefab;
	public CTrainIntroScript trainingTransform;
	public Transform startLine;

	/// <summary>
	/// Compared as plain strings everywhere; the code also uses "fly" and "train_wait_action", and
	/// every value except "over" still accepts input.
	/// </summary>
	public string state = "begin"; // begin(on start line)/game(from train to game, or from start to game) / train / start_boost(from begin to game) / over(go to menu from game) / hacker
	/// <summary>
	/// Recomputed every frame by UpdateBackgrounds as the camera's bottom edge minus one tile
	/// height and 15 more units, so the inspector value only matters before the first frame.
	/// </summary>
	public float removeBelowY = -20f;
	/// <summary>
	/// Exact scores at which CheckAndCreateItem may place an item; the last entry is also the
	/// threshold after which a repeating rule takes over.
	/// </summary>
	private List<int> scoresToCreateItem = new List<int>(){10, 40, 60, 80, 130};
	/// <summary>
	/// Probability that an item is placed at a qualifying score; the item-boosting skills bypass
	/// this roll.
	/// </summary>
	private float chanceToCreateItem = 0.8f;

	/// <summary>
	/// Coin balance needed for ShowDeadMenus to offer a revive; Start lowers it to 70 under the
	/// cheaper-revive skill.
	/// </summary>
	public int coinsToRelife = 100;
	[HideInInspector]
	public CCube cube;
	public CUIController uic;


	public Transform hugeJumpParPrefab;
	public Transform jumpEffectPrefab;
	public Transform landEffectPrefab;
	public Transform secondJumpEffectPrefab;
	public Transform[] stonePrefabs;
	public Transform stoneAlertPrefab;
	public Transform waterpollPrefab;
	public Transform coinEatPrefab;
	public Transform hackerModePrefab;
	public CHackerModeControl hackerMode;
	public Transform coinPrefab;
	public Transform bounderTransformPrefab;
	public Transform blackholePrefab;
	public Transform helmetPrefab;
	public Transform rocketPrefab;
	public Transform cubeDeadEffectPrefab;
	public AudioSource musicSource;

	/// <summary>
	/// Counts flying pieces built since EnterFlyMode reset it; after six, generateLevelPlatform
	/// goes back to normal levels.
	/// </summary>
	private int currentCreatingFlyMapIndex = 0;
	[NonSerialized]
	private List<string> lvFiles = new List<string>(){"lv5m","lv6", "lv7", "lv8","lv9","lv10", "lv12","lv13","lv14", "lv15", "lv16","lv17", "lv18m", "lv19","lv20", "lv4m","lv11"};
	[NonSerialized]
	private List<string> lvFilesEasy = new List<string>(){"lv6", "lv7", "lv9", "lv10","n1", "n2", "n3", "n4", "n5"};
	[NonSerialized]
	private List<string> midLvFiles = new List<string>(){"lv5m","lv6", "lv7", "lv8","lv9","lv10", "lv12","lv13","lv14", "lv15", "lv16","lv17", "lv18m", "lv19","lv20", "lv4m","lv11", "lv21-4", "lv22-3", "lv23-4", "lv24-4", "lv25-4", "lv26-3", "lv27-4", "lv28-4", "lv29-4", "lv30-4", "nm1", "nm2","nm3", "nm4", "nm5"};
	[NonSerialized]
	private List<string> hardLvFiles = new List<string>(){"lv5m","lv6", "lv7", "lv8","lv9","lv10", "lv12","lv13","lv14", "lv15", "lv16","lv17", "lv18m", "lv19","lv20", "lv4m","lv11", "lv21-4", "lv22-3", "lv23-4", "lv24-4", "lv25-4", "lv26-3", "lv27-4", "lv28-4", "lv29-4", "lv30-4", "lv31-4", "lv32-4", "lv33-4", "lv34-4", "lv35-4", "lv36-4", "lv37-4", "lv38-4m", "lv39-4m", "lv40-4m", "lv41-4mf", "nh1", "nh2","nh3", "nh4", "nh5"};
	private List<string> flyLvFiles = new List<string>(){"flying"};
	
	[NonSerialized]
	public float v_cubeJumpSpeed = 12;
	[NonSerialized]
	public float v_startLineSpeed = 36;
	/// <summary>
	/// Largest horizontal speed handed to the cube, reached at full tilt or while a side button is
	/// held.
	/// </summary>
	private float speedTar = 5f;

	/// <summary>
	/// The first normal level built during a flight; once the cube rises past its collider center,
	/// Update ends fly mode.
	/// </summary>
	public Transform flyLastPlatform;

	/// <summary>
	/// Height of the most recent removal line; CheckDead ends the run when the cube falls beneath
	/// it, and the start value of -100 keeps that from firing before any cleanup.
	/// </summary>
	private float lastRemovedY = -100;

	private Transform levelPlatforms;
	private Transform backgroundTransform;
	/// <summary>
	/// Most recently placed item; while it still exists, CheckAndCreateItem places no new one,
	/// since a destroyed Unity object compares equal to null.
	/// </summary>
	private Transform lastItem;

	/// <summary>
	/// Position BackFromHacker moves the cube back to when hacker mode ends.
	/// </summary>
	private Vector3 previousHackerPosition;

	/// <summary>
	/// Horizontal speed pushed to the cube each frame, written either by the tilt reading or by the
	/// side buttons.
	/// </summary>
	private float tiltingSpeedX = 0f;
	/// <summary>
	/// While true, Update stops overwriting tiltingSpeedX from the accelerometer, so a held button
	/// wins over tilt.
	/// </summary>
	private bool speedButtonHeld = false;

	/// <summary>
	/// Seconds accumulated in the game state; when the count reaches deadLightTargetTime a dead
	/// light spawns and the count restarts, and GameScoreChanged lowers that target step by step
	/// from 5 to 3 seconds.
	/// </summary>
	private float deadLightTimer = 0;
	private float deadLightTargetTime = 5.0f;

	/// <summary>
	/// Grace period in seconds during which stones and water columns are not created; a revive sets
	/// it to 0.8, leaving fly mode sets it to 0.3, and Update counts it down.
	/// </summary>
	public float noDangersCounter = 0;

	private int trainningIndex = 0;

	/// <summary>
	/// Deaths so far in this run; ShowDeadMenus reads it to decide whether a revive is offered.
	/// </summary>
	public int deadTimes = 0;
	[HideInInspector]
	public int gameScore = 0;
	[HideInInspector]
	public int currentIndexOfBackground = 0;

	/// <summary>
	/// Records whether the last death happened in hacker state, so that a revive returns the player
	/// there.
	/// </summary>
	public bool isDeadInHacker = false;
	/************************************************************
	 * Styles
	 ***********************************************************/
	public List<Sprite> originalSprites = new List<Sprite>();
	/// <summary>
	/// Recoloured sprite sets matched by index to originalSprites: a sprite found at index i in
	/// originalSprites is swapped for entry i of the chosen set.
	/// </summary>
	public List<Sprite> blueSprites = new List<Sprite>();
	public List<Sprite> greenSprites = new List<Sprite>();
	public List<Sprite> greySprites = new List<Sprite>();
	public List<Sprite> purpleSprites = new List<Sprite>();

	/// <summary>
	/// Current colour theme for newly built content; GameScoreChanged moves it from empty through
	/// blue, green and grey to purple, and each step requires the one before it.
	/// </summary>
	[HideInInspector]
	public string toReplaceState = string.Empty;
	
	/// <summary>
	/// Pool that RandomState draws from; Start narrows it according to the player's best score.
	/// </summary>
	private List<string> allStyleStates = new List<string>(){string.Empty, "blue","grey","purple"};

	public string lastBackgroundState = string.Empty;
	public Transform redForkPrefab;
	public Transform blueForkPrefab;
	public Transform greenForkPrefab;
	public Transform greyForkPrefab;
	public Transform purpleForkPrefab;
	public Transform gameHint;
	public Transform blockWordPrefab;
	public Transform coinScalePrefab;

	/// <summary>
	/// Stones, water columns and hazards registered by other scripts; entries may already be
	/// destroyed, so CleanCurrentDangers filters them before use.
	/// </summary>
	private List<Transform> currentDangers = new List<Transform>();

	/// <summary>
	/// Ensures the "up" image and the spring sound appear only on the first boost of a run.
	/// </summary>
	private bool hasShownStartImage = false;

	/// <summary>
	/// Set when the theme advances; the next background tile built by UpdateBackgrounds receives a
	/// bounder at x 4.5, and building it clears the flag.
	/// </summary>
	private bool shouldAddBounder = false;
	public BlurOptimized blurOptimized;

	private CC_Vintage vintage;

	private Coroutine fadeRocketSoundRoutine;

	/// <summary>
	/// Searches for the object tagged MainCamera on every call and returns its CGameController, or
	/// null when no such camera exists.
	/// </summary>
	public static CGameController Instance()
	{
		GameObject camera=GameObject.FindGameObjectWithTag("MainCamera");
		if(camera ==null)
		{
			return null;
		}
		CGameController s=camera.GetComponent<CGameController>();
		return s;
	}
	
	/// <summary>
	/// Music volume is set on musicSource alone, and ignoreListenerVolume keeps it independent of
	/// AudioListener.volume, which the sound setting switches between 1 and 0; listeners are then
	/// told through EfxChanged.
	/// </summary>
	public void UpdateMusicAndSound()
	{
		musicSource.ignoreListenerVolume = true;
		if (PersistentSingleton<CLogicController>.Instance.settingsData.musicOn)
		{
			musicSource.volume = 0.3f;
		}
		else
		{
			musicSource.volume = 0;
		}
		
		if (PersistentSingleton<CLogicController>.Instance.settingsData.soundOn)
		{
			AudioListener.volume = 1;
		}
		else
		{
			AudioListener.volume = 0;
		}
		
		NotificationCenter.DefaultCenter.PostNotification(this, "EfxChanged");
	}
	
	/// <summary>
	/// Replaces the start line with a tutorial prefab parented under Game/SceneObjects; the old
	/// start line is destroyed and startLine now refers to the tutorial, so later code that toggles
	/// startLine acts on the tutorial.
	/// </summary>
	public void SetupTut()
	{
		GameObject tut = Instantiate(Resources.Load("cube/StartTut", typeof(GameObject))) as GameObject;
		tut.transform.SetParent(GameObject.Find("Game/SceneObjects").transform);
		
		tut.transform.position = new Vector3(-0.77f, 3.2f, 0);
		
		Destroy(startLine.gameObject);
		startLine = tut.transform;
		
	}
	
	void Start()
	{
		if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.CHEAPER_RELIFE )
		{
			coinsToRelife = 70;
		}

		deadTimes = 0;
		// Theme pool by best score: under 50 only plain and blue, then tiers that add grey and
		// purple; at 400 or above the initializer's four themes remain.
		if (PersistentSingleton<CLogicController>.Instance.playerData.bestScore < 50)
		{
			allStyleStates = new List<string>(){string.Empty, "blue" };
		} else if (PersistentSingleton<CLogicController>.Instance.playerData.bestScore < 100)
		{
			allStyleStates = new List<string>(){string.Empty, "grey"};
		}else if (PersistentSingleton<CLogicController>.Instance.playerData.bestScore < 150)
		{
			allStyleStates = new List<string>(){string.Empty, "blue" , "grey"};
		}else if (PersistentSingleton<CLogicController>.Instance.playerData.bestScore < 200)
		{
			allStyleStates = new List<string>(){string.Empty, "blue" , "purple"};
		}else if (PersistentSingleton<CLogicController>.Instance.playerData.bestScore < 250)
		{
			allStyleStates = new List<string>(){string.Empty , "grey" , "purple"};
		}else if (PersistentSingleton<CLogicController>.Instance.playerData.bestScore < 400)
		{
			allStyleStates = new List<string>(){string.Empty, "blue" , "grey" , "purple"};
		}

		Input.compensateSensors = false;
		Application.targetFrameRate = 60;
		// The orthographic size follows the aspect ratio so the visible width stays 2 × 2.8325 =
		// 5.665 units; a 1080×1920 screen gives 2.8325 / 1080 × 1920 ≈ 5.036.
		Camera.main.orthographicSize = CalculateCamOthoSize();

		levelPlatforms = GameObject.Find("SceneObjects/Levels").transform;
		backgroundTransform = GameObject.Find("SceneObjects/Background").transform;
		startLine.gameObject.SetActive(true);
		startLine.transform.DOPunchPosition(new Vector3(0, 5, 0), 0.5f, 3, 0.2f);
		blurOptimized = GetComponent<BlurOptimized>();
		// Registers for the GameScoreChanged notification, which matches the public method of that
		// name below.
		NotificationCenter.DefaultCenter.AddObserver(this, "GameScoreChanged");
		// The hint counter is decremented once per scene start and never goes below zero.
		if(PersistentSingleton<CLogicController>.Instance.showGameHintTimes > 0)
		{
			PersistentSingleton<CLogicController>.Instance.showGameHintTimes --;
		}
	    
	    Instance().UpdateMusicAndSound();
	}

	public float CalculateCamOthoSize()
	{
		return 2.8325f / Screen.width * Screen.height;
	}
	
	public void ChangeFilter()
	{
	}

	/// <summary>
	/// Hides the other game UI, swaps the start line for the training object with blank text, and
	/// advances to the first training step.
	/// </summary>
	private void StartTraining()
	{
		uic.HideGameOtherUIs();
		state = "train";
		startLine.gameObject.SetActive(false);
		trainingTransform.gameObject.SetActive(true);
		trainingTransform.trainText.text = "";
		MoveToNextTrain();
	}


	void Update ()
	{
		// This applies last frame's speed before the new tilt is read, so input reaches the cube
		// one frame later.
		cube.ChangeSpeedX(tiltingSpeedX);
		bool keyboardInput = true;
	    // keyboardInput is always true, so only a held side button stops the tilt reading.
	    if (keyboardInput && !speedButtonHeld)
	    {	
			Vector3 dir = Vector3.zero;
			dir.x = Input.acceleration.x;
			

			// With only x set, normalizing simply clamps x to ±1.
			if (dir.sqrMagnitude > 1){
		    	dir.Normalize();
			}

	        // Dividing by 0.4 makes a 0.4 g tilt count as full speed: an acceleration.x of 0.2
	        // gives 0.5, so the speed is 0.5 × 5 = 2.5, and tilts beyond ±0.4 clamp to ±5.
	        dir.x = dir.x / 0.4f;
			if(dir.x < -1) dir.x = -1;
			if(dir.x > 1) dir.x = 1;

			tiltingSpeedX = dir.x * speedTar;
	    }
		// Both cleanups run before CheckDead so that it compares against this frame's removal
		// line.
		UpdateLevels();
		UpdateBackgrounds();
		CheckDead();
		
		if(state == "game")
		{
			deadLightTimer += Time.deltaTime;
			if(deadLightTimer >= deadLightTargetTime)
			{
				deadLightTimer = 0;
				GenerateDeadLights();
			}
		}

		// Leaving fly mode: once the cube passes the center of the first normal level built during
		// the flight, its velocity becomes straight up at 23, a 0.3-second grace period starts and
		// the rocket sound fades.
		if(state == "fly" && flyLastPlatform !=null)
		{
			Bounds bounds = flyLastPlatform.GetComponent<BoxCollider2D>().bounds;
			if(cube.transform.position.y > bounds.center.y)
			{
				noDangersCounter = 0.3f;
				state = "game";
				Vector2 velo = cube.GetComponent<Rigidbody2D>().velocity;
				velo.y = 0;
				cube.GetComponent<Rigidbody2D>().velocity = velo;
				flyLastPlatform = null;
				Rigidbody2D rb = cube.GetComponent<Rigidbody2D>();
				rb.velocity = new Vector2(0, 23);
				fadeRocketSoundRoutine = StartCoroutine(FadeRoketSound());
			}
		}
		if(noDangersCounter > 0)
		{
			noDangersCounter -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Lowers the cube's audio volume by 0.2 every 0.1 seconds, so from full volume it reaches 0
	/// after five steps, about half a second; EnterFlyMode stops it if a new flight begins.
	/// </summary>
	public IEnumerator FadeRoketSound()
	{
		while(cube.GetComponent<AudioSource>().volume > 0)
		{
			float v = cube.GetComponent<AudioSource>().volume;
			v -= 0.2f;
			v = Mathf.Max(0, v);
			cube.GetComponent<AudioSource>().volume = v;
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Skill checks run in order and the first match wins. With HARDER_LEVEL_AT_START, 30% of coins
	/// give 5 and the rest give 1; the black-hole bonus applies only in hacker state; triple and
	/// double skills multiply; with no skill a coin gives 1. A label appears only for multiplied
	/// coins.
	/// </summary>
	public void EatCoin(Vector3 pos)
	{
		if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.HARDER_LEVEL_AT_START)
		{
			if(UnityEngine.Random.Range(0f, 1f) < 0.3f)
			{
				PersistentSingleton<CLogicController>.Instance.playerData.coins += 5;
				createCoinScaleEffect(pos, "x5");
			}else
			{
				PersistentSingleton<CLogicController>.Instance.playerData.coins += 1;
			}
		}else if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.COINSX5_IN_BLACKHOLE && state == "hacker")
		{
			PersistentSingleton<CLogicController>.Instance.playerData.coins += 5;
			createCoinScaleEffect(pos, "x5");
		}else if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.TRIPLE_COINS)
		{
			PersistentSingleton<CLogicController>.Instance.playerData.coins += 3;
			createCoinScaleEffect(pos, "x3");
		}else if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.DOUBLE_COINS)
		{
			PersistentSingleton<CLogicController>.Instance.playerData.coins += 2;
			createCoinScaleEffect(pos, "x2");
		}else{

			PersistentSingleton<CLogicController>.Instance.playerData.coins ++;
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "CoinsChanged");
	}

	private bool CanInteract()
	{
		return state != "over";
	}

	/// <summary>
	/// The cube decides whether a jump is allowed. During a training step that waits for an action,
	/// any tap advances training and plays the jump particle at the cube, even when the jump itself
	/// is refused.
	/// </summary>
	public void JumpCube()
	{
		if(!CanInteract())
		{
			return;
		}
		if(cube.CanJump())
		{
			cube.Jump();
		}
		if(state == "train_wait_action")
		{
			MoveToNextTrain();
			trainingTransform.jumpPar.transform.position = cube.transform.position;
			trainingTransform.jumpPar.Play();
		}
	}

	public void SpeedButtonTapped(bool isLeft, bool release)
	{
	}
	
	/// <summary>
	/// Sets full speed to the left and stops tilt from overwriting it until the button is released.
	/// </summary>
	public void LeftSpeedButtonDown()
	{
		if(!CanInteract())
		{
			return;
		}
		tiltingSpeedX = -speedTar;
		speedButtonHeld = true;
		print("LeftSpeedButtonDown");
	}

	public void RightSpeedButtonDown()
	{
		if(!CanInteract())
		{
			return;
		}
		tiltingSpeedX = speedTar;
		speedButtonHeld = true;
	}

	/// <summary>
	/// Clears speed only while it still points left, so releasing left while right is held keeps
	/// the right-hand speed and the held flag.
	/// </summary>
	public void LefttSpeedButtonUp()
	{
		if(!CanInteract())
		{
			return;
		}
		if(tiltingSpeedX < 0)
		{
			tiltingSpeedX = 0;
			speedButtonHeld = false;
		}
		print("LeftSpeedButtonUp");
	}

	public void RightSpeedButtonUp()
	{
		if(!CanInteract())
		{
			return;
		}
		if(tiltingSpeedX > 0)
		{
			tiltingSpeedX = 0;
			speedButtonHeld = false;
	    }
	}

	/// <summary>
	/// Launches the cube upward at 36, or at 36 × 1.4 = 50.4 with HEAD_START, and keeps its
	/// horizontal speed. The state changes to start_boost only from begin, so a later call only
	/// adds the push; the image shows 0.1 seconds after the first call.
	/// </summary>
	public void GameStartBoostCube()
	{
		Rigidbody2D rb = cube.GetComponent<Rigidbody2D>();
		if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.HEAD_START)
		{
			rb.velocity = new Vector2(rb.velocity.x, v_startLineSpeed * 1.4f);
		}else
		{
			rb.velocity = new Vector2(rb.velocity.x, v_startLineSpeed);
		}

	    if (state == "begin")
	    {
	        state = "start_boost";
	    }

		if(!hasShownStartImage)
		{
			hasShownStartImage = true;
			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(0.1f);
			seq.AppendCallback(()=>{
				uic.ShowAndShakeImageForDuration("up", 0.5f);
			});
			AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().spring, transform.position);
		}
	}

	public void GameStart()
	{
		deadFollow.isFollowing = true;
		state = "game";

	}

	/// <summary>
	/// The removal line sits well below the camera, so falling under it means the cube has left the
	/// view; in hacker state this check never ends the run.
	/// </summary>
	private void CheckDead()
	{
		if(cube.transform.position.y < lastRemovedY)
		{
			if(state != "hacker")
			{
				tiltingSpeedX = 0;
				GameOver();
			}
		}
	}

	/// <summary>
	/// Guarded by state, so repeated calls during one death do nothing. The previous state is saved
	/// before "over" overwrites it, because PrepareToRelifeCube needs it. The cube vanishes after
	/// 0.3 seconds and the menus appear after 0.6.
	/// </summary>
	public void GameOver()
	{
		if(state != "over")
		{
			Camera.main.DOShakePosition(0.2f, 1f, 4, 30f);
			cam.GetComponent<CCamFollow>().enabled = false;
			isDeadInHacker = state == "hacker";
			state = "over";
			speedButtonHeld = false;
			cube.canControl = false;
			StartCoroutine(ShowDeadMenus());
			StartCoroutine(ShowDeadAndMakeCubeDisappear());
		}
	}

	private IEnumerator ShowDeadAndMakeCubeDisappear()
	{
		yield return new WaitForSeconds(0.3f);
		Instantiate(cubeDeadEffectPrefab, cube.transform.position, Quaternion.identity);
		cube.gameObject.SetActive(false);
	}
	
	private IEnumerator ShowDeadMenus()
	{
		yield return new WaitForSeconds(0.6f);
		// FREE_RELIFE_ONCE always offers a revive on the first death. Otherwise a revive is
		// offered on the first death if a video ad is available or coins suffice, and on the
		// second and third deaths only if coins suffice. For example, with deadTimes 2, 120 coins
		// and a cost of 100 a revive is offered; with deadTimes 3 it is not.
		if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.FREE_RELIFE_ONCE && CGameController.Instance().deadTimes == 0)
		{
			PersistentSingleton<CLogicController>.Instance.uiController.ShowRelifeMenu();
		}
		else if(deadTimes == 0 && (PersistentSingleton<CLogicController>.Instance.HasVideoAds() || coinsToRelife <= PersistentSingleton<CLogicController>.Instance.playerData.coins) || (deadTimes < 3 && coinsToRelife <= PersistentSingleton<CLogicController>.Instance.playerData.coins))
		{

			PersistentSingleton<CLogicController>.Instance.uiController.ShowRelifeMenu();
		}else
		{
			PersistentSingleton<CLogicController>.Instance.uiController.ShowGameOverMenu();
		}
		// Incremented after the menu choice, so the check above counts only earlier deaths.
		deadTimes ++;
	}

	/// <summary>
	/// Three paths lead to CubeRelife. In hacker state the dead wave first moves up 5 units and
	/// camera follow and control return when it finishes. Otherwise, if the dead-follow object is
	/// higher than 5 units below the view, it is moved down there over 0.6 seconds first; if it is
	/// already lower, the revive happens at once. Dangers are cleared immediately, before any tween
	/// ends.
	/// </summary>
	public void PrepareToRelifeCube()
	{
		
		UnBlurTheCamera();
		noDangersCounter = 0.8f;
		Bounds cambounds = ROHelper.ViewPortInCamWorldBounds(Camera.main);
		if(isDeadInHacker)
		{
			state = "hacker";
			hackerMode.deadWave.DOMoveY(5f, 0.6f).SetRelative().OnComplete(()=>{
				cam.GetComponent<CCamFollow>().enabled = true;
				cam.GetComponent<CCamFollow>().hasLowestPoint = false;
				cube.canControl = true;
				cube.GetComponent<Rigidbody2D>().isKinematic = false;
				CubeRelife();
			});
		}
		else if(deadFollow.transform.position.y >  cambounds.min.y - 5f)
		{
			deadFollow.transform.DOMoveY(cambounds.min.y - 5f , 0.6f).OnComplete( ()=>{
				CubeRelife();
			});
		}else
		{
			CubeRelife();
		}
		CleanCurrentDangers();
	}

	/// <summary>
	/// Spawns a fresh cube from the prefab at the view center, points camera follow at it and
	/// destroys the old one, so any reference to the old cube held elsewhere no longer works.
	/// Outside hacker state the cube gets an upward push of 0.6 × 36 = 21.6.
	/// </summary>
	public void CubeRelife()
	{
		AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().relife, transform.position);
		deadFollow.GetComponent<CDeadFollow>().enabled = true;
		cam.GetComponent<CCamFollow>().enabled = true;
		GameObject oldCube = cube.gameObject;
		GameObject newCube=Instantiate(cubePrefab, ROHelper.ViewPortToWorldPosInCam(0.5f, 0.5f) , Quaternion.identity) as GameObject;
		cube = newCube.GetComponent<CCube>();
		newCube.transform.parent = this.transform.parent;
		cam.GetComponent<CCamFollow>().target = newCube.transform;
		Destroy(oldCube);
		newCube.transform.localScale = Vector2.zero;
		newCube.transform.DOScale(0.6f, 0.3f).SetEase(Ease.OutBack);

		if(state != "hacker")
		{
			Rigidbody2D rb = cube.GetComponent<Rigidbody2D>();
			rb.velocity = new Vector2(rb.velocity.x, v_startLineSpeed * 0.6f);
			state = "game";

		}else
		{
			state = "hacker";
		}
	}

	/// <summary>
	/// Reloads the first scene in the build after one second.
	/// </summary>
	private IEnumerator ReplayScene()
	{
		yield return new WaitForSeconds(1);
		Application.LoadLevel(0);
	}

	/// <summary>
	/// Adds at most one tile per frame, placed 11.45 units above the last child, so at least one
	/// tile must already be under Background. Each new tile is recoloured to the current theme
	/// before parenting.
	/// </summary>
	private void UpdateBackgrounds()
	{
		int count = backgroundTransform.childCount;
		float bgHeight = 11.45f;
		if(count < 4)
		{
			float highestY = backgroundTransform.GetChild(backgroundTransform.childCount - 1).position.y;
			Transform newBg = Instantiate(backgroundPrefab, Vector3.zero, Quaternion.identity) as Transform;
			replaceTheChildHasSprite(newBg);
			newBg.parent = backgroundTransform;
			newBg.localScale = new Vector3(1f, 1f , 1f);
			newBg.position = new Vector3(0, highestY + bgHeight, 0);
			Vector3 localPosition = newBg.localPosition;
			localPosition.x = 0;
			newBg.localPosition = localPosition;
			currentIndexOfBackground ++;
			if(shouldAddBounder)
			{
				Vector3 bouncerPos = newBg.position;
				bouncerPos.x = 4.5f;
				Transform bounder = Instantiate(bounderTransformPrefab, bouncerPos, Quaternion.identity) as Transform;
				bounder.parent = newBg;
				shouldAddBounder = false;
			}
		}

		List<Transform> removeList = new List<Transform>();
		float additionalRemoveOffset = 15;
		// Example: with the camera's bottom at y 20, removeBelowY = 20 − 11.45 − 15 = −6.45.
		removeBelowY = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).y - bgHeight - additionalRemoveOffset;
		for(int i = 0; i < backgroundTransform.childCount; i++) {
			Transform bg = backgroundTransform.GetChild(i);
			if(bg.position.y < removeBelowY)
			{
				removeList.Add(bg);
			}
		}
		
		for(int i = 0; i < removeList.Count; i++) {
			Transform bg = removeList[i];
			// 移除bg
			Destroy(bg.gameObject);
			// lastRemovedY changes only when at least one tile is actually removed.
			lastRemovedY = removeBelowY;
		}
	}

	/// <summary>
	/// ROHelper places the new piece by its collider at the top of the previous piece with anchor
	/// (0, 0), and its local x is then reset to 0 so every piece lines up with the parent.
	/// </summary>
	private void UpdateLevels()
	{
		int count = levelPlatforms.childCount;
		if(count < 4)
		{
			float highestY = GetHighestY();
			Transform newLevel = generateLevelPlatform();
			replaceTheChildHasSprite(newLevel);
			
			Collider2D levelCollider = newLevel.GetComponent<BoxCollider2D>();
			
			Vector2 position = new Vector2(0, highestY);
			Vector2 anchor = new Vector2(0, 0.0f);
			
			ROHelper.Set2DWorldPositionByCollider2DWithAnchor(levelCollider, position, anchor);
			Vector3 localPosition = newLevel.localPosition;
			localPosition.x = 0;
			newLevel.localPosition = localPosition;
		}
		
		CleanBelow();
	}

	/// <summary>
	/// A level with a box collider is removed once its collider top falls 8 units below the
	/// camera's bottom edge; a level without one is judged by its pivot. The local removeBelowY
	/// shadows the field, so lastRemovedY takes the line of whichever cleanup last removed
	/// something.
	/// </summary>
	private void CleanBelow()
	{
		List<Transform> removeList = new List<Transform>();
		float additionalRemoveOffset = 8;
		Vector3 cameraBtmPos = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
		float removeBelowY = cameraBtmPos.y - additionalRemoveOffset;
		for(int i = 0; i < levelPlatforms.childCount; i++) {
			Transform level = levelPlatforms.GetChild(i);
			BoxCollider2D boxCollider = level.GetComponent<BoxCollider2D>();
			if(boxCollider)
			{
				if(boxCollider.bounds.max.y < removeBelowY)
				{
					removeList.Add(level);
				}
			}
			
			if(!boxCollider)
			{
				if(level.position.y < removeBelowY)
				{
					removeList.Add(level);
				}
			}
		}
		
		for(int i = 0; i < removeList.Count; i++) {
			Transform level = removeList[i];
			// 移除level
			Destroy(level.gameObject);
			lastRemovedY = removeBelowY;
		}
	}

	/// <summary>
	/// Chooses an x at least 2 units inside each side of the view at its vertical center, shifts it
	/// 1 unit left (half of length) and starts the light there.
	/// </summary>
	private void GenerateDeadLights()
	{
		float length = 2;
		Bounds bounds = ROHelper.ViewPortInCamWorldBounds(cam);
		
		Vector2 pos = new Vector2(bounds.min.x + 2 + UnityEngine.Random.Range(0, bounds.size.x - 4) , bounds.center.y);
		
		Vector2 leftPos = pos;
		leftPos.x -= (length / 2.0f);
		
		Transform transLeft = Instantiate(deadLightPrefab, leftPos, Quaternion.identity) as Transform;
		CDeadLight deadLight =  transLeft.GetComponent<CDeadLight>();
		deadLight.StartLight();

	}

	/// <summary>
	/// Picks a random side and a height within the view, then warns for 0.9 seconds before the
	/// stone appears.
	/// </summary>
	private void GenerateStone()
	{
		bool isLeft = UnityEngine.Random.Range(0, 2) == 1;
		Bounds bounds = ROHelper.ViewPortInCamWorldBounds(Camera.main);
		float height = UnityEngine.Random.Range( bounds.min.y ,  bounds.max.y);
		createStoneAlert(height, isLeft ,0.9f);
	}

	/// <summary>
	/// The grace period is checked when the warning ends, not when it starts, so a revive during
	/// the warning still cancels the stone; it spawns at x 9999 and its script sets its direction.
	/// </summary>
	private void CreateStone(float h , bool isLeft)
	{
		if(noDangersCounter > 0)
		{
			return;
		}
		Vector3 startingPos = new Vector3(9999, h, 0);
		Transform stone = Instantiate(stonePrefabs[UnityEngine.Random.Range(0, stonePrefabs.Length)], startingPos, Quaternion.identity) as Transform;
		CStoneScript stoneScript = stone.GetComponent<CStoneScript>();
		if(isLeft)
		{
			stoneScript.GoFromLeftToRight();
		}else
		{
			stoneScript.GoFromRightToLeft();
		}
		currentDangers.Add(stoneScript.transform);
	}

	/// <summary>
	/// In fly state the first six pieces come from the flying list. HARDER_LEVEL_AT_START uses the
	/// mid list below score 10 and the hard list after that. EASIER keeps the easy list until 50,
	/// then normal, mid from 100 and hard from 160. With no skill: easy below 10, normal below 50,
	/// mid below 100, then hard. At score 75 with no skill, a random midLvFiles entry is loaded.
	/// </summary>
	private Transform generateLevelPlatform()
	{
		if(state == "fly" && currentCreatingFlyMapIndex < 6)
		{
			string fname = "lv/" + flyLvFiles[UnityEngine.Random.Range(0, flyLvFiles.Count)];
			GameObject lv = Instantiate(Resources.Load(fname) as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
			lv.SetActive(true);
			lv.transform.parent = levelPlatforms;
			lv.transform.localScale= new Vector3(1f, 1f , 1f);
			currentCreatingFlyMapIndex ++;
			return lv.transform;
		}
		List<string> finalLv = lvFiles;
		if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.HARDER_LEVEL_AT_START)
		{
			if(gameScore < 10)
			{
				finalLv = midLvFiles;
			}else if(gameScore < 50)
			{
				finalLv = hardLvFiles;
			}else if(gameScore < 100)
			{
				finalLv = hardLvFiles;
			}else
			{
				finalLv = hardLvFiles;
			}
		}else if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.EASIER )
		{
			if(gameScore < 10)
			{
				finalLv = lvFilesEasy;
			}else if(gameScore < 50)
			{
				finalLv = lvFilesEasy;
			}else if(gameScore < 100)
			{
				finalLv = lvFiles;
			}else if(gameScore < 160)
			{
				finalLv = midLvFiles;
			}else
			{
				finalLv = hardLvFiles;
			}
		}else
		{
			if(gameScore < 10)
			{
				finalLv = lvFilesEasy;
			}else if(gameScore < 50)
			{
				finalLv = lvFiles;
			} else if(gameScore < 100)
			{
				finalLv = midLvFiles;
			}else
			{
				finalLv = hardLvFiles;
			}
		}
		
		string filename = "lv/" + finalLv[UnityEngine.Random.Range(0, finalLv.Count)];
		GameObject level = Instantiate(Resources.Load(filename) as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
		level.SetActive(true);
		level.transform.parent = levelPlatforms;
		level.transform.localScale= new Vector3(1f, 1f , 1f);
		// The first normal level built during a flight becomes flyLastPlatform and gets a bounder
		// at x 4.5; Update watches it to end the flight.
		if(state == "fly" && flyLastPlatform==null)
		{
			flyLastPlatform = level.transform;
			Vector3 bouncerPos = level.transform.position;
			bouncerPos.x = 4.5f;
			Transform bounder = Instantiate(bounderTransformPrefab, bouncerPos, Quaternion.identity) as Transform;
			bounder.parent = level.transform;
		}
		return level.transform;
	}

	/// <summary>
	/// The alert sits at x −2.15 on the left, mirrored, or 1.85 on the right. Its fade runs three
	/// yoyo loops of dur/3, 0.9 seconds in total for GenerateStone, after which the stone is
	/// created and the alert destroyed.
	/// </summary>
	private Transform createStoneAlert(float h, bool isLeft, float dur)
	{
		Transform tf = Instantiate(stoneAlertPrefab, new Vector3(9999, 0, 0), Quaternion.identity) as Transform;
		
		Vector3 pos = tf.position;
		pos.x = isLeft ? -2.95f : 2.65f;
		pos.x += isLeft ? 0.8f : -0.8f;
		pos.y = h;
		if(isLeft)
		{
			Vector3 sc = tf.localScale;
			sc.x = -1;
			tf.localScale = sc;
		}
		tf.position = pos;
		SpriteRenderer sr = tf.GetComponent<SpriteRenderer>();
		
		sr.DOFade(1, dur / 3f)
			.SetLoops(3, LoopType.Yoyo)
				.OnComplete(()=>{
					CreateStone(h, isLeft);
					Destroy(tf.gameObject);
				});
		
		return tf;
	}

	/// <summary>
	/// With no levels yet, the first piece is based 6 units below the cube; otherwise the top of
	/// the last child's BoxCollider2D is used, so that child needs one.
	/// </summary>
	private float GetHighestY()
	{
		if(levelPlatforms.childCount == 0) return cube.transform.position.y - 6;
		Transform lastLevel = levelPlatforms.GetChild(levelPlatforms.childCount - 1);
		BoxCollider2D bx2d = lastLevel.GetComponent<BoxCollider2D>();
		float highestY = bx2d.bounds.max.y;
		
		return highestY;
	}

	public void BlurTheCamera()
	{
	}

	public void UnBlurTheCamera()
	{
	}

	/// <summary>
	/// Ignored in hacker or fly state and during a grace period. The column rises from 1 unit below
	/// the view by the full view height in 0.5 seconds, begins a 0.2-second fade after 0.4 seconds,
	/// and is destroyed 0.2 seconds after it arrives.
	/// </summary>
	public void CreateWaterpollAtX(float posx)
	{
		if(state == "hacker" || state == "fly" || noDangersCounter > 0)
		{
			return;
		}
		Bounds bounds = ROHelper.ViewPortInCamWorldBounds(null);
		Vector3 start =  new Vector3(posx , bounds.min.y - 1f, 1) ;
		Vector3 end = start;
		end.y += bounds.extents.y * 2f;
		Transform waterPoll = Instantiate(waterpollPrefab, start, Quaternion.identity) as Transform;
		CSpriteGroup sg = waterPoll.GetComponent<CSpriteGroup>();
		Sequence seq1 = DOTween.Sequence();
		seq1.AppendInterval(0.4f);
		seq1.Append(DOTween.To(() => sg.alpha, x => sg.alpha = x, 0, 0.2f));
		
		AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().waterOut, transform.position);
		
		Sequence seq = DOTween.Sequence();
		seq.Append(waterPoll.DOMove(end, 0.5f).SetEase(Ease.OutBack));
		seq.AppendInterval(0.2f);
		seq.AppendCallback(()=>{
			Destroy(waterPoll.gameObject);
		});
		currentDangers.Add(waterPoll);
	}

	public Transform generateHugeJumpParAt(Vector3 pos)
	{
		// The particle is offset 0.3 units to the right of the given point.
		Transform tf = Instantiate(hugeJumpParPrefab, pos + new Vector3(0.3f, 0, 0), Quaternion.identity) as Transform;
		return tf;
	}
	
	public Transform generateJumpEffectAt(Vector3 pos)
	{
		Transform tf = Instantiate(jumpEffectPrefab, pos, Quaternion.identity) as Transform;
		return tf;
	}
	
	public Transform generateLandEffectAt(Vector3 pos)
	{
		Transform tf = Instantiate(landEffectPrefab, pos, Quaternion.identity) as Transform;
		return tf;
	}
	
	public Transform generateSecondJumpEffectAt(Vector3 pos)
	{
		Transform tf = Instantiate(secondJumpEffectPrefab, pos, Quaternion.identity) as Transform;
		return tf;
	}

	/// <summary>
	/// The prefab must have a Canvas/Text child, whose text is set to the given word.
	/// </summary>
	public Transform createBlcokEffect(Vector3 pos, string word)
	{
		Transform tf = Instantiate(blockWordPrefab, pos, Quaternion.identity) as Transform;
		Text txt = tf.FindChild("Canvas/Text").GetComponent<Text>();
		txt.text = word;
		return tf;
	}

	public Transform createCoinScaleEffect(Vector3 pos, string word)
	{
		Transform tf = Instantiate(coinScalePrefab, pos, Quaternion.identity) as Transform;
		Text txt = tf.FindChild("Canvas/Text").GetComponent<Text>();
		txt.text = word;
		return tf;
	}

	public Transform createCoinEatEffect(Vector3 pos)
	{
		Transform tf = Instantiate(coinEatPrefab, pos, Quaternion.identity) as Transform;
		return tf;
	}

	/// <summary>
	/// Destroyed entries are dropped first, then each remaining transform has its tweens killed
	/// without being completed and is destroyed. The list is not emptied; destroyed entries drop
	/// out on the next call.
	/// </summary>
	public void CleanCurrentDangers()
	{
		currentDangers.RemoveAll(item => item == null);
		for(int i = 0; i < currentDangers.Count; i++)
		{
			Transform tf = currentDangers[i];
			tf.DOKill(false);
			Destroy(tf.gameObject);
		}
	}

	/// <summary>
	/// Plays the rocket sound at full volume and cancels any fade left from an earlier flight.
	/// Levels above the view center that reach into the view are split apart, with right-side
	/// children moving up 10 and left-side children down 10; levels entirely above the view are
	/// destroyed so UpdateLevels refills with flying pieces.
	/// </summary>
	public void EnterFlyMode()
	{
		Instance().state = "fly";
		cube.GetComponent<AudioSource>().clip = PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().rocket;
		cube.GetComponent<AudioSource>().Play();
		cube.GetComponent<AudioSource>().volume = 1;
		if(fadeRocketSoundRoutine != null)
		{
			StopCoroutine(fadeRocketSoundRoutine);
			fadeRocketSoundRoutine = null;
		}
		CleanCurrentDangers();
		// Restarts the count of flying pieces for this flight.
		currentCreatingFlyMapIndex = 0;
		Bounds camBounds = ROHelper.ViewPortInCamWorldBounds(null);
		List<Transform> removingList = new List<Transform>();
		for(int i = 0; i < levelPlatforms.childCount; i ++)
		{
			Transform level = levelPlatforms.GetChild(i);
			if(level.position.y > camBounds.center.y)
			{
				removingList.Add(level);
			}
		}

		for(int i = 0; i < removingList.Count; i ++)
		{
			Transform toRemove = removingList[i];
			Bounds bounds = toRemove.GetComponent<Collider2D>().bounds;
			if(bounds.min.y < camBounds.max.y)
			{
				for(int k = 0; k < toRemove.childCount; k ++)
				{
					Transform child = toRemove.GetChild(k);
					if(child.position.x > 0)
					{
						child.DOMoveY(10f, 0.5f).SetRelative();
					}else
					{
						child.DOMoveY(-10f, 0.5f).SetRelative();
					}
				}
			}else
			{
				Destroy(toRemove.gameObject);
			}
		}
	}

	/// <summary>
	/// Freezes the cube and drops the dead-follow object 8 units below the view, slowed for 2
	/// seconds. The sequence then shrinks the cube over 0.3 seconds and moves it into the hole over
	/// 0.4; it next moves the cube to previousHackerPosition with the camera 4 units above, sets
	/// state to game and destroys the hacker object. Finally the cube grows back over 0.3 seconds
	/// and physics and control return. A three-turn spin runs alongside for 2 seconds.
	/// </summary>
	public void BackFromHacker(Transform hole)
	{
		CCamFollow cf = Camera.main.GetComponent<CCamFollow>();
		Sequence seq = DOTween.Sequence();
		cube.GetComponent<Rigidbody2D>().isKinematic = true;
		cube.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		cube.canControl = false;
		Bounds camBounds = ROHelper.ViewPortInCamWorldBounds(null);
		Vector3 pos = deadFollow.transform.position;
		pos.y = camBounds.min.y - 8 ;
		deadFollow.transform.position = pos;
		deadFollow.GetComponent<CDeadFollow>().slowDownTimer = 2;
		seq.Append(cube.transform.DOScale(0, 0.3f));
		seq.Append(cube.transform.DOMove(hole.position, 0.4f));

		seq.AppendCallback(()=>{
			cube.transform.position = previousHackerPosition;

			Vector3 camPos = Camera.main.transform.position;
			camPos.y = cube.transform.position.y + 4f;
			Camera.main.transform.position = camPos;
			Instance().state = "game";
			Destroy(hackerMode.gameObject);
			hackerMode = null;
			cube.GetComponent<Rigidbody2D>().rotation = 0;
			cube.transform.rotation = Quaternion.identity;
		});
		seq.Append(cube.transform.DOScale(0.6f, 0.3f));
		seq.AppendCallback(()=>{
			cf.hasLowestPoint = true;
			cube.GetComponent<Rigidbody2D>().isKinematic = false;
			cube.canControl = true;
		});
		cube.transform.DORotate(new Vector3(0, 0, 360f * 3), 2f, RotateMode.FastBeyond360);

	}

	/// <summary>
	/// Each call advances at most one theme step, and each step requires the previous one, so a
	/// large score jump moves through the themes over several calls. The first step also narrows
	/// ROCallTimer to 2–4 seconds, and every step flags a bounder for the next tile.
	/// </summary>
	public void GameScoreChanged()
	{

		if(gameScore > 40 && toReplaceState == string.Empty)
		{
			toReplaceState = "blue";
			deadLightTargetTime = 4.5f;
			GetComponent<ROCallTimer>().targetTimeMin = 2;
			GetComponent<ROCallTimer>().targetTimeMax = 4;
			shouldAddBounder = true;
		} else if(gameScore > 100 && toReplaceState == "blue")
		{
			toReplaceState = "green";
			deadLightTargetTime = 4f;
			shouldAddBounder = true;
		}else if(gameScore > 150 && toReplaceState == "green")
		{
			toReplaceState = "grey";
			deadLightTargetTime = 3.5f;
			shouldAddBounder = true;
		}else if(gameScore > 220 && toReplaceState == "grey")
		{
			toReplaceState = "purple";
			shouldAddBounder = true;
			deadLightTargetTime = 3f;
		}

		CheckAndCreateItem();
	}

	private string RandomState()
	{
		return allStyleStates[UnityEngine.Random.Range(0, allStyleStates.Count)];
	}

	/// <summary>
	/// Up to the last threshold, items are considered only at the exact listed scores. After it,
	/// only scores that differ from 130 by a multiple of 30 qualify, such as 160, 190 and 220; 145
	/// gives −15 and is skipped.
	/// </summary>
	public void CheckAndCreateItem()
	{
		if(lastItem != null)
		{
			return;
		}
		bool shouldCreateItem = true;
		
		int maxScore = scoresToCreateItem[scoresToCreateItem.Count - 1];
		if(gameScore > maxScore)
		{
			if((maxScore- gameScore) % 30 != 0)
			{
				shouldCreateItem = false;
			}
		}else
		{
			shouldCreateItem = scoresToCreateItem.Contains(gameScore);
		}
		if(shouldCreateItem)
		{
			// One roll picks the item: by default 30% black hole, 30% rocket and 40% helmet.
			// MORE_BLACKHOLES gives 80/10/10, MORE_HELMET 10/10/80 and MORE_ROCKETS 10/80/10, and
			// these skills also skip the 80% placement roll.
			float r = UnityEngine.Random.Range(0f, 1f);
			
			Transform itemPrefab = null;
			float blackChance = 0.3f;
			float rocketChance = 0.3f;
			bool fixShould = false;
			if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.MORE_BLACKHOLES )
			{
				blackChance = 0.8f;
				rocketChance = 0.1f;
				fixShould = true;
			}else if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.MORE_HELMET )
			{
				blackChance = 0.1f;
				rocketChance = 0.1f;
				fixShould = true;
			}else if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.MORE_ROCKETS )
			{
				blackChance = 0.1f;
				rocketChance = 0.8f;
				fixShould = true;
			}
			if(r < blackChance)
			{
				itemPrefab = blackholePrefab;
			}else if(r < blackChance + rocketChance)
			{
				itemPrefab = rocketPrefab;
			}else
			{
				itemPrefab = helmetPrefab;
			}

			
			if(UnityEngine.Random.Range(0f, 1f) < chanceToCreateItem || fixShould)
			{
				// Shuffled platforms are scanned for the first one above the view that has a box
				// collider wider than 2 units, no PathFollow, and is neither meat nor bouncing.
				// The item sits 0.84 above that collider's center and is parented to the platform,
				// so it moves and is removed with it. If no platform fits, nothing is placed.
				List<CPlatform> platforms = new List<CPlatform>(levelPlatforms.GetComponentsInChildren<CPlatform>());
				platforms = ROHelper.Shuffle(platforms);
				CPlatform targetPlatform = null;
				Bounds camBounds = ROHelper.ViewPortInCamWorldBounds(null);
				for(int i = 0; i < platforms.Count; i ++)
				{
					CPlatform cp = platforms[i];
					if(cp.transform.position.y > camBounds.max.y && cp.GetComponent<BoxCollider2D>() != null && cp.GetComponent<PathFollow>() == null)
					{
						BoxCollider2D boxCollider2D = cp.GetComponent<BoxCollider2D>();
						if(boxCollider2D.bounds.extents.x > 1.0f && !cp.isMeat && !cp.isBouncingPlatform)
						{
							targetPlatform = cp;
							break;
						}
					}
				}
				if(targetPlatform != null)
				{
					BoxCollider2D targetBC2d = targetPlatform.GetComponent<BoxCollider2D>();
					Vector3 posCreate = targetBC2d.bounds.center;
					posCreate.y += 0.84f;
					Transform item = Instantiate(itemPrefab, posCreate, Quaternion.identity) as Transform;
					item.parent = targetPlatform.transform;
					lastItem = item;
				}
			}
		}
	}
	
	/// <summary>
	/// Walks descendants recursively; the root's own renderer is left alone. A sprite at index i of
	/// originalSprites becomes entry i of the theme set when that set is long enough; for an empty
	/// or unknown theme the set is empty and sprites stay unchanged. If a child has ROSpriteHelper,
	/// it is told to start replacing before the swap and disabled after it.
	/// </summary>
	public void replaceTheChildHasSprite(Transform sp)
	{
		List<Sprite> fromSprites = new List<Sprite>();
		if (toReplaceState == "blue")
		{
			fromSprites = blueSprites;
		}else if (toReplaceState == "green")
		{
			fromSprites = greenSprites;
		}else if (toReplaceState == "grey")
		{
			fromSprites = greySprites;
		}else if (toReplaceState == "purple")
		{
			fromSprites = purpleSprites;
		}

		if(sp.GetComponent<CBackgrounder>())
		{
			sp.GetComponent<CBackgrounder>().bgType = toReplaceState;
		}
		
		for(int i=0; i < sp.childCount; i++)
		{
			Transform child = sp.GetChild(i);
			
			if(child.GetComponent<SpriteRenderer>() != null)
			{
				SpriteRenderer sr = child.GetComponent<SpriteRenderer>();
				if(child.GetComponent<ROSpriteHelper>() != null)
				{
					child.GetComponent<ROSpriteHelper>().StartReplace();
				}
				if(Instance().originalSprites.Contains(sr.sprite))
				{
					int index = originalSprites.IndexOf(sr.sprite);
					if (fromSprites.Count > index)
					{
						sr.sprite = fromSprites[index];
					}
				}
				if(child.GetComponent<ROSpriteHelper>() != null)
				{
					child.GetComponent<ROSpriteHelper>().enabled = false;
				}
			}
			if(child.childCount > 0 )
			{
				replaceTheChildHasSprite(child);
			}
		}
	}

	/// <summary>
	/// Returns true about 20% of the time under RANDOM_ANTI and false otherwise.
	/// </summary>
	public bool ShouldRandomAnti()
	{
		if(CSpecialSkills.getCurrentSkillType() == CSpecialSkills.SkillType.RANDOM_ANTI )
		{
			float r = UnityEngine.Random.Range(0f, 1f);
			if(r < 0.2f)
			{
				return true;
			}else
			{
				return false;
			}
		}
		return false;
	}

    /// <summary>
    /// Lets other scripts register hazards so that revives and flights clear them along with the
    /// rest.
    /// </summary>
    public void AddToDangers(Transform danger) {
        currentDangers.Add(danger);
    }
}
