/*
 * Checks AppData's helpers against fixed inputs: number grouping, clamping, random bounds, area
 * division, point-in-polygon and the language checks. The language checks read the current UI
 * culture. Only the culture test changes shared state, and it puts that state back.
 */
using System.Globalization;
using main;
using Xunit;

public class HelperTests {
	[Fact]
	public void CommaSeparateGroupsThousandsAndKeepsTheSign() {
		// Covers a negative value across two group boundaries, a value just under the first
		// boundary that stays ungrouped, and the first value that gets a separator.
		Assert.Equal("-1,234,567", AppData.CommaSeparate(-1234567));
		Assert.Equal("999", AppData.CommaSeparate(999));
		Assert.Equal("1,000", AppData.CommaSeparate(1000));
	}

	[Fact]
	public void ClampsAndBoundsKeepValuesInRange() {
		Assert.Equal(3, AppData.Clamp(5, 0, 3));
		Assert.Equal(0, AppData.Clamp(-1, 0, 3));
		Assert.Equal(2, AppData.Clamp(2, 0, 3));
		Assert.Equal(9L, AppData.Clamp(10L, 1L, 9L));
		Assert.Equal(0.5f, AppData.Clamp(0.2f, 0.5f, 1f));
		// ClampMin only raises a value to the bound and ClampMax only lowers it; values already on
		// the right side pass unchanged.
		Assert.Equal(4, AppData.ClampMin(1, 4));
		Assert.Equal(7, AppData.ClampMin(7, 4));
		Assert.Equal(4L, AppData.ClampMax(9L, 4L));
		Assert.Equal(-2, AppData.ClampMax(-2, 4));
		Assert.Equal(5, AppData.Max(5, -5));
		Assert.Equal(-5, AppData.Min(5, -5));
	}

	[Fact]
	public void RandomStaysBelowItsBoundAndReachesEveryValue() {
		bool[] seen = new bool[3];
		for(int i = 0; i < 1000; i++) {
			int r = AppData.Random(3);
			Assert.InRange(r, 0, 2);
			seen[r] = true;
		}
		// With 1000 draws, the chance that one of three values never appears is about 3 ×
		// (2/3)^1000, so a failure here means a value is unreachable.
		Assert.All(seen, Assert.True);
	}

	[Fact]
	public void EvenlyDividedAreaLeavesThePaddingBetweenParts() {
		int[] area = new AppData().GetEvenlyDivisionArea(0, 100, 10, 1, 3);
		Assert.Equal(new[] { 36, 62 }, area);
	}

	[Fact]
	public void PointInPolygonHandlesInsideOutsideAndConcave() {
		AppData app = new AppData();
		int[][] square = { new[] { 0, 0 }, new[] { 10, 0 }, new[] { 10, 10 }, new[] { 0, 10 } };
		Assert.True(app.CheckPointInPolygon(5, 5, square));
		Assert.False(app.CheckPointInPolygon(15, 5, square));
		// U shape opening upwards: the notch is outside, the arms inside
		int[][] u = { new[] { 0, 0 }, new[] { 30, 0 }, new[] { 30, 30 }, new[] { 20, 30 },
		              new[] { 20, 10 }, new[] { 10, 10 }, new[] { 10, 30 }, new[] { 0, 30 } };
		// (15, 20) lies in the notch, between x 10 and 20 and above y 10, so it is outside even
		// though it is inside the U's bounding box.
		Assert.False(app.CheckPointInPolygon(15, 20, u));
		Assert.True(app.CheckPointInPolygon(5, 20, u));
		Assert.True(app.CheckPointInPolygon(25, 20, u));
	}

	[Theory]
	[InlineData("ja-JP", false, true, false)]
	[InlineData("en-US", false, false, false)]
	[InlineData("zh-CN", true, true, true)]
	[InlineData("fr-FR", true, false, false)]
	public void LanguageChecksFollowTheMachineLanguage(string code, bool third, bool japaneseStyle, bool sc) {
		// The previous culture is put back in finally, so a failing assert does not leave the
		// changed culture for later tests on this thread.
		CultureInfo before = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo(code);
		try {
			Assert.Equal(third, AppData.IsLanguageThird());
			Assert.Equal(japaneseStyle, AppData.IsJapaneseStyle());
			Assert.Equal(sc, AppData.IsSC());
		}
		finally {
			CultureInfo.CurrentUICulture = before;
		}
	}
}
