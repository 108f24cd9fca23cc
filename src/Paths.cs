/// <summary>
/// Pieces of resource paths that callers join. For example, GuiSprites plus GUIElements1 gives the
/// folder passed to SpriteManager.LoadMultiSprite.
/// </summary>
public class Paths
{
    public const string LanguageFile = "Data/LanguageFile_";
    public const string GuiSprites = "Textures/Spritesheets/GUI/";
    public const string SkinIcons = "Gui_Skin_Icons";
    public const string GuiTexts = "GUI_Text";
    public const string GUIElements1 = "GUI_Elements_01";
    public const string GUIElements2 = "GUI_Elements_02";
    public const string Data = "Data/";
    public const string Achievments = "Achievments/";
}
