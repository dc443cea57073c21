/*
 * Drives the boot sequence from Update: it loads or creates the system save, restores older data,
 * downloads the resources once, builds the four resource managers from the record store, and then
 * swaps itself for the title form on the form stack.
 */
namespace form
{
	using System.IO;
	using AppData              = main.AppData;
	using FormBase             = bririlin.unity.form.FormBase;
	using Log                  = bririlin.unity.util.Log;
	using RecordStore          = bririlin.unity.io.RecordStore;
	using ResourceManager      = bririlin.unity.ui.ResourceManager;

	/// <summary>
	/// 起動フォーム
	/// </summary>
	public class BootForm : FormBase
	{
		public BootForm() : base(AppData.FORMID_BOOT) {
		}

		/**
		 * 起動処理: システムセーブの読み込み（無ければ作成）、旧版の復旧、
		 * 未取得ならリソースのダウンロード、リソースの読み込み、タイトルへ。
		 * ダウンロードに失敗したときは次のフレームでやり直します。
		 */
		public override void Update() {
			AppData app = AppData.GetInstance();
			// A failed load is treated as a first run, so defaults are set up and saved at once.
			if(!app.LoadSystem()) {
				app.InitSystemSaveData();
				app.SaveSystem();
			}
			app.RestorationData();

			// The downloaded flag is set only after every record is written, so a failed run
			// repeats the whole download.
			if((app.sysSave_.ints[AppData.SYSSAVEI_FLAG] & AppData.SYSSAVE_FLAG_RES_DOWNLOADED) == 0) {
				RecordStore rs = RecordStore.OpenRecordStore(AppData.RS_RESOURCE);
				try {
					for(int i=0; i<AppData.RES_END; i++) {
						Log.Info("リソース取得 " + AppData.strDatFileName_[i]);
						rs.WriteRecord(i, app.PhpDlFile(null, AppData.strDatFileName_[i])[0]);
					}
				} catch(IOException) {
					// Returning here skips loading and the form switch, so this form stays on top
					// and Update runs again next frame; finally still closes the store first.
					Log.Info(app.GetHttpErrorText());
					return;
				} finally {
					rs.CloseRecordStore();
				}
				app.sysSave_.ints[AppData.SYSSAVEI_FLAG] |= AppData.SYSSAVE_FLAG_RES_DOWNLOADED;
				app.SaveSystem();
			}

			Log.Info("リソース読み込み");
			app.resCom_   = new ResourceManager(RecordStore.ReadRecord(AppData.RS_RESOURCE, AppData.RSRES_COM));
			app.resTitle_ = new ResourceManager(RecordStore.ReadRecord(AppData.RS_RESOURCE, AppData.RSRES_TITLE));
			app.resGame_  = new ResourceManager(RecordStore.ReadRecord(AppData.RS_RESOURCE, AppData.RSRES_GAME));
			app.resSound_ = new ResourceManager(RecordStore.ReadRecord(AppData.RS_RESOURCE, AppData.RSRES_SOUND));

			FormManager mng = FormManager.GetInstance();
			mng.Pop(this);
			mng.Push(app.frmTitle_);
			Log.Info("タイトルへ");
		}
	}
}
