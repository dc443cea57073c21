/*
 * Start pushes AppData's boot form onto FormManager. Each Frame then updates whichever form is on
 * top and counts down the jingle that SetJingle armed, stopping and dropping it when the count
 * runs out. Resume only forwards to RecordStore.
 */
namespace main
{
	using FormManager          = form.FormManager;
	using RecordStore          = bririlin.unity.io.RecordStore;
	using Sound                = bririlin.unity.ui.Sound;

	/// <summary>
	/// 起動クラス（エンジンから呼ばれる）
	/// </summary>
	public class Main
	{
		/** 再生中のジングルと残りフレーム */
		private static Sound jingle_ = null;
		private static int jingleFrames_;

		/**
		 * 起動: アプリデータを作り、起動フォームを最上段に置きます。
		 */
		public static void Start() {
			AppData app = AppData.GetInstance();
			FormManager.GetInstance().Push(app.frmBoot_);
		}

		/**
		 * 毎フレーム: 最上段のフォームを動かし、ジングルを指定フレームで止めます。
		 */
		public static void Frame() {
			FormManager.GetInstance().GetTopForm().Update();
			// The count is decremented first, so frames 20 stops the sound on the 20th Frame, and
			// 0 or less stops it on the next one.
			if(jingle_ != null && --jingleFrames_ <= 0) {
				jingle_.Stop();
				jingle_ = null;
			}
		}

		/**
		 * ホストからの再開通知を RecordStore へ渡します。
		 */
		public static void Resume() {
			RecordStore.Resume();
		}

		/**
		 * ジングルを frames フレーム後に止めます。
		 */
		public static void SetJingle(Sound sound, int frames) {
			jingle_       = sound;
			jingleFrames_ = frames;
		}
	}
}
