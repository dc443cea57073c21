/*
 * Holds a global switch for the external save copy, off by default.
 */
namespace Assets.Scripts.data
{
	public static class GameDefines
	{
		/** セーブの外部コピー（予約: 無効） */
		public static bool ISSaveOut = false;
	}
}
