/*
 * Localises the menu and game labels at startup. It picks a language from the device's system
 * language, sets the text size and vertical shift that go with it, and then gives every referenced
 * label the shared font and its localised string. The Choose methods only set the language and the
 * two layout fields, and SetLanguageAttributes applies them, so that call must come after the
 * switch in Start. Buttons are resized and shifted through SetOffets, while plain SpriteText
 * fields only receive a font and, in most cases, text.
 */
using UnityEngine;

public class L : MonoBehaviour
{
	public TextAsset universalFont;
	public Material universalMaterial;

	public UIButton startButton;
	public UIButton moreButton;
	public UIButton villageButton;
	public UIButton castleButton;
	public UIButton horseButton;

	public UIButton gameTypeBack;

	public UIButton upgradeButtonCastle;
	public UIButton restorePurchasesButtonCastle;
	public UIButton backButtonCastle;
	public SpriteText castleTitle;
	public SpriteText castleSS1Text;
	public SpriteText castleHorseSS1Text;
	public SpriteText removeAdsText;
	public SpriteText castlePlusText;

	public UIButton upgradeButtonHorse;
	public UIButton restorePurchasesButtonHorse;
	public UIButton backButtonHorse;
	public SpriteText horseText1;
	public SpriteText modeText;
	public SpriteText horseText2;
	public SpriteText ultimateArcherText;
	public SpriteText horsePlusText;

	public UIButton normalButton;
	public UIButton difficultButton;
	public UIButton expertButton;
	public UIButton difficultyBack;

	public SpriteText loadingText;

	public SpriteText roundText;
	public SpriteText windText;
	public SpriteText scoreMissText;

	public UIButton pauseMainMenu;
	public UIButton resumeButton;
	public UIButton completeMainMenu;
	public UIButton replayButton;

	public SpriteText highScoreText;
	public SpriteText scoreText;

	/// <summary>
	/// These defaults apply when a Choose method leaves the field unset; ChoosePortuguese sets
	/// neither, so it keeps size 30 and no shift.
	/// </summary>
	float myCharacterSize = 30f;
	float myYOffset;

	// Use this for initialization
	void Start()
	{
		// The SystemLanguage value is compared by its enum name; any name not listed falls through
		// to English.
		string currentLanguage = Application.systemLanguage.ToString();

		Debug.Log(currentLanguage);
		switch (currentLanguage)
		{
			case "English" :
				ChooseEnglish();
				break;
			case "German" :
				ChooseGerman();
				break;
			case "Japanese" :
				ChooseJapanese();
				break;
			case "Korean" :
				ChooseKorean();
				break;
			case "Chinese" :
				ChooseChinese();
				break;
			case "Spanish" :
				ChooseSpanish();
				break;
			case "Italian" :
				ChooseItalian();
				break;
			case "French" :
				ChooseFrench();
				break;
			case "Portuguese" :
				ChoosePortuguese();
				break;
			case "Dutch" :
				ChooseDutch();
				break;
			case "Russian" :
				ChooseRussian();
				break;
			default :
				ChooseEnglish();
				break;
		}

		// Every label gets the same font asset and material whatever the language; only the
		// strings, size and shift differ.
		SetLanguageAttributes(universalFont, universalMaterial);
	}

	#region Language Functions
	/// <summary>
	/// Most languages use size 20 with a −0.5 shift. Japanese and Chinese use −2, and Korean uses
	/// size 22 with −2.
	/// </summary>
	void ChooseDutch()
	{
		Localisation.SetLanguage("Dutch");
		myCharacterSize = 20f;
		myYOffset = -0.5f;
	}
	void ChooseRussian()
	{
		Localisation.SetLanguage("Russian");
		myCharacterSize = 20f;
		myYOffset = -0.5f;
	}
	void ChooseSpanish()
	{
		Localisation.SetLanguage("Spanish");
		myCharacterSize = 20f;
		myYOffset = -0.5f;
	}
	void ChooseItalian()
	{
		Localisation.SetLanguage("Italian");
		myCharacterSize = 20f;
		myYOffset = -0.5f;
	}
	void ChooseFrench()
	{
		Localisation.SetLanguage("French");
		myCharacterSize = 20f;
		myYOffset = -0.5f;
	}
	void ChoosePortuguese()
	{
		// Sets only the language, leaving size and shift at the field defaults.
		Localisation.SetLanguage("Portugese");
	}
	void ChooseEnglish()
	{
		myCharacterSize = 20f;
		myYOffset = -0.5f;
		Localisation.SetLanguage("English");
	}
	void ChooseJapanese()
	{
		Localisation.SetLanguage("Japanese");
		myCharacterSize = 20f;
		myYOffset = -2f;
	}
	void ChooseKorean()
	{
		Localisation.SetLanguage("Korean");
		myCharacterSize = 22f;
		myYOffset = -2f;
	}
	void ChooseGerman()
	{
		Localisation.SetLanguage("German");
		myCharacterSize = 20f;
		myYOffset = -0.5f;
	}
	void ChooseChinese()
	{
		// The "Chinese" system language maps to the "ChineseSimplified" key.
		Localisation.SetLanguage("ChineseSimplified");
		myCharacterSize = 20f;
		myYOffset = -2f;
	}
	#endregion

