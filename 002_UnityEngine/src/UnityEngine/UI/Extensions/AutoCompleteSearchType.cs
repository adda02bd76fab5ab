namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// ArraySort is 0, so it is the default search type.
	/// </summary>
	public enum AutoCompleteSearchType
	{
		/// <summary>
		/// The original method of using a List to search and sort, is slow on very large data sets.
		/// </summary>
		ArraySort,

		/// <summary>
		/// LINQ method of sorting - Much faster on large data sets, works on most platforms.  iOS is untested.
		/// </summary>
		Linq,
	}

}
