namespace LegacySystem.IO
{
	/// <summary>
	/// Gives LegacySystem.IO a type, so the using directive in MyLog compiles.
	/// </summary>
	public class File
	{
	}
}
