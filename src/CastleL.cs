/*
 * Localises the Castle scene's menu, pause and results labels at startup. Start reads the device
 * language and calls one Choose method per language. Each Choose method selects the Localisation
 * table, sets the shared myCharacterSize and myYOffset, and then calls SetLanguageAttributes.
 * SetLanguageAttributes puts the universal font on every label, resizes and shifts the button
 * labels, and fills each text from the table. The language must be set before any string is
 * fetched, and the whole pass runs once because the shift adds to the current position.
 */
using UnityEngine;

public class CastleL : MonoBehaviour {

	public TextAsset universalFont;
	public Material universalMaterial;

	public UIButton normalButton;
	public UIButton difficultButton;
	public UIButton expertButton;
	public UIButton returnButton;
	public SpriteText loadingText;
	
	public SpriteText timeText;
	
	
	public UIButton pauseMainMenu;
	
	public UIButton resumeButton;
	
	
	public UIButton completeMainMenu;
	
	public UIButton replayButton;
	
	public SpriteText highScoreText;
	
	public SpriteText scoreText;
	
	public SpriteText accuracyText;
	
	public SpriteText accuracyBonusText;
	
	public SpriteText scarecrowBonusText;
	
	public SpriteText gameCompleteText;
	
	/// <summary>
	/// Glyph size given to SetCharacterSize for button labels; every Choose method except
	/// ChoosePortuguese replaces this starting value of 30.
	/// </summary>
	private float myCharacterSize = 30;
	
	/// <summary>
	/// Vertical shift applied to each button label; it starts at 0, so a language that never sets
	/// it leaves the labels where the scene placed them.
	/// </summary>
	private float myYOffset;
	
	// Use this for initialization
	void Start () {
		// The SystemLanguage enum name, such as English or Korean, is matched as a string below;
		// any name without a case, for example ChineseTraditional, falls to the default and gets
		// English.
		string currentLanguage = Application.systemLanguage.ToString();
		
		Debug.Log(currentLanguage);
		
		switch(currentLanguage) {
			case "English":
				ChooseEnglish();
				break;
			case "German":
				ChooseGerman();
				break;
			case "Japanese":
				ChooseJapanese();
				break;
			case "Korean":
				ChooseKorean();
				break;
			// Only the plain Chinese value reaches this case, and it selects the ChineseSimplified
			// table.
			case "Chinese":
				ChooseChinese();
				break;
			case "Spanish":
				ChooseSpanish();
				break;
			case "Italian":
				ChooseItalian();
				break;
			case "French":
				ChooseFrench();
				break;
			case "Portuguese":
				ChoosePortuguese();
				break;
			case "Dutch":
				ChooseDutch();
				break;
			case "Russian":
				ChooseRussian();
				break;
			default:
				ChooseEnglish();
				break;
		}
	}
	
	void ChooseDutch() {
		Localisation.SetLanguage("Dutch");
		
		myCharacterSize = 20f;
		myYOffset = -0.5f;
		
		SetLanguageAttributes(universalFont, universalMaterial);
	}
	
	void ChooseRussian() {
		Localisation.SetLanguage("Russian");
		
		myCharacterSize = 20f;
		myYOffset = -0.5f;
		
		SetLanguageAttributes(universalFont, universalMaterial);
	}
	
	void ChooseSpanish() {
		Localisation.SetLanguage("Spanish");
		
		myCharacterSize = 20f;
		myYOffset = -0.5f;
		
		SetLanguageAttributes(universalFont, universalMaterial);
	}
	
	void ChooseItalian() {
		Localisation.SetLanguage("Italian");
		
		myCharacterSize = 20f;
		myYOffset = -0.5f;
		
		SetLanguageAttributes(universalFont, universalMaterial);
	}
	
	void ChooseFrench() {
		Localisation.SetLanguage("French");
		
		myCharacterSize = 20f;
		myYOffset = -0.5f;
		
		SetLanguageAttributes(universalFont, universalMaterial);
	}
	
	/// <summary>
	/// Sets only the table, so the button labels keep the initial size 30 and a shift of 0.
	/// </summary>
	void ChoosePortuguese() {
		Localisation.SetLanguage("Portugese");
		
		SetLanguageAttributes(universalFont, universalMaterial);
	}
	
	void ChooseEnglish() {
		Localisation.SetLanguage("English");
		
		myCharacterSize = 20f;
		myYOffset = -0.5f;
		
		SetLanguageAttributes(universalFont, universalMaterial);
	}
	
