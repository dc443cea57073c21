/*
 * A form created with the shared sub-form ID that keeps a fixed menu flag, which IsMenu returns.
 */
namespace form
{
	using AppData              = main.AppData;
	using FormBase             = bririlin.unity.form.FormBase;

	/// <summary>
	/// サブフォーム（メニューほか）
	/// </summary>
	public class SubForm : FormBase
	{
		private readonly bool menu_;

		/** @param menu メニューか */
		public SubForm(bool menu) : base(AppData.FORMID_SUB) {
			menu_ = menu;
		}

		public bool IsMenu() {
			return menu_;
		}
	}
}
