/*
 * Tests AppData's drawing and sound helpers by comparing the text lines the Graphics records with
 * exact expected lists, so each string fixes coordinates, source rectangles and call order. In the
 * NUM1 set's 80 × 12 image, digit d has source x d × 8, for example 1 → 8, 5 → 40 and 7 → 56.
 */
using System.Text;
using main;
using Xunit;
using Graphics        = bririlin.unity.ui.Graphics;
using ResourceManager = bririlin.unity.ui.ResourceManager;

public class DrawTests {

	/// <summary>
	/// Boots once and then clears the recorded calls, so each test sees only its own drawing on the
	/// shared Graphics.
	/// </summary>
	static Graphics Screen() {
		Game.Boot();
		Graphics g = surface.SurfaceManager.graphics_;
		g.calls.Clear();
		return g;
	}

	[Fact]
	public void NumbersDrawOneDigitFrameEachWithAnchors() {
		Graphics g  = Screen();
		AppData app = AppData.GetInstance();
		// "1" -25 "": 4 places of 8 + 2 padding, centred on (100, 50)
		app.DrawNumImage(g, AppData.RESCOM_SEB_NUM1, "1", -25, "", 100, 50, 2, 2 | 32);
		// Four places of 8 with three gaps of 2 are 38 wide, so x starts at 100 − 19 = 81 and
		// steps by 10, and height 12 gives y 50 − 6 = 44. The minus is drawn as text at its place,
		// first at +1,+1 in white, then in black.
		Assert.Equal(new[] {
			"DrawScaledImage 80x12 81 44 8 12 8 0 8 12",
			"SetColor ffffff", "DrawString - 92 45 17", "SetColor 000000", "DrawString - 91 44 17",
			"DrawScaledImage 80x12 101 44 8 12 16 0 8 12",
			"DrawScaledImage 80x12 111 44 8 12 40 0 8 12" }, g.calls);

		g.calls.Clear();
		// x 92 = 100 − 8 and y 38 = 50 − 12, so 4 | 64 puts the point at the right and bottom of
		// the digit.
		app.DrawNumImage(g, AppData.RESCOM_SEB_NUM1, 7, 100, 50, 0, 4 | 64);
		Assert.Equal(new[] { "DrawScaledImage 80x12 92 38 8 12 56 0 8 12" }, g.calls);

		g.calls.Clear();
		// The space takes a place but draws nothing, so 4 lands at 10 + 2 × 9 = 28, and the
		// returned width is 3 × 8 + 2 × 1 = 26.
		Assert.Equal(26, app.DrawNumImage(g, AppData.RESCOM_SEB_NUM1, "3 4", 10, 20, 1));
		Assert.Equal(new[] { "DrawScaledImage 80x12 10 20 8 12 24 0 8 12", "DrawScaledImage 80x12 28 20 8 12 32 0 8 12" }, g.calls);
	}

	[Fact]
	public void MinusUsesFrame45WhereTheSetHasIt() {
		Graphics g  = Screen();
		AppData app = AppData.GetInstance();
		StringBuilder res = new StringBuilder("img 8 8\nseb\n");
		// Each of the 46 frames gets one 8 × 8 row whose source x equals its frame index, so the
		// output shows which frame was drawn.
		for(int i = 0; i < 46; i++) res.Append("frame\n0 0 " + i + " 0 8 8 0 0\n");
		ResourceManager com = app.resCom_;
		app.resCom_ = new ResourceManager(Encoding.UTF8.GetBytes(res.ToString()));
		// −5 draws frame 45 at x 0 and then digit 5 at x 8.
		app.DrawNumImage(g, 0, -5, 0, 0);
		app.resCom_ = com;
		Assert.Equal(new[] { "DrawScaledImage 8x8 0 0 8 8 45 0 8 8", "DrawScaledImage 8x8 8 0 8 8 5 0 8 8" }, g.calls);
	}

