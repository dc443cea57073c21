/*
 * Setup replaces graphics_ with a new Graphics, and until then graphics_ is null.
 */
namespace surface
{
	using Graphics             = bririlin.unity.ui.Graphics;

	/// <summary>
	/// 描画面の管理
	/// </summary>
	public static class SurfaceManager
	{
		/** プログラムが描画する画面 */
		public static Graphics graphics_ = null;

		public static void Setup() {
			graphics_ = new Graphics();
		}
	}
}
