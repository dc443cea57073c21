// Stand-in for the engine side of bririlin.unity.ui (settings, canvas and input, renderer,
// sprites, resources, sound device). Nothing reaches a screen or a speaker: Graphics keeps
// each call made on it as a line of text, and a sound only keeps its state.
//
// ResourceManager's resource file format (plain UTF-8 text, one entry a line, '#' comments):
//   img W H            a blank image of W x H
//   seb                a new sprite set
//   frame              a new frame in the last sprite set
//   N N N N N N N N    a row of the last frame: [?, image index (<0: none), sx, sy, w, h, dx, dy]
//   snd NAME           a sound
// Other lines are left out.
namespace bririlin.unity.ui
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;

	/** アプリの設定（ビルドフォルダの settings.conf の "key: value" 行） */
	public static class IApplication
	{
		public static string GetProperty(string key) {
			foreach(string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "settings.conf"))) {
				int i = line.IndexOf(':');
				if(i > 0 && line.Substring(0, i).Trim() == key) return line.Substring(i + 1).Trim();
			}
			return null;
		}
	}

	/** 画面とキー入力（ソフトラベルとキーのパルスはホストが設定する） */
	public class Canvas
	{
		private static Canvas instance_;
		private string softLabelL_ = "";
		private string softLabelR_ = "";
		private int keyPulse_;
		public bool linearFilter_;

		public static Canvas GetInstance() {
			if(instance_ == null) instance_ = new Canvas();
			return instance_;
		}

		public string GetSoftLabelL() { return softLabelL_; }
		public string GetSoftLabelR() { return softLabelR_; }

		public void SetSoftLabel(string left, string right) {
			softLabelL_ = left;
			softLabelR_ = right;
		}

		/** このフレームで押されたキーのビット */
		public void SetKeyPulse(int keys) {
			keyPulse_ = keys;
		}

		public bool CheckKeyPulse(int mask) {
			return (keyPulse_ & mask) != 0;
		}

		public void SetLinearFilterEnable(bool enable) {
			linearFilter_ = enable;
		}
	}

	/** 描画: 呼ばれた描画命令を1行ずつ記録する */
	public class Graphics
	{
		public readonly List<string> calls = new List<string>();

		public static int GetColorOfRGB(int r, int g, int b) {
			return (r << 16) | (g << 8) | b;
		}

		public void SetColor(int color) {
			calls.Add("SetColor " + color.ToString("x6"));
		}

		public void DrawString(string str, int x, int y, int anchor) {
			calls.Add("DrawString " + str + " " + x + " " + y + " " + anchor);
		}

		public void FillRect(int x, int y, int w, int h) {
			calls.Add("FillRect " + x + " " + y + " " + w + " " + h);
		}

		public void DrawRect(int x, int y, int w, int h) {
			calls.Add("DrawRect " + x + " " + y + " " + w + " " + h);
		}

		public void DrawScaledImage(Image img, int dx, int dy, int dw, int dh, int sx, int sy, int sw, int sh) {
			calls.Add("DrawScaledImage " + img.width_ + "x" + img.height_ + " " + dx + " " + dy + " " + dw + " " + dh + " " + sx + " " + sy + " " + sw + " " + sh);
		}
	}

	/** 空白の画像 */
	public class Image
	{
		public readonly int width_;
		public readonly int height_;

		public Image(int width, int height) {
			width_  = width;
			height_ = height;
		}
	}

	/** スプライトセット: フレームごとに 8 int の行 */
	public class Seb
	{
		private readonly ResourceManager manager_;
		public readonly List<List<int[]>> frames_ = new List<List<int[]>>();

		public Seb(ResourceManager manager) {
			manager_ = manager;
		}

		public ResourceManager GetManager() { return manager_; }
		public int[][] GetSprites(int frame) { return frames_[frame].ToArray(); }
		public int[] GetSprite(int frame, int line) { return frames_[frame][line]; }
		public int GetMaxFrame() { return frames_.Count; }

		/** フレームの各行（line >= 0 ならその行だけ）を描く */
		public void DrawFrame(Graphics g, float x, float y, Image[] img, int frame, int line) {
			List<int[]> rows = frames_[frame];
			for(int i = 0; i < rows.Count; i++) {
				int[] r = rows[i];
				if((line >= 0 && line != i) || r[1] < 0) continue;
				g.DrawScaledImage(img[r[1]], (int)x + r[6], (int)y + r[7], r[4], r[5], r[2], r[3], r[4], r[5]);
			}
		}
	}

	/** リソース: 画像・スプライトセット・サウンド（形式はファイル先頭） */
	public class ResourceManager
	{
		public Image[] img;
		public Seb[]   seb;
		public Sound[] sound;

		public ResourceManager(byte[] data) {
			List<Image> imgs   = new List<Image>();
			List<Seb> sebs     = new List<Seb>();
			List<Sound> sounds = new List<Sound>();
			foreach(string raw in Encoding.UTF8.GetString(data).Split('\n')) {
				string[] w = raw.Split('#')[0].Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
				if(w.Length == 0) continue;
				if(w[0] == "img") {
					imgs.Add(new Image(int.Parse(w[1]), int.Parse(w[2])));
				} else if(w[0] == "seb") {
					sebs.Add(new Seb(this));
				} else if(w[0] == "frame") {
					sebs[sebs.Count - 1].frames_.Add(new List<int[]>());
				} else if(w[0] == "snd") {
					sounds.Add(new Sound(w[1]));
				} else if(w.Length == 8) {
					List<List<int[]>> frames = sebs[sebs.Count - 1].frames_;
					frames[frames.Count - 1].Add(Array.ConvertAll(w, int.Parse));
				}
			}
			img   = imgs.ToArray();
			seb   = sebs.ToArray();
			sound = sounds.ToArray();
		}
	}

	/** サウンド: 状態のみ（0:未再生 2:再生中 3:停止） */
	public class Sound
	{
		public readonly string name_;
		public int state_;

		public Sound(string name) {
			name_ = name;
		}

		public int GetState() { return state_; }

		public void Stop() {
			state_ = 3;
		}
	}

	public class SoundPlayer
	{
		private static SoundPlayer instance_;

		public static SoundPlayer GetInstance() {
			if(instance_ == null) instance_ = new SoundPlayer();
			return instance_;
		}

		public void Play(Sound sound) {
			sound.state_ = 2;
		}
	}
}

namespace bririlin.unity.form
{
	/** フォームの基底: ID と毎フレームの処理 */
	public abstract class FormBase
	{
		private readonly int id_;

		protected FormBase(int id) {
			id_ = id;
		}

		public int GetId() {
			return id_;
		}

		/** 毎フレーム呼ばれる */
		public virtual void Update() {
		}
	}
}
