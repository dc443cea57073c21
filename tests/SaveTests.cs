/*
 * Round-trips the system save and the game slots through AppData and GameForm's static fields, and
 * restores saves written in an older binary layout. OldConfig, Name and OldGame write those older
 * CONFIGDATA, SAVEDATA and SAVEBINS files into RecordUtil.folder_. SetGame fills the fields and
 * AssertGame checks them after a load. The tests share the record stores and GameForm statics, so
 * those that change the folder or the system save put the booted state back at their end.
 */
using System.IO;
using System.Text;
using form;
using main;
using Xunit;
using RecordStore = bririlin.unity.io.RecordStore;
using RecordUtil  = bririlin.unity.iOSsupport.RecordUtil;

public class SaveTests {

	[Fact]
	public void SystemSaveComesBackAsSaved() {
		AppData app = Game.Boot();
		app.sysSave_.ints[AppData.SYSSAVEI_BGM_LEVEL]      = 1;
		app.sysSave_.strs[AppData.SYSSAVES_HIGHSCORE_NAME] = "記録者";
		GameForm.KirokuName[7]             = "八番";
		GameForm.KentikuUpKenkyu[149][4]   = 7;
		GameForm.SysZyuminHaveCar[15]      = 9;
		// Stores the values set above; they are then overwritten, so the asserts below can only
		// pass through LoadSystem.
		app.SaveSystem();

		app.sysSave_.ints[AppData.SYSSAVEI_BGM_LEVEL] = 3;
		GameForm.KirokuName[7]             = "";
		GameForm.KentikuUpKenkyu[149][4]   = 0;
		GameForm.SysZyuminHaveCar[15]      = 0;
		Assert.True(app.LoadSystem());
		Assert.Equal(1, app.sysSave_.ints[AppData.SYSSAVEI_BGM_LEVEL]);
		Assert.Equal("記録者", app.sysSave_.strs[AppData.SYSSAVES_HIGHSCORE_NAME]);
		Assert.Equal("八番", GameForm.KirokuName[7]);
		Assert.Equal(7, GameForm.KentikuUpKenkyu[149][4]);
		Assert.Equal(9, GameForm.SysZyuminHaveCar[15]);
		// The default table still holds 3, so loading writes into sysSave_ and not into
		// defSysSaveI_.
		Assert.Equal(3, AppData.defSysSaveI_[AppData.SYSSAVEI_BGM_LEVEL]);

		// With the system store emptied, LoadSystem reports false; saving again leaves a system
		// save for the tests that run after.
		RecordStore.OpenRecordStore(AppData.RS_SYSTEM).RemoveAllRecord();
		Assert.False(app.LoadSystem());
		app.SaveSystem();
	}

	/** Fills a game with values in the fields that only a counted or conditional loop saves. */
	static void SetGame(string name, int money, int timeDay) {
		GameForm.SaveVersion        = 105;
		GameForm.ZaibatuName        = name;
		GameForm.Shikin             = money;
		GameForm.TimeDay            = timeDay;
		GameForm.SenmonMax          = 64;   // as the older CONFIGDATA below holds them
		GameForm.KentikuMax         = 150;
		GameForm.BillMax            = 2;
		GameForm.BillEnabled[1]     = 1;
		GameForm.BillName[1]        = name + "ビル";
		GameForm.BillPlusObjecMax[1]= 2;
		GameForm.BillPlusObjec[1][1]= 5;
		GameForm.BillSenmon[1][1]   = 3;
		GameForm.HumanMax           = 1;
		GameForm.HumanEnabled[0]    = 1;
		GameForm.HumanPMax[0]       = 2;
		GameForm.HumanPY[0][1]      = money;
		GameForm.HumanRoadCancel[0] = 4;
		GameForm.MapMaxX            = 3;
		GameForm.MapMaxY            = 1;
		GameForm.MapData[3][1]      = 6;
		GameForm.ZyuminName[99]     = name + "民";
		GameForm.ItemKigaeBody      = money / 2;
	}

