// Stand-in for the framework's bririlin.unity.io (record store, storage, asset security, HTTP)
// and bririlin.unity.iOSsupport (an older build's saves): files under the build folder,
// and real HTTP GETs.
namespace bririlin.unity.io
{
	using System;
	using System.IO;
	using System.Net.Http;

	/** プログラム再開時に RecordStore から呼ばれる */
	public interface RecordStoreListener
	{
		void Resume();
	}

	/**
	 * レコードストア: ストア番号ごとのフォルダに、1レコード1ファイルで保存する。
	 * レコード名は SetResourceFiles で名付けたもの（RS_RESOURCE = 1）、ほかは番号。
	 */
	public class RecordStore
	{
		public static string folder_ = Path.Combine(AppContext.BaseDirectory, "records");
		private const int RS_RESOURCE = 1;
		private static string[] resourceFiles_ = new string[0];
		private static RecordStoreListener listener_;
		private readonly int store_;

		private RecordStore(int store) {
			store_ = store;
		}

		/** ストアが既にあれば true */
		public static bool Setup() {
			return Directory.Exists(folder_);
		}

		public static void CreateRecordStore() {
			Directory.CreateDirectory(folder_);
		}

		public static void SetResourceFiles(string[] names) {
			resourceFiles_ = names;
		}

		/** 端末の設定領域をファイルへ移す（この版に設定領域はない） */
		public static void PreferencesToFile() {
		}

		public static void SetListener(RecordStoreListener listener) {
			listener_ = listener;
		}

		/** ホストからの再開通知をリスナへ渡す */
		public static void Resume() {
			if(listener_ != null) listener_.Resume();
		}

		public static RecordStore OpenRecordStore(int store) {
			Directory.CreateDirectory(Path.Combine(folder_, store.ToString()));
			return new RecordStore(store);
		}

		private static string PathOf(int store, int record) {
			string name = (store == RS_RESOURCE && record < resourceFiles_.Length) ? resourceFiles_[record] : record.ToString();
			return Path.Combine(folder_, store.ToString(), name);
		}

		public int GetNumRecords() {
			return Directory.GetFiles(Path.Combine(folder_, store_.ToString())).Length;
		}

		public void WriteRecord(int record, byte[] data) {
			File.WriteAllBytes(PathOf(store_, record), data);
		}

		public void CloseRecordStore() {
		}

		public void RemoveAllRecord() {
			foreach(string f in Directory.GetFiles(Path.Combine(folder_, store_.ToString()))) File.Delete(f);
		}

		/** レコードを読む（無ければ例外） */
		public static byte[] ReadRecord(int store, int record) {
			return File.ReadAllBytes(PathOf(store, record));
		}
	}

	/** 外部ストレージ */
	public static class Storage
	{
		public static string folder_;

		public static void Setup(int type, int size, string path) {
			folder_ = Path.Combine(AppContext.BaseDirectory, "storage", path);
		}
	}

	/** アセットのチェックサム表を保持する */
	public static class AssetReader
	{
		public static long[] checksums_;
		public static bool enable_;

		public static void SetSecurity(long[] checksums, bool enable) {
			checksums_ = checksums;
			enable_    = enable;
		}
	}

	/** HTTP 通信（GET） */
	public static class Http
	{
		private static readonly HttpClient client_ = new HttpClient();
		private static string errorText_;

		/** data: 送信データ（この版は常に null: GET）、noCache: 通信オプション（意味を持たない） */
		public static byte[] Connect(string url, byte[] data, bool noCache) {
			errorText_ = null;
			try {
				HttpResponseMessage res = client_.GetAsync(url).Result;
				if(!res.IsSuccessStatusCode) {
					throw new IOException("HTTP " + (int)res.StatusCode + " " + url);
				}
				return res.Content.ReadAsByteArrayAsync().Result;
			} catch(Exception e) {
				errorText_ = "通信エラー\n" + (e.InnerException ?? e).Message;
				throw new IOException(errorText_, e);
			}
		}

		/** 受信データを1件の配列で返す（multi: 通信オプション、意味を持たない） */
		public static byte[][] Connect(string url, byte[] data, bool noCache, bool multi) {
			return new byte[][] { Connect(url, data, noCache) };
		}

		/** 直前の通信のエラー文言（成功時 null） */
		public static string GetErrorText() {
			return errorText_;
		}
	}
}

namespace bririlin.unity.iOSsupport
{
	using System;
	using System.IO;

	/** 旧版のセーブ: キーごとに1ファイル */
	public static class RecordUtil
	{
		public static string folder_ = Path.Combine(AppContext.BaseDirectory, "oldsave");

		public static byte[] GetOldSave(string key) {
			string path = Path.Combine(folder_, key);
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}
	}
}

namespace bririlin.common.cfg
{
	/** 設定: jar の URL からアプリ名とサーバの URL を作る */
	public static class Config
	{
		public static bool DEBUG   = false;
		public static bool PTW     = false;
		public static bool PRINT   = false;
		public static bool MUTE_SE = false;
		public static string APPLI_NAME;
		public static string URL_DATA;
		public static string URL_REGIST;
		public static string URL_REGIST_SCORE;
		public static string URL_GET_SCORE;
		public static string URL_RANKING;

		/** 例 http://host:port/dir/Name.jar → APPLI_NAME=Name, URL_DATA=http://host:port/dir/data/ */
		public static void Init(string jarUrl) {
			int slash  = jarUrl.LastIndexOf('/');
			string dir = jarUrl.Substring(0, slash + 1);
			APPLI_NAME = jarUrl.Substring(slash + 1).Replace(".jar", "");
			URL_DATA         = dir + "data/";
			URL_REGIST       = dir + "regist.cgi?app=" + APPLI_NAME;
			URL_REGIST_SCORE = dir + "registscore.cgi?app=" + APPLI_NAME;
			URL_GET_SCORE    = dir + "getscore.cgi?app=" + APPLI_NAME;
			URL_RANKING      = dir + "ranking.cgi?app=" + APPLI_NAME;
		}
	}
}
