/*
 * Writes a copy of save bytes to save.dat under Storage.folder_, creating that folder first if it
 * is absent.
 */
namespace Assets.Scripts.data
{
	using System.IO;
	using Storage              = bririlin.unity.io.Storage;

	public static class MonkeyData
	{
		/** セーブの写しを外部ストレージのフォルダへ書き出す */
		public static void SaveDataToAndroidExternDir(byte[] data) {
			Directory.CreateDirectory(Storage.folder_);
			File.WriteAllBytes(Path.Combine(Storage.folder_, "save.dat"), data);
		}
	}
}
