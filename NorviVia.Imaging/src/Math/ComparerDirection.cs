/*
 * Declares an enum with two sort directions, ascending and descending.
 */
namespace NorviVia.Imaging.Math
{
	public enum ComparerDirection
	{
		/// <summary>
		/// Listed first, so zero-initialized enum values default to Ascending.
		/// </summary>
		Ascending,
		Descending
	}
}
