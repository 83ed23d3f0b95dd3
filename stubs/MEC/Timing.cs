// Stand-in for the MEC coroutine library: the game only imports its namespace and calls nothing in it.
namespace MovementEffects
{
	internal static class Timing
	{
	}
}
