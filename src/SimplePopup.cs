/// <summary>
/// The pop-up type AppLocalization names; the project's pop-up is PopUpBuilder.
/// </summary>
public class SimplePopup : PopUpBuilder
{
}
