/*
 * Scene-wide holder of constants, tuning numbers and inspector references, such as prefabs,
 * containers, text fields, colors, curves and audio sources. Other code reaches them through the
 * static inst set in Awake and cleared in OnDestroy; PGSolverManager, for example, instantiates
 * pfLetter from here for each revealed letter.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class PGVars : MonoBehaviour
{
	public const string achievementEasy = "YOUR_ACHIEVEMENT_ID_EASY";
	public const string achievementMedium = "YOUR_ACHIEVEMENT_ID_MEDIUM";
	public const string achievementHard = "YOUR_ACHIEVEMENT_ID_HARD";
	public const string achievementExpert = "YOUR_ACHIEVEMENT_ID_EXPERT";
	public const string achievementFastGenius = "YOUR_ACHIEVEMENT_ID_FAST_GENIUS";
	
	public const ulong FastAndGeniusScore = 50000;

	public static PGVars inst = null;
	
	/// <summary>
	/// Filled from _hintcost in Awake, so a read before Awake sees 0.
	/// </summary>
	public PGInt HINTCOST = new PGInt(0);
	public int _hintcost;
	
	public int FIRSTTIMECOIN = 200;
	public int DAILYPUZZLEREWARD = 100;//Daily puzzle correct solve
	
	public Transform BoardContainer;
	public GameObject pfCell;
	public GameObject[] pfLetters;
	public GameObject pfLevelItem;
	public GameObject pfDailyLetter;
	public GameObject pfDailyLetterB;
	public GameObject pfDailyLetterCell;
	public Transform trDailyContainer;
	public Transform trDailyContainerB;
	
	public int[] DailyPuzzleRewards;
	
	public tk2dSpriteCollectionData LevelPreview_TR;
	public tk2dSpriteCollectionData LevelPreview_EN;
	public Color selectedBGColor;
	public Color NormalBGColor;
	public Color selectedTextColor;
	public Color NormalTextColor;
	public tk2dSlicedSprite SelectedLettersBG;
	public TextMeshPro tmSelectedLetters;
	public Transform Levels_Parent;
	public tk2dUIScrollableArea Levels_Scroll;
	public GameObject pfWordParticle;
	public GameObject pfScoreText;
	public GameObject pfCoinEarnText;
	public Transform trEarnCoinTextTarget;
	public Transform trScoreTextTarget;
	public Transform trScoreTextParent;
	public GameObject pfAlreadyCompleted;	
	public GameObject trLevelDetails;
	public TextMeshPro tmMainScreenScore;
	public TextMeshPro tmGamePlayScore;
	public Sprite sDefaultSprite;
	[HideInInspector]
	public Sprite sFacebookSprite;
	
	public AnimationCurve WindowAnimIntroCurve;
	public AnimationCurve LetterFallDownCurve;
	
	/// <summary>
	/// Instantiated by PGSolverManager.OpenLetter once for each revealed letter.
	/// </summary>
	public GameObject pfLetter;
	public GameObject pfSolvedParticle;
	public GameObject goFBAskFriends;
	
	public TextMeshPro tmGamePlay_Language;
	public TextMeshPro tmGamePlay_Level;
	public TextMeshPro tmGamePlay_CoinCount;
	public TextMeshPro tmShop_CoinCount;
	public TextMeshPro tmGetFree_CoinCount;
	public TextMeshPro tmDaily_GamePlay_CoinCount;
	public TextMeshPro tmDaily_Completed_CoinCount;
	public TextMeshPro tmGamePlay_SolvedCount;
	public TextMeshPro tmGameTimer;
	public Color[] FirstLetterColors;
	public GameObject LeaderBoardIcon;
	public GameObject ShowHintAnim;
	
	public AudioSource SuccessAS;
	public AudioSource WrongAS;
	public AudioSource AAAA_AS;
	public AudioSource DailySolved_AS;
	public AudioSource BGMusic_AS;
	
	public tk2dUIItem HintUi;

	public Color32 LevelCurrentColor;
			
	//Timer
	public Color TimerColorNormal = Color.white;
	/// <summary>
	/// These colours are only defaults; values set in the inspector replace them.
	/// </summary>
	public Color TimerColorWarning = Color.yellow;
	public Color TimerColorCritical = Color.red;		
	
	public GameObject dailyIconDisabler;
	
	public GameObject pfLeaderboardItem;
	public GameObject pfLeaderInvite;
	
	public TextMeshPro tmHourlyRewardText;
	public GameObject goHourlyRewardParent;
	
	public PGSettingsSlider SFXSlider;
	
	public GameObject BriroTecButton;
	
	public GameObject pfTac;
	
	void Awake()
	{
		// Copies the inspector hint cost into the PGInt that other code reads.
		HINTCOST.Value = _hintcost;
		inst = this;
	}	
		
	void OnDestroy()
	{
		// Cleared so that inst never points at a destroyed object.
		inst = null;
	}
}
