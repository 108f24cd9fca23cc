/*
 * Pause popup. While enabled it pauses the game and shows the height from the scene's
 * ProgressTracker. It resumes the game when disabled. Its buttons resume, reload "Game" or load
 * "StartScreen", matched by the sender's GameObject name.
 */
using UnityEngine;

public class PauseMenu : IngameMenu 
{
	public TextMesh Height;
	public TextMesh HeightLabel;
	public SpriteRenderer Header;
	
	private ProgressTracker progressTracker;
	
	private void Start()
	{
		SetHeader();
		SetHeightLabel();
	}	
	
	protected override void OnButtonUp(GameObject sender, Touch touch)
	{		
		if(sender.name == "Button_Resume")
		{
			// Close despawns the menu, which disables it, and OnDisable then resumes the game.
			Close();
		}
		
		else if(sender.name == "Button_Restart")
		{
			Application.LoadLevel("Game");
		}
		
		else if(sender.name == "Button_MainMenu")
		{
			Application.LoadLevel("StartScreen");
		}
	}
	
	private void OnEnable()
	{
		// The height is looked up again on each enable, so it is current every time the menu
		// opens. This requires a ProgressTracker in the scene.
		progressTracker = FindObjectOfType(typeof(ProgressTracker)) as ProgressTracker;
		Height.text = progressTracker.ReachedHeight.ToString();
		
		GameManager.Pause();	
	}
	
	private void OnDisable()
	{
		GameManager.Resume();
	}
	
	private void SetHeader()
	{	
		Header.sprite = SpriteManager.GetSprite("Header_Pause_" + LanguageManager.LanguageCode);	
	}
	
	private void SetHeightLabel()
	{
		HeightLabel.text = LanguageManager.GetText("Meters");
	}
}
