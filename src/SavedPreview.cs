	/// <summary>
	/// Pairs a lake id with a URL string, with fields only.
	/// </summary>
	public class SavedPreview
	{
		public int lakeId;
		public string url;
	}
