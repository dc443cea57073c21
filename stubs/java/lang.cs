// Stand-in for the framework's java.lang helpers, on top of the .NET runtime.
namespace java.lang
{
	public static class JSystem
	{
		public static void Arraycopy(System.Array src, int srcPos, System.Array dest, int destPos, int length) {
			System.Array.Copy(src, srcPos, dest, destPos, length);
		}

		public static void Gc() {
			System.GC.Collect();
		}
	}

	public static class JThread
	{
		public static void Yield() {
			System.Threading.Thread.Yield();
		}

		/// <summary>
		/// Here -1 waits forever; Java throws on negative millis.
		/// </summary>
		public static void Sleep(long millis) {
			System.Threading.Thread.Sleep((int)millis);
		}
	}

	public static class JMath
	{
		public static int Abs(int a) {
			return a < 0 ? -a : a;
		}
	}

	public static class JString
	{
		public static string ValueOf(long l) {
			return l.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public static class StringEx
	{
		public static int Length(string s) {
			return s.Length;
		}

		public static char CharAt(string s, int index) {
			return s[index];
		}
	}
}
