/*
 * Defines the character skills, a translated description for each, and a lookup of the selected
 * character's skill through CShopPage.skillTypes. Descriptions are translated with
 * LeanLocalization at call time, so they follow the current language; the shop appends them to
 * character names.
 */
using UnityEngine;
using Lean;
public class CSpecialSkills : MonoBehaviour {

	/// <summary>
	/// Values are stored by name in CShopPage.skillTypes, and the enum's own order differs from the
	/// character order; reordering members changes their integer values.
	/// </summary>
	public enum SkillType
	{
		NONE,
		COINSX5_IN_BLACKHOLE,
		ANTI_FORK,
		RANDOM_ANTI,
		ROPE_HIGHER,
		EASIER,
		SLOW_WATER_FLOOD_IN_BLACKHOLE,
		HEAD_START,
		GET_JETPACK_WITH_HELMET,
		TRIPLE_COINS,
		DOUBLE_COINS,
		MORE_ROCKETS,
		MORE_HELMET,
		HELMET_START,
		MORE_BLACKHOLES,
		HARDER_LEVEL_AT_START,
		FREE_RELIFE_ONCE,
		CHEAPER_RELIFE,
		ANTI_VENOM,
		SLOW_WATER,
		ANTI_BOOMS,
	};

	/// <summary>
	/// Every member except NONE has a case; NONE returns the empty string, which the shop never
	/// shows because it skips NONE.
	/// </summary>
	public static string DescriptionForSkillType(SkillType type)
	{
		string desc = "";
		switch (type) {
		case SkillType.DOUBLE_COINS:
			desc = LeanLocalization.GetTranslationText ("Double coins");
			break;
		case SkillType.SLOW_WATER:
			desc = LeanLocalization.GetTranslationText ("Slower water flood");
			break;
		case SkillType.TRIPLE_COINS:
			desc = LeanLocalization.GetTranslationText ("Triple coins");
			break;
		case SkillType.MORE_ROCKETS:
			desc = LeanLocalization.GetTranslationText ("Greater chance to see jetpack");
			break;
		case SkillType.MORE_HELMET:
			desc = LeanLocalization.GetTranslationText ("Greater chance to see helmet");
			break;
		case SkillType.HELMET_START:
			desc =LeanLocalization.GetTranslationText ("Get a helmet in every start");
			break;
		case SkillType.MORE_BLACKHOLES:
			desc = LeanLocalization.GetTranslationText ("Greater chance to see blackhole");
			break;
		case SkillType.HARDER_LEVEL_AT_START:
			desc = LeanLocalization.GetTranslationText ("HARD MODE! Chance to get 5x coins");
			break;
		case SkillType.FREE_RELIFE_ONCE:
			desc = LeanLocalization.GetTranslationText ("Revive for free in the first death!");
			break;
		case SkillType.CHEAPER_RELIFE:
			desc = LeanLocalization.GetTranslationText ("Revive cheaper");
			break;
		case SkillType.ANTI_VENOM:
			desc = LeanLocalization.GetTranslationText ("ANTI VENOM");
			break;
		case SkillType.ANTI_BOOMS:
			desc = LeanLocalization.GetTranslationText ("ANTI BOOMS");
			break;
		case SkillType.COINSX5_IN_BLACKHOLE:
			desc = LeanLocalization.GetTranslationText ("x5 Coins get in blackhole");
			break;
		case SkillType.ANTI_FORK:
			desc = LeanLocalization.GetTranslationText ("ANTI FORKS");
			break;
		case SkillType.RANDOM_ANTI:
			desc = LeanLocalization.GetTranslationText ("Chance to avoid dangers");
			break;
		case SkillType.ROPE_HIGHER:
			desc = LeanLocalization.GetTranslationText ("Jump higher on ropes");
			break;
		case SkillType.EASIER:
			desc = LeanLocalization.GetTranslationText ("Game gets a bit easier");
			break;
		case SkillType.SLOW_WATER_FLOOD_IN_BLACKHOLE:
			desc = LeanLocalization.GetTranslationText ("Slower water flood in blackholes");
			break;
		case SkillType.HEAD_START:
			desc = LeanLocalization.GetTranslationText ("Jump higher on the starting rope");
			break;
		case SkillType.GET_JETPACK_WITH_HELMET:
			desc = LeanLocalization.GetTranslationText ("Jetpack comes with a extra helmet!");
			break;
		}
		return desc;
	}

	/// <summary>
	/// Treats playerData.selectedChar as a character number; an index at or past the table's end
	/// gives NONE. Example: selectedChar 20 returns ANTI_VENOM, and 22 returns NONE.
	/// </summary>
	public static SkillType getCurrentSkillType()
	{

		if (CShopPage.skillTypes.Length > PersistentSingleton<CLogicController>.Instance.playerData.selectedChar) {
			return CShopPage.skillTypes[PersistentSingleton<CLogicController>.Instance.playerData.selectedChar];
		}
		return SkillType.NONE;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
