using System;

/// <summary>
/// Pairs a label with the translation key of its text.
/// </summary>
[Serializable]
public class UILabelAppLocale
{
	public UILabel UILabel;
	public string AppLocaleString;
}
