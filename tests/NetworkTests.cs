/*
 * Runs AppData's download and CGI calls after Game.Boot and checks the bytes and error text they
 * return. It then runs the resource re-download cycle through the form stack, ending with the
 * record store and flag filled again.
 */
using System;
using System.Text;
using form;
using main;
using Xunit;
using RecordStore = bririlin.unity.io.RecordStore;

public class NetworkTests {

	[Fact]
	public void DataFilesDownloadByteForByte() {
		AppData app = Game.Boot();
		Assert.Equal(Game.ServedFile("com"), app.PhpDlFile2(null, "com"));
		Assert.Equal(Game.ServedFile("sound"), app.PhpDlFile(null, "sound")[0]);
		Assert.ThrowsAny<Exception>(() => app.PhpDlFile2("com", "com"));
	}

	[Fact]
	public void CgiCallsSendEveryGivenParameter() {
		AppData app = Game.Boot();
		// A null argument drops its parameter from the query rather than sending it empty; the
		// ranking call below shows the same for a middle argument.
		Assert.Equal("regist.cgi?app=Program&ver=100&cm=new", Encoding.UTF8.GetString(app.CgiRegist("new", null)));
		Assert.Equal("registscore.cgi?app=Program&ver=100&m=7&s=abc&r=300", Encoding.UTF8.GetString(app.CgiRegistScore("7", "abc", "300")));
		Assert.Equal("getscore.cgi?app=Program&ver=100", Encoding.UTF8.GetString(app.CgiGetScore(null)));
		Assert.Equal("ranking.cgi?app=Program&ver=100&m=7&p=2", Encoding.UTF8.GetString(app.CgiRanking("7", null, "2")));
	}

	[Fact]
	public void HttpErrorTextFollowsTheLastCall() {
		AppData app = Game.Boot();
		app.CgiGetScore("1");
		// The error text reflects only the most recent call: first the fixed connection message,
		// then the 404 from the failed download.
		Assert.Equal("通信を許可し電波状況\nを確認して下さい", app.GetHttpErrorText());
		Assert.ThrowsAny<Exception>(() => app.PhpDlFile2(null, "missing"));
		Assert.Contains("404", app.GetHttpErrorText());
	}

	[Fact]
	public void ResourceReDownloadMakesTheNextBootDownloadAgain() {
		AppData app     = Game.Boot();
		FormManager mng = FormManager.GetInstance();
		app.ResourceReDownload();
		Assert.Equal(0, app.sysSave_.ints[AppData.SYSSAVEI_FLAG] & AppData.SYSSAVE_FLAG_RES_DOWNLOADED);
		Assert.Equal(0, RecordStore.OpenRecordStore(AppData.RS_RESOURCE).GetNumRecords());

		// Swapping the title form for the boot form and running one frame is enough here for boot
		// to download every resource record and return to the title.
		mng.Pop(app.frmTitle_);
		mng.Push(app.frmBoot_);
		Main.Frame();
		Assert.True(app.IsTopForm(app.frmTitle_));
		Assert.Equal(AppData.RES_END, RecordStore.OpenRecordStore(AppData.RS_RESOURCE).GetNumRecords());
		Assert.NotEqual(0, app.sysSave_.ints[AppData.SYSSAVEI_FLAG] & AppData.SYSSAVE_FLAG_RES_DOWNLOADED);
	}
}
