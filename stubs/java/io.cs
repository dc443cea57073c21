// Stand-in for the framework's java.io streams: byte streams over memory.
namespace java.io
{
	using System.IO;

	/** 入力ストリーム */
	public abstract class InputStream
	{
		/** 1バイト読み込み（終端で -1） */
		public abstract int Read();

		/** 最大 len バイト読み込み、読んだ数を返す（終端で -1） */
		public virtual int Read(byte[] b, int off, int len) {
			int n = 0;
			for(; n < len; n++) {
				int c = Read();
				if(c < 0) break;
				b[off + n] = (byte)c;
			}
			return (n == 0 && len > 0) ? -1 : n;
		}

		/** n バイト読み飛ばし、飛ばした数を返す */
		public virtual long Skip(long n) {
			long i = 0;
			for(; i < n && Read() >= 0; i++) { }
			return i;
		}

		public virtual void Close() { }
	}

	/** 出力ストリーム */
	public abstract class OutputStream
	{
		public abstract void Write(int b);

		public virtual void Close() { }
	}

	/** バイト配列からの入力ストリーム */
	public class ByteArrayInputStream : InputStream
	{
		private readonly MemoryStream stream_;

		public ByteArrayInputStream(byte[] buf) {
			stream_ = new MemoryStream(buf, false);
		}

		public override int Read() {
			return stream_.ReadByte();
		}
	}

	/** バイト配列への出力ストリーム */
	public class ByteArrayOutputStream : OutputStream
	{
		private readonly MemoryStream stream_ = new MemoryStream();

		public override void Write(int b) {
			stream_.WriteByte((byte)b);
		}

		public byte[] ToByteArray() {
			return stream_.ToArray();
		}
	}
}