	static void AssertGame(string name, int money) {
		Assert.Equal(name, GameForm.ZaibatuName);
		Assert.Equal(money, GameForm.Shikin);
		Assert.Equal(name + "ビル", GameForm.BillName[1]);
		Assert.Equal(5, GameForm.BillPlusObjec[1][1]);
		Assert.Equal(3, GameForm.BillSenmon[1][1]);
		Assert.Equal(money, GameForm.HumanPY[0][1]);
		Assert.Equal(4, GameForm.HumanRoadCancel[0]);
		Assert.Equal(6, GameForm.MapData[3][1]);
		Assert.Equal(name + "民", GameForm.ZyuminName[99]);
		Assert.Equal(money / 2, GameForm.ItemKigaeBody);
	}

	[Fact]
	public void ManualAndAutoSlotsSaveAndLoadTheGame() {
		AppData app = Game.Boot();
		app.NewGame("財閥");
		AppData.currentSaveSlot_ = 1;
		SetGame("財閥", 12345, 100);
		// With currentSaveSlot_ at 1, the manual save lands in the SAVE2 fields and the auto save
		// below lands in AUTO2.
		app.SaveGame();
		SetGame("自動", 777, 5);
		app.SaveGame(true);

		// TimeDay 100: year 3, month 2, week 1; TimeDay 5: year 1, month 2, week 2
		Assert.Equal(30201, app.sysSave_.ints[AppData.SYSSAVEI_SAVE2_DATE]);
		Assert.Equal("12345", app.sysSave_.strs[AppData.SYSSAVES_SAVE2_MONEY]);
		Assert.Equal("財閥", app.sysSave_.strs[AppData.SYSSAVES_SAVE2_NAME]);
		// Dates pack as year × 10000 + month × 100 + week: 1 × 10000 + 2 × 100 + 2 = 10202.
		Assert.Equal(10202, app.sysSave_.ints[AppData.SYSSAVEI_AUTO2_DATE]);
		Assert.Equal("自動", app.sysSave_.strs[AppData.SYSSAVES_AUTO2_NAME]);

		// Blanks the name and money fields, so the asserts that follow can only pass through
		// LoadGame.
		SetGame("", 0, 0);
		app.LoadGame(1);
		AssertGame("財閥", 12345);
		Assert.Equal(12345L, app.save_.lngs[AppData.SAVEL_MONEY]);
		Assert.Equal(3, app.save_.ints[AppData.SAVEI_YEAR]);
		// The same slot number with true reads the auto save instead of the manual one.
		app.LoadGame(1, true);
		AssertGame("自動", 777);
		Assert.Equal("自動", app.save_.strs[AppData.SAVES_NAME]);
		Assert.True(app.LoadSystem());
		Assert.Equal(1, app.sysSave_.ints[AppData.SYSSAVEI_CURRENT_SAVE]);
	}

	/** An older build's CONFIGDATA: little-endian, names in 64 bytes; 4 more bytes on 64-bit builds. */
	static byte[] OldConfig(bool bit64, string[] names, long[] money, int[] stamps) {
		MemoryStream ms = new MemoryStream();
		BinaryWriter w  = new BinaryWriter(ms);
		w.Write(new byte[40]);
		w.Write(3); w.Write(3); w.Write(0);
		w.Write(2); w.Write(42);
		// The 64-bit layout's extra int sits here, so every later field moves by 4 bytes.
		if(bit64) w.Write(0);
		// The 6 is what the restore test reads back as SoundVolume[1].
		w.Write(5); w.Write(6); w.Write(0); w.Write(0);
		foreach(string n in names) Name(w, n);
		foreach(int s in stamps) w.Write(s);
		foreach(long m in money) w.Write(m);
		// A null name writes 0 here, and the test's null slot ends up with default values; named
		// slots write 1.
		foreach(string n in names) w.Write(n == null ? 0 : 1);
		w.Write(new byte[8]);
		// Eight record names with amounts from 0 to 7000; the restore test checks the last pair.
		for(int k = 0; k < 8; k++) Name(w, "記録" + k);
		for(int k = 0; k < 8; k++) w.Write(1000L * k);
		w.Write(new byte[GameForm.ZyuminMem]);
		w.Write(64);
		w.Write(new byte[128]);
		w.Write(150);
		for(int k = 0; k < 150; k++) w.Write(k);
		w.Write(new byte[150 * (3 + GameForm.KentikuUpSeikaku[0].Length + GameForm.KentikuUpKenkyu[0].Length)]);
		Name(w, "住民");
		w.Write(new byte[4 * (6 + AppData.SYSSAVEI_END + 8)]);
		return ms.ToArray();
	}

