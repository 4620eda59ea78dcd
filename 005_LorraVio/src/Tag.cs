/*
 * Declares an empty public class Tag in the LorraVio namespace.
 */
namespace LorraVio
{
	public class Tag
	{
	}
}
