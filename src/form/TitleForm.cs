/*
 * Adds nothing to FormBase except passing the title form ID.
 */
namespace form
{
	using AppData              = main.AppData;
	using FormBase             = bririlin.unity.form.FormBase;

	/// <summary>
	/// タイトルフォーム
	/// </summary>
	public class TitleForm : FormBase
	{
		public TitleForm() : base(AppData.FORMID_TITLE) {
		}
	}
}