	static void Name(BinaryWriter w, string name) {
		byte[] b = new byte[64];
		// Null becomes an all-zero field; a name longer than 64 UTF-8 bytes makes CopyTo throw.
		Encoding.UTF8.GetBytes(name ?? "").CopyTo(b, 0);
		w.Write(b);
	}

	/** An older build's game: SAVEDATA's header holds the SAVEBINS size at byte 76, little-endian. */
	static void OldGame(int index, string name, int money) {
		SetGame(name, money, 200);
		java.io.ByteArrayOutputStream bos = new java.io.ByteArrayOutputStream();
		// Serializes the fields SetGame just filled, so loading this slot later gives back this
		// name and money.
		GameForm.Serialize(bos);
		byte[] bins   = bos.ToByteArray();
		byte[] header = new byte[80];
		System.BitConverter.GetBytes(bins.Length).CopyTo(header, 76);
		File.WriteAllBytes(Path.Combine(RecordUtil.folder_, "SAVEDATA" + index), header);
		File.WriteAllBytes(Path.Combine(RecordUtil.folder_, "SAVEBINS" + index), bins);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void OlderSavesAreRestoredOnceIntoTheirSlots(bool bit64) {
		AppData app = Game.Boot();
		byte[] booted = app.sysSave_.ToByteArray();
		Directory.CreateDirectory(RecordUtil.folder_);
		byte[] config = OldConfig(bit64, new[] { "自動1", "手動1", null, "手動2" },
		                          new[] { 10L, 11L, 0L, 13L }, new[] { 0, 49, 0, 99 });
		// Only the 64-bit layout reaches 3958 bytes, which keeps the two fixtures on either side
		// of that size.
		Assert.Equal(bit64, config.Length >= 3958);
		File.WriteAllBytes(Path.Combine(RecordUtil.folder_, "CONFIGDATA"), config);
		// Game files exist only for old indexes 0 and 1; the fourth slot's name is restored
		// without a game behind it.
		OldGame(0, "自動1", 10);
		OldGame(1, "手動1", 11);
		app.InitSystemSaveData();
		app.RestorationData();

		// Old slot 0 becomes AUTO1, slot 1 becomes SAVE1 and slot 3 becomes SAVE2, while the null
		// slot 2 leaves AUTO2 at its default.
		Assert.Equal("手動1", app.sysSave_.strs[AppData.SYSSAVES_SAVE1_NAME]);
		Assert.Equal("11", app.sysSave_.strs[AppData.SYSSAVES_SAVE1_MONEY]);
		// Dates follow the stamps, not the games' TimeDay of 200: stamp 49 gives 20102 and stamp 0
		// gives 10101, packed as SaveGame packs them.
		Assert.Equal(20102, app.sysSave_.ints[AppData.SYSSAVEI_SAVE1_DATE]);
		Assert.Equal("手動2", app.sysSave_.strs[AppData.SYSSAVES_SAVE2_NAME]);
		Assert.Equal("自動1", app.sysSave_.strs[AppData.SYSSAVES_AUTO1_NAME]);
		Assert.Equal(10101, app.sysSave_.ints[AppData.SYSSAVEI_AUTO1_DATE]);
		Assert.Equal(AppData.defSysSaveS_[AppData.SYSSAVES_AUTO2_NAME], app.sysSave_.strs[AppData.SYSSAVES_AUTO2_NAME]);
		Assert.Equal("記録7", GameForm.KirokuName[7]);
		Assert.Equal(7000L, GameForm.KirokuSuzi[7]);
		Assert.Equal(149, GameForm.KentikuHuman[149]);
		Assert.Equal(6, GameForm.SoundVolume[1]);
		Assert.Equal(1, app.sysSave_.ints[AppData.SYSSAVEI_RESTORATION_DATA]);

		SetGame("", 0, 0);
		// The manual slot loads the game written from old index 1, and the auto slot loads the one
		// from old index 0.
		app.LoadGame(0);
		AssertGame("手動1", 11);
		app.LoadGame(0, true);
		AssertGame("自動1", 10);

		File.WriteAllBytes(Path.Combine(RecordUtil.folder_, "CONFIGDATA"),
		                   OldConfig(bit64, new[] { "別", "別", "別", "別" }, new long[4], new int[4]));
		// A second restore over different names leaves the slots as they were.
		app.RestorationData();
		Assert.Equal("手動1", app.sysSave_.strs[AppData.SYSSAVES_SAVE1_NAME]);
		Directory.Delete(RecordUtil.folder_, true);
		app.sysSave_.Load(booted);   // the boot's system save, for the tests that run after
		app.SaveSystem();
	}

	[Fact]
	public void BrokenOlderSaveFallsBackToFreshSystemData() {
		AppData app = Game.Boot();
		byte[] booted = app.sysSave_.ToByteArray();
		Directory.CreateDirectory(RecordUtil.folder_);
		File.WriteAllBytes(Path.Combine(RecordUtil.folder_, "CONFIGDATA"), new byte[100]);
		app.InitSystemSaveData();
		app.sysSave_.strs[AppData.SYSSAVES_SAVE1_NAME] = "途中";
		// A file too short for the layout resets the slot names to defaults, discarding the value
		// set just before, and still marks restoration done.
		app.RestorationData();
		Assert.Equal(AppData.defSysSaveS_[AppData.SYSSAVES_SAVE1_NAME], app.sysSave_.strs[AppData.SYSSAVES_SAVE1_NAME]);
		Assert.Equal(1, app.sysSave_.ints[AppData.SYSSAVEI_RESTORATION_DATA]);
		Directory.Delete(RecordUtil.folder_, true);
		app.sysSave_.Load(booted);   // the boot's system save, for the tests that run after
		app.SaveSystem();
	}

	[Fact]
	public void AddMoneyRaisesTheHighScoreOnlyAboveTheOldOne() {
		AppData app = Game.Boot();
		app.NewGame("富豪");
		app.sysSave_.lngs[AppData.SYSSAVEL_HIGHSCORE]      = 1000000;
		app.sysSave_.strs[AppData.SYSSAVES_HIGHSCORE_NAME] = "前";
		// A new game starts at 500000, so adding 100 gives 500100, still under the 1000000 high
		// score, and the name stays.
		Assert.Equal(500100L, app.AddMoney(100));
		Assert.Equal("前", app.sysSave_.strs[AppData.SYSSAVES_HIGHSCORE_NAME]);
		// 1100100 beats the old score, so the high score and its name take the current game's
		// values.
		Assert.Equal(1100100L, app.AddMoney(600000));
		Assert.Equal(1100100L, app.sysSave_.lngs[AppData.SYSSAVEL_HIGHSCORE]);
		Assert.Equal("富豪", app.sysSave_.strs[AppData.SYSSAVES_HIGHSCORE_NAME]);
		// Spending lowers the money to 1100000 but leaves the high score at its peak.
		Assert.Equal(1100000L, app.SubMoney(100));
		Assert.Equal(1100100L, app.sysSave_.lngs[AppData.SYSSAVEL_HIGHSCORE]);
	}
}