	/// <summary>
	/// Japanese, Korean and Chinese shift labels down by 2 units instead of 0.5; Korean also uses
	/// size 22 instead of 20.
	/// </summary>
	void ChooseJapanese() {
		Localisation.SetLanguage("Japanese");
		
		myCharacterSize = 20f;
		myYOffset = -2f;
		
		SetLanguageAttributes(universalFont, universalMaterial);
	}
	
	void ChooseKorean() {
		Localisation.SetLanguage("Korean");
		
		myCharacterSize = 22f;
		myYOffset = -2f;
		
		SetLanguageAttributes(universalFont, universalMaterial);
	}
	
	void ChooseGerman() {
		Localisation.SetLanguage("German");
		
		myCharacterSize = 20f;
		myYOffset = -0.5f;
		
		SetLanguageAttributes(universalFont, universalMaterial);
	}
	
	void ChooseChinese() {
		Localisation.SetLanguage("ChineseSimplified");
		
		myCharacterSize = 20f;
		myYOffset = -2f;
		
		SetLanguageAttributes(universalFont, universalMaterial);
	}
	
	/// <summary>
	/// Sets the glyph size, then moves the label by yOffset along its own local Y axis. Translate
	/// is relative, so each call adds to the last one: two calls with -0.5 leave a label 1 unit
	/// lower.
	/// </summary>
	void SetOffets(SpriteText text, float characterSize, float yOffset) {
		text.SetCharacterSize(characterSize);
		
		text.transform.Translate(new Vector3(0f, yOffset, 0f));
	}
	
	/// <summary>
	/// Reads myCharacterSize and myYOffset as they stand, so the calling Choose method sets them
	/// first. Every referenced label must be assigned in the scene, because each one is
	/// dereferenced with no null check.
	/// </summary>
	void SetLanguageAttributes(TextAsset font, Material fontMaterial) {
		normalButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(normalButton.spriteText, myCharacterSize, myYOffset);
		normalButton.Text = Localisation.GetString ("MENU_NORMAL");
				
		difficultButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(difficultButton.spriteText, myCharacterSize, myYOffset);
		difficultButton.Text = Localisation.GetString ("MENU_DIFFICULT");
		
		expertButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(expertButton.spriteText, myCharacterSize, myYOffset);
		expertButton.Text = Localisation.GetString ("MENU_EXPERT");
		
		returnButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(returnButton.spriteText, myCharacterSize, myYOffset);
		returnButton.Text = Localisation.GetString ("MENU_RETURN");
		
		// Plain labels like this one get only the font and text; their size and position stay as
		// set in the scene.
		loadingText.SetFont(font, fontMaterial);
		loadingText.Text = Localisation.GetString ("MENU_LOADING");
		
		timeText.SetFont(font, fontMaterial);
		timeText.Text = Localisation.GetString("GUI_TIME");
		
		pauseMainMenu.spriteText.SetFont(font, fontMaterial);
		SetOffets(pauseMainMenu.spriteText, myCharacterSize, myYOffset);
		pauseMainMenu.Text = Localisation.GetString ("MENU_MAINMENU");
		
		resumeButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(resumeButton.spriteText, myCharacterSize, myYOffset);
		resumeButton.Text = Localisation.GetString ("MENU_RESUME");
		
		completeMainMenu.spriteText.SetFont(font, fontMaterial);
		SetOffets(completeMainMenu.spriteText, myCharacterSize, myYOffset);
		// Uses the same MENU_MAINMENU key as the pause menu button.
		completeMainMenu.Text = Localisation.GetString ("MENU_MAINMENU");
		
		replayButton.spriteText.SetFont(font, fontMaterial);
		SetOffets(replayButton.spriteText, myCharacterSize, myYOffset);
		replayButton.Text = Localisation.GetString ("MENU_REPLAY");
		
		highScoreText.SetFont(font, fontMaterial);
		highScoreText.Text = Localisation.GetString ("GUI_HIGHSCORE");
		
		scoreText.SetFont(font, fontMaterial);
		scoreText.Text = Localisation.GetString ("GUI_SCORE");
		
		accuracyText.SetFont(font, fontMaterial);
		accuracyText.Text = Localisation.GetString ("GUI_ACCURACY");
		
		accuracyBonusText.SetFont(font, fontMaterial);
		accuracyBonusText.Text = Localisation.GetString ("GUI_ACCURACY_BONUS");
		
		scarecrowBonusText.SetFont(font, fontMaterial);
		scarecrowBonusText.Text = Localisation.GetString ("GUI_SCARECROW_BONUS");
		
		gameCompleteText.SetFont(font, fontMaterial);
		gameCompleteText.Text = Localisation.GetString ("GUI_GAME_COMPLETE");	
	}
		
	void Update () {
	
	}

}
