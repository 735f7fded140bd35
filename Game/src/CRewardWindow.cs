/*
 * References to a reward window's title, two amount texts and coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class CRewardWindow : MonoBehaviour
{
	public Text rewardAmount;
	public Text rewardBaseAmount;
	public Text rewardTitle;
	public Transform rewardCoins;
}