	/// <summary>
	/// Translate moves the text relative to its current local position, so the shift adds to the
	/// scene placement; for example, −0.5 lowers the label half a unit, and a second call would
	/// lower it again.
	/// </summary>
	void SetOffets(SpriteText text, float characterSize, float yOffset)
	{
		text.SetCharacterSize(characterSize);
		text.transform.Translate(new Vector3(0f, yOffset, 0f));
	}

	void SetLanguageAttributes(TextAsset font, Material fontMaterial)
	{
		// Each button follows the same three steps: set the font on its inner spriteText, resize
		// and shift that text, then assign the localised string through the button.
		startButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(startButton.spriteText, myCharacterSize, myYOffset);
		startButton.Text = Localisation.GetString("MENU_START");

		moreButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(moreButton.spriteText, myCharacterSize, myYOffset);
		moreButton.Text = Localisation.GetString("MENU_MORE");

		// The village, castle and horse game-type buttons follow the same pattern as the start and
		// more buttons.
		villageButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(villageButton.spriteText, myCharacterSize, myYOffset);
		villageButton.Text = Localisation.GetString("MENU_VILLAGE");

		castleButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(castleButton.spriteText, myCharacterSize, myYOffset);
		castleButton.Text = Localisation.GetString("MENU_CASTLE");

		horseButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(horseButton.spriteText, myCharacterSize, myYOffset);
		horseButton.Text = Localisation.GetString("MENU_HORSE");

		gameTypeBack.spriteText.SetFont(font, fontMaterial);
		SetOffets(gameTypeBack.spriteText, myCharacterSize, myYOffset);
		gameTypeBack.Text = Localisation.GetString("MENU_BACK");

		// The castle upgrade panel buttons are handled the same way as the menu buttons.
		upgradeButtonCastle.spriteText.SetFont(font, fontMaterial);
		SetOffets(upgradeButtonCastle.spriteText, myCharacterSize, myYOffset);
		upgradeButtonCastle.Text = Localisation.GetString("MENU_UPGRADE");

		restorePurchasesButtonCastle.spriteText.SetFont(font, fontMaterial);
		SetOffets(restorePurchasesButtonCastle.spriteText, myCharacterSize, myYOffset);
		restorePurchasesButtonCastle.Text = Localisation.GetString("MENU_RESTORE_PURCHASES");

		backButtonCastle.spriteText.SetFont(font, fontMaterial);
		SetOffets(backButtonCastle.spriteText, myCharacterSize, myYOffset);
		backButtonCastle.Text = Localisation.GetString("MENU_BACK");

		// Plain SpriteText labels get the font and string but keep the size and position set in
		// the scene.
		castleTitle.SetFont(font, fontMaterial);
		castleTitle.Text = Localisation.GetString("MENU_TWOGAMEMODES");

		castleSS1Text.SetFont(font, fontMaterial);
		castleSS1Text.Text = Localisation.GetString("MENU_CASTLE_TITLE");
		castleHorseSS1Text.SetFont(font, fontMaterial);
		castleHorseSS1Text.Text = Localisation.GetString("MENU_HORSE_TITLE");

		removeAdsText.SetFont(font, fontMaterial);
		removeAdsText.Text = Localisation.GetString("GUI_REMOVE_ADS");

		// Only the font changes here; no string is assigned to this label.
		castlePlusText.SetFont(font, fontMaterial);

		// The horse panel repeats the castle panel's upgrade, restore and back buttons with the
		// same keys.
		upgradeButtonHorse.spriteText.SetFont(font, fontMaterial);
		SetOffets(upgradeButtonHorse.spriteText, myCharacterSize, myYOffset);
		upgradeButtonHorse.Text = Localisation.GetString("MENU_UPGRADE");

		restorePurchasesButtonHorse.spriteText.SetFont(font, fontMaterial);
		SetOffets(restorePurchasesButtonHorse.spriteText, myCharacterSize, myYOffset);
		restorePurchasesButtonHorse.Text = Localisation.GetString("MENU_RESTORE_PURCHASES");

		backButtonHorse.spriteText.SetFont(font, fontMaterial);
		SetOffets(backButtonHorse.spriteText, myCharacterSize, myYOffset);
		backButtonHorse.Text = Localisation.GetString("MENU_BACK");

		horseText1.SetFont(font, fontMaterial);
		horseText1.Text = Localisation.GetString("GUI_HORSE_1");

		modeText.SetFont(font, fontMaterial);
		modeText.Text = Localisation.GetString("MENU_NEWGAMEMODE");

		horseText2.SetFont(font, fontMaterial);
		horseText2.Text = Localisation.GetString("GUI_HORSE_2");

		ultimateArcherText.SetFont(font, fontMaterial);
		ultimateArcherText.Text = Localisation.GetString("GUI_HORSE_3");

		// As with castlePlusText, only the font is set.
		horsePlusText.SetFont(font, fontMaterial);

		// The three difficulty buttons and their back button get the same size and shift as the
		// menu buttons.
		normalButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(normalButton.spriteText, myCharacterSize, myYOffset);
		normalButton.Text = Localisation.GetString("MENU_NORMAL");

		difficultButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(difficultButton.spriteText, myCharacterSize, myYOffset);
		difficultButton.Text = Localisation.GetString("MENU_DIFFICULT");

		expertButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(expertButton.spriteText, myCharacterSize, myYOffset);
		expertButton.Text = Localisation.GetString("MENU_EXPERT");

		difficultyBack.spriteText.SetFont(font, fontMaterial);
		SetOffets(difficultyBack.spriteText, myCharacterSize, myYOffset);
		difficultyBack.Text = Localisation.GetString("MENU_BACK");

		// The loading label and the round and wind labels are plain text, so they are not resized
		// or shifted.
		loadingText.SetFont(font, fontMaterial);
		loadingText.Text = Localisation.GetString("MENU_LOADING");

		roundText.SetFont(font, fontMaterial);
		roundText.Text = Localisation.GetString("GUI_ROUND");

		windText.SetFont(font, fontMaterial);
		windText.Text = Localisation.GetString("GUI_WIND");

		// Only the font is set; no string is assigned here.
		scoreMissText.SetFont(font, fontMaterial);

		// The pause and completion buttons share the "MENU_MAINMENU" key but are separate objects,
		// so each is set on its own.
		pauseMainMenu.spriteText.SetFont(font, fontMaterial);
		SetOffets(pauseMainMenu.spriteText, myCharacterSize, myYOffset);
		pauseMainMenu.Text = Localisation.GetString("MENU_MAINMENU");

		resumeButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(resumeButton.spriteText, myCharacterSize, myYOffset);
		resumeButton.Text = Localisation.GetString("MENU_RESUME");

		completeMainMenu.spriteText.SetFont(font, fontMaterial);
		SetOffets(completeMainMenu.spriteText, myCharacterSize, myYOffset);
		completeMainMenu.Text = Localisation.GetString("MENU_MAINMENU");

		replayButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(replayButton.spriteText, myCharacterSize, myYOffset);
		replayButton.Text = Localisation.GetString("MENU_REPLAY");

		highScoreText.SetFont(font, fontMaterial);
		// These keys are fetched with no extra argument here, whereas CastleGameManager passes the
		// number with the same keys.
		highScoreText.Text = Localisation.GetString("GUI_HIGHSCORE");

		scoreText.SetFont(font, fontMaterial);
		scoreText.Text = Localisation.GetString("GUI_SCORE");
	}

	void Update()
	{

	}
}
