// Stand-in for the framework's java.util helpers.
namespace java.util
{
	using System;

	public static class JTool
	{
		/**
		 * 多次元（ジャグ）配列を生成します。
		 * 例: MakeArray<byte[][]>(1, 0) は長さ 0 の byte[] を 1 つ持つ配列
		 */
		public static T MakeArray<T>(params int[] lengths) {
			return (T)(object)MakeArray(typeof(T), lengths, 0);
		}

		private static Array MakeArray(Type type, int[] lengths, int depth) {
			Type elem  = type.GetElementType();
			Array ary  = Array.CreateInstance(elem, lengths[depth]);
			if(depth + 1 < lengths.Length) {
				for(int i = 0; i < ary.Length; i++) {
					ary.SetValue(MakeArray(elem, lengths, depth + 1), i);
				}
			}
			return ary;
		}
	}

	public class JRandom
	{
		private readonly Random random_ = new Random();

		/** int 全域の乱数 */
		public int NextInt() {
			return (int)(uint)random_.NextInt64(0x100000000L);
		}
	}
}
