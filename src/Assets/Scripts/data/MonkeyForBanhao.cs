/*
 * Holds a shared flag for whether record-store creation succeeded, initially false.
 */
namespace Assets.Scripts.data
{
	public static class MonkeyForBanhao
	{
		/** レコードストアを新規作成できたか */
		public static bool IsCreateRecordStoreOK = false;
	}
}
