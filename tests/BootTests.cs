/*
 * Checks what one shared boot leaves behind: the title on top, resource sets of the expected
 * sizes, the downloaded flag and written records. It then checks AppData's form-stack, soft-key
 * and resume helpers against that same state, which later tests also read.
 */
using form;
using main;
using Xunit;
using Canvas      = bririlin.unity.ui.Canvas;
using RecordStore = bririlin.unity.io.RecordStore;

public class BootTests {

	[Fact]
	public void StartBootsToTheTitleWithResourcesAndSystemSave() {
		AppData app = Game.Boot();
		Assert.True(app.IsTopForm(app.frmTitle_));
		Assert.Equal(5, app.resCom_.seb.Length);
		Assert.Equal(10, app.resCom_.seb[AppData.RESCOM_SEB_NUM1].GetMaxFrame());
		Assert.Equal(2, app.resGame_.seb.Length);
		Assert.Single(app.resTitle_.img);
		Assert.Equal(15, app.resSound_.sound.Length);
		Assert.NotEqual(0, app.sysSave_.ints[AppData.SYSSAVEI_FLAG] & AppData.SYSSAVE_FLAG_RES_DOWNLOADED);
		// The record count is the number of files in the store's folder, so this checks that boot
		// wrote RES_END resource records.
		Assert.Equal(AppData.RES_END, RecordStore.OpenRecordStore(AppData.RS_RESOURCE).GetNumRecords());
		Assert.NotEmpty(RecordStore.ReadRecord(AppData.RS_SYSTEM, AppData.RSSYS_SYSSAVE));
	}

	[Fact]
	public void RemoveAllMenuFormsTakesOffOnlyMenus() {
		AppData app     = Game.Boot();
		FormManager mng = FormManager.GetInstance();
		SubForm menu1   = new SubForm(true);
		SubForm other   = new SubForm(false);
		mng.Push(menu1);
		mng.Push(other);
		mng.Push(new SubForm(true));
		// The menu beneath the non-menu form is removed too, so removal looks past the first
		// non-menu form, and popping that form leaves the title on top again.
		Assert.True(app.RemoveAllMenuForms());
		Assert.Same(other, mng.GetTopForm());
		mng.Pop(other);
		Assert.True(app.IsTopForm(app.frmTitle_));
	}

	[Fact]
	public void SoftKeyIsPushedOnlyWhenItsLabelMatches() {
		AppData app   = Game.Boot();
		Canvas canvas = Canvas.GetInstance();
		canvas.SetSoftLabel("決定", "戻る");
		// The labels are 決定 on the left and 戻る on the right. The test expects pulse bit 21 to
		// satisfy SOFT_KETTEI only and bit 22 to satisfy SOFT_MODORU only.
		canvas.SetKeyPulse(2097152);
		Assert.True(app.IsPushSoftLabel(AppData.SOFT_KETTEI));
		Assert.False(app.IsPushSoftLabel(AppData.SOFT_MODORU));
		canvas.SetKeyPulse(4194304);
		Assert.True(app.IsPushSoftLabel(AppData.SOFT_MODORU));
		Assert.False(app.IsPushSoftLabel(AppData.SOFT_KETTEI));
		canvas.SetKeyPulse(16);
		// With an explicit key mask, the check passes only when that mask is among the pulsed
		// bits.
		Assert.True(app.IsPushSoftLabel(AppData.SOFT_HAI, 16));
		Assert.False(app.IsPushSoftLabel(AppData.SOFT_HAI, 32));
		// Clears the pulse, because Canvas is a singleton shared with the other tests.
		canvas.SetKeyPulse(0);
	}

	[Fact]
	public void ResumeRestoresTheSaveSlot() {
		AppData app = Game.Boot();
		app.sysSave_.ints[AppData.SYSSAVEI_CURRENT_SAVE] = 1;
		app.SaveSystem();
		// This value is changed after SaveSystem, so it exists only in memory, and Resume must not
		// reread the save and lose it.
		app.sysSave_.lngs[AppData.SYSSAVEL_HIGHSCORE] = 123;   // raised in play, not saved yet
		// Reset so that the assertion can only pass if Resume restores slot 1.
		AppData.currentSaveSlot_ = 0;
		Main.Resume();
		Assert.Equal(1, AppData.currentSaveSlot_);
		Assert.Equal(123L, app.sysSave_.lngs[AppData.SYSSAVEL_HIGHSCORE]);
	}
}
