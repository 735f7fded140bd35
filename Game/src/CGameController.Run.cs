using System.Collections.Generic;
using UnityEngine;
using Lean;

public partial class CGameController
{
	private float runStartY;
	private List<string> trainLines = new List<string>(){"TRAIN_TILT", "TRAIN_JUMP", "TRAIN_DOUBLE_JUMP"};

	void Awake()
	{
		cube = GameObject.FindGameObjectWithTag("Hero").GetComponent<CCube>();
		runStartY = cube.transform.position.y;
	}

	/// <summary>
	/// While the cube climbs, each whole unit above where the run began is a point, and each point is
	/// posted as GameScoreChanged.
	/// </summary>
	void LateUpdate()
	{
		if (state != "start_boost" && state != "game" && state != "fly")
		{
			return;
		}
		int climbed = Mathf.FloorToInt(cube.transform.position.y - runStartY);
		while (gameScore < climbed)
		{
			gameScore ++;
			NotificationCenter.DefaultCenter.PostNotification(this, "GameScoreChanged");
		}
	}

	/// <summary>
	/// Each training step shows its line and waits for a jump; after the last the game begins.
	/// </summary>
	public void MoveToNextTrain()
	{
		if (trainningIndex < trainLines.Count)
		{
			trainingTransform.trainText.text = LeanLocalization.GetTranslationText(trainLines[trainningIndex]);
			trainningIndex ++;
			state = "train_wait_action";
		}
		else
		{
			trainingTransform.gameObject.SetActive(false);
			GameStart();
		}
	}

	/// <summary>
	/// The hacker level is placed well below the run and its start line, so that nothing of the run is
	/// met or removed meanwhile.
	/// </summary>
	public void EnterHackerMode()
	{
		previousHackerPosition = cube.transform.position;
		state = "hacker";
		CleanCurrentDangers();
		Transform mode = Instantiate(hackerModePrefab, new Vector3(0, Mathf.Min(cube.transform.position.y, startLine.position.y) - 100f, 0), Quaternion.identity) as Transform;
		hackerMode = mode.GetComponent<CHackerModeControl>();
		hackerMode.StartTheMode();
	}
}