	[Fact]
	public void SebScaleDrawsEachRowScaledWithItsOwnSizeForMinusOne() {
		Graphics g  = Screen();
		AppData app = AppData.GetInstance();
		bririlin.unity.ui.Seb seb = app.resCom_.seb[AppData.RESCOM_SEB_SAVELOAD];
		// As the expected lines show, every −1 argument becomes the row's own value: 32 for sizes
		// on the 32 × 32 image and 0 for the source origin.
		app.DrawSebScale(g, 5, 6, seb, 0, 64, -1);
		app.DrawSebScale(g, 5, 6, -1, 10, seb, 0, 4, -1, 8, -1);
		app.DrawSebScale(g, 1, 2, 3, -1, seb, 0, 0, -1, 7, -1, 9);
		Assert.Equal(new[] {
			"DrawScaledImage 32x32 5 6 64 32 0 0 32 32",
			"DrawScaledImage 32x32 5 6 32 10 4 0 8 32",
			"DrawScaledImage 32x32 1 2 3 32 0 7 32 9" }, g.calls);
	}

	[Fact]
	public void WindowIsABoxWithShadowHeadAndTitle() {
		Graphics g  = Screen();
		AppData app = AppData.GetInstance();
		app.DrawWindow(g, 100, 60, 10, "メニュー");
		// The expected order is a black shadow offset by 2, the white body, a 16-high head in
		// 000080, a black outline, then the title at the middle (70 + 100 / 2 = 120), 2 below the
		// top.
		Assert.Equal(new[] {
			"SetColor 000000", "FillRect 72 12 100 60",
			"SetColor ffffff", "FillRect 70 10 100 60",
			"SetColor 000080", "FillRect 70 10 100 16",
			"SetColor 000000", "DrawRect 70 10 100 60",
			"SetColor ffffff", "DrawString メニュー 120 12 18" }, g.calls);

		g.calls.Clear();
		app.DrawBox(g, 0, 0, 10, 5);
		// DrawBox draws the outline without the coloured head.
		Assert.DoesNotContain("SetColor 000080", g.calls);
		Assert.Contains("DrawRect 0 0 10 5", g.calls);
	}

	[Fact]
	public void BgmSeAndJingleFollowTheirRules() {
		AppData app = Game.Boot();
		bririlin.unity.ui.Sound[] snd = app.resSound_.sound;
		app.PlayBgm(AppData.RESSOUND_SND_BGM00);
		app.PlayBgm(AppData.RESSOUND_SND_BGM01);
		// Starting a second BGM stops the first (state 3), while playing the current one again
		// leaves it playing (state 2).
		Assert.Equal(3, snd[AppData.RESSOUND_SND_BGM00].GetState());
		Assert.Equal(2, snd[AppData.RESSOUND_SND_BGM01].GetState());
		app.PlayBgm(AppData.RESSOUND_SND_BGM01);
		Assert.Equal(2, snd[AppData.RESSOUND_SND_BGM01].GetState());

		Assert.Equal(0, snd[AppData.RESSOUND_SND_SE00].GetState());
		app.PlaySe(AppData.RESSOUND_SND_SE00);
		Assert.Equal(2, snd[AppData.RESSOUND_SND_SE00].GetState());

		app.PlayJingle(AppData.RESSOUND_SND_SE01);
		// PlayJingle arms Main's countdown, so 19 frames leave it playing and the 20th stops it.
		for(int i = 0; i < 19; i++) Main.Frame();
		Assert.Equal(2, snd[AppData.RESSOUND_SND_SE01].GetState());
		Main.Frame();
		Assert.Equal(3, snd[AppData.RESSOUND_SND_SE01].GetState());
		// A stopped sound can be played again as an SE.
		app.PlaySe(AppData.RESSOUND_SND_SE01);
		Assert.Equal(2, snd[AppData.RESSOUND_SND_SE01].GetState());
	}
}
