/*
 * Lazy singleton holding the form stack in a list: Push appends, and Pop removes a given form
 * wherever it sits in the list.
 */
namespace form
{
	using System.Collections.Generic;
	using FormBase             = bririlin.unity.form.FormBase;

	/// <summary>
	/// フォームの積み重ね（最後に積んだものが最上段）
	/// </summary>
	public class FormManager
	{
		private static FormManager instance_ = null;
		private readonly List<FormBase> forms_ = new List<FormBase>();

		public static FormManager GetInstance() {
			if(instance_ == null) {
				instance_ = new FormManager();
			}
			return instance_;
		}

		public int GetFormsNum() {
			return forms_.Count;
		}

		public FormBase GetForm(int index) {
			return forms_[index];
		}

		/** 最上段のフォーム（無ければ null） */
		public FormBase GetTopForm() {
			return forms_.Count == 0 ? null : forms_[forms_.Count - 1];
		}

		public void Push(FormBase formBase) {
			forms_.Add(formBase);
		}

		public void Pop(FormBase formBase) {
			// List.Remove drops only the first match and ignores a form that is not in the list.
			forms_.Remove(formBase);
		}
	}
}
