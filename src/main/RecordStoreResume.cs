namespace main
{
	using RecordStoreListener  = bririlin.unity.io.RecordStoreListener;

	/// <summary>
	/// 再開時にリジューム情報を復元する
	/// </summary>
	public class RecordStoreResume : RecordStoreListener
	{
		/** システムセーブから現在のセーブスロットを戻す */
		public void Resume() {
			AppData app = AppData.GetInstance();
			if(app.LoadSystem()) {
				AppData.currentSaveSlot_ = app.sysSave_.ints[AppData.SYSSAVEI_CURRENT_SAVE];
			}
		}
	}
}
