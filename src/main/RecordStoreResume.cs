/*
 * A RecordStore listener that sets AppData.currentSaveSlot_ from the loaded system save, and does
 * nothing while sysSave_ is still null.
 */
namespace main
{
	using RecordStoreListener  = bririlin.unity.io.RecordStoreListener;

	/// <summary>
	/// 再開時にリジューム情報を復元する
	/// </summary>
	public class RecordStoreResume : RecordStoreListener
	{
		/** システムセーブから現在のセーブスロットを戻す（未保存の値を読み直しで消さない） */
		public void Resume() {
			AppData app = AppData.GetInstance();
			if(app.sysSave_ != null) {
				AppData.currentSaveSlot_ = app.sysSave_.ints[AppData.SYSSAVEI_CURRENT_SAVE];
			}
		}
	}
}
