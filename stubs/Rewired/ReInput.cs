// Stands in for Rewired's Rewired.ReInput (the input manager): it is always ready.
namespace Rewired
{
	public static class ReInput
	{
		public static bool isReady { get { return true; } }
	}
}
