// The engine's part and no more: starts the program, drives a few frames, and ends.
namespace example
{
	using AppData              = main.AppData;
	using FormManager          = form.FormManager;

	public static class Example
	{
		public static void Main() {
			main.Main.Start();
			for(int i = 0; i < 3; i++) {
				main.Main.Frame();
			}
			AppData app = AppData.GetInstance();
			System.Console.WriteLine("top form: " + FormManager.GetInstance().GetTopForm().GetId()
				+ (app.IsTopForm(app.frmTitle_) ? " (title)" : ""));
		}
	}
}
