// Stand-in for the framework's bririlin.unity.util helpers: log, byte order, streams,
// the Property save container, bits and the machine's language.
namespace bririlin.unity.util
{
	using System;
	using System.Text;
	using java.io;

	public static class Log
	{
		public static void Info(object msg) {
			System.Console.WriteLine(msg);
		}
	}

	public static class EncodeUtil
	{
		/** 4バイトを int に（bigEndian=false でリトルエンディアン） */
		public static int ByteAryToInt(byte[] b, bool bigEndian) {
			int v = 0;
			for(int i = 0; i < 4; i++) {
				v = (v << 8) | b[bigEndian ? i : 3 - i];
			}
			return v;
		}
	}

	/** 暗号鍵の保持のみ（この版で暗号化するものはない） */
	public static class Encrypter
	{
		public static byte[] key_;

		public static void SetEncryptionKey(byte[] key) {
			key_ = key;
		}
	}

	/** ストリームの読み書き（ビッグエンディアン、LE は明記） */
	public static class StreamUtil
	{
		private static int Next(InputStream s) {
			int c = s.Read();
			if(c < 0) throw new System.IO.EndOfStreamException();
			return c;
		}

		private static long ReadBE(InputStream s, int bytes) {
			long v = 0;
			for(int i = 0; i < bytes; i++) v = (v << 8) | (uint)Next(s);
			return v;
		}

		private static long ReadLE(InputStream s, int bytes) {
			long v = 0;
			for(int i = 0; i < bytes; i++) v |= (long)Next(s) << (8 * i);
			return v;
		}

		private static void WriteBE(OutputStream s, long v, int bytes) {
			for(int i = bytes - 1; i >= 0; i--) s.Write((int)(v >> (8 * i)) & 0xFF);
		}

		public static sbyte  ReadByte(InputStream s)   { return (sbyte)Next(s); }
		public static short  ReadShort(InputStream s)  { return (short)ReadBE(s, 2); }
		public static int    ReadInt(InputStream s)    { return (int)ReadBE(s, 4); }
		public static long   ReadLong(InputStream s)   { return ReadBE(s, 8); }
		public static int    ReadIntLE(InputStream s)  { return (int)ReadLE(s, 4); }
		public static long   ReadLongLE(InputStream s) { return ReadLE(s, 8); }

		/** 文字列（int 長 + UTF-8） */
		public static string ReadString(InputStream s) {
			byte[] b = new byte[ReadInt(s)];
			for(int i = 0; i < b.Length; i++) b[i] = (byte)Next(s);
			return Encoding.UTF8.GetString(b);
		}

		public static void WriteByte(OutputStream s, sbyte v)  { WriteBE(s, v, 1); }
		public static void WriteShort(OutputStream s, short v) { WriteBE(s, v, 2); }
		public static void WriteInt(OutputStream s, int v)     { WriteBE(s, v, 4); }
		public static void WriteLong(OutputStream s, long v)   { WriteBE(s, v, 8); }

		public static void WriteString(OutputStream s, string v) {
			byte[] b = Encoding.UTF8.GetBytes(v ?? "");
			WriteInt(s, b.Length);
			foreach(byte c in b) s.Write(c);
		}
	}

	/**
	 * セーブ用プロパティ（int / long / string / byte[] の並び）。
	 * 形式: 各並びごとに件数(int)と値。読み込みは既定値の上に重ねる。
	 */
	public class Property
	{
		public int[]    ints;
		public long[]   lngs;
		public string[] strs;
		public byte[][] bins;

		/** props: 入れ子のプロパティ（このプログラムでは常に空） */
		public Property(Property[] props, int[] defI, long[] defL, string[] defS, byte[][] defB) {
			ints = (int[])defI.Clone();
			lngs = (long[])defL.Clone();
			strs = (string[])defS.Clone();
			bins = new byte[defB.Length][];
			for(int i = 0; i < defB.Length; i++) bins[i] = (byte[])defB[i].Clone();
		}

		public void Load(byte[] data) {
			InputStream s = new ByteArrayInputStream(data);
			int n = StreamUtil.ReadInt(s);
			for(int i = 0; i < n; i++) { int v = StreamUtil.ReadInt(s); if(i < ints.Length) ints[i] = v; }
			n = StreamUtil.ReadInt(s);
			for(int i = 0; i < n; i++) { long v = StreamUtil.ReadLong(s); if(i < lngs.Length) lngs[i] = v; }
			n = StreamUtil.ReadInt(s);
			for(int i = 0; i < n; i++) { string v = StreamUtil.ReadString(s); if(i < strs.Length) strs[i] = v; }
			n = StreamUtil.ReadInt(s);
			for(int i = 0; i < n; i++) {
				byte[] v = new byte[StreamUtil.ReadInt(s)];
				s.Read(v, 0, v.Length);
				if(i < bins.Length) bins[i] = v;
			}
		}

		public byte[] ToByteArray() {
			ByteArrayOutputStream s = new ByteArrayOutputStream();
			StreamUtil.WriteInt(s, ints.Length);
			foreach(int v in ints) StreamUtil.WriteInt(s, v);
			StreamUtil.WriteInt(s, lngs.Length);
			foreach(long v in lngs) StreamUtil.WriteLong(s, v);
			StreamUtil.WriteInt(s, strs.Length);
			foreach(string v in strs) StreamUtil.WriteString(s, v);
			StreamUtil.WriteInt(s, bins.Length);
			foreach(byte[] v in bins) {
				StreamUtil.WriteInt(s, v.Length);
				foreach(byte c in v) s.Write(c);
			}
			return s.ToByteArray();
		}
	}

	public static class BitUtil
	{
		public static int Off(int value, int bit) {
			return value & ~bit;
		}
	}

	public static class Language
	{
		/** 端末の UI 言語（例 "ja-JP"） */
		public static string GetLanguageCode() {
			return System.Globalization.CultureInfo.CurrentUICulture.Name;
		}
	}
}
