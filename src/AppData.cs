/*
 * Holds one shared application object that sets up storage, encryption and surfaces, keeps the
 * system and game save Properties, and offers helpers for networking, drawing, sound and
 * arithmetic. GetInstance creates it once and runs Init; after that, LoadSystem or
 * InitSystemSaveData must fill sysSave_ before the save, money and restoration methods touch it. A
 * game save goes through GameForm.Serialize into the SAVEB_GAMEDATA bytes of a Property, which is
 * written to a slot record of the system store. A summary of each slot is mirrored into sysSave_
 * and written by SaveSystem. RestorationData converts old-format records into that same layout
 * once, guarded by a flag kept in sysSave_.
 */
namespace main
{
	using System;
	using System.Text;
	using java.io;
	using java.lang;
	using System.Text.RegularExpressions;

	using Log                  = bririlin.unity.util.Log;
	using EncodeUtil           = bririlin.unity.util.EncodeUtil;
	using Encrypter            = bririlin.unity.util.Encrypter;
	using RecordUtil           = bririlin.unity.iOSsupport.RecordUtil;
	using JTool                = java.util.JTool;
	using Image                = bririlin.unity.ui.Image;
	using IApplication         = bririlin.unity.ui.IApplication;
	using Seb                  = bririlin.unity.ui.Seb;
	using Graphics             = bririlin.unity.ui.Graphics;
	using Canvas               = bririlin.unity.ui.Canvas;
	using BootForm             = form.BootForm;
	using TitleForm            = form.TitleForm;
	using GameForm             = form.GameForm;
	using SubForm              = form.SubForm;
	using StreamUtil           = bririlin.unity.util.StreamUtil;
	using Property             = bririlin.unity.util.Property;
	using BitUtil              = bririlin.unity.util.BitUtil;
	using SoundPlayer          = bririlin.unity.ui.SoundPlayer;
	using RecordStore          = bririlin.unity.io.RecordStore;
	using FormBase             = bririlin.unity.form.FormBase;
	using FormManager          = form.FormManager;
	using Http                 = bririlin.unity.io.Http;
	using Assets.Scripts.data;
	using ResourceManager      = bririlin.unity.ui.ResourceManager;
	using surface;
	using Storage              = bririlin.unity.io.Storage;
	using JRandom              = java.util.JRandom;
	using Config               = bririlin.common.cfg.Config;
	using AssetReader          = bririlin.unity.io.AssetReader;
	using Language             = bririlin.unity.util.Language;

	/// <summary>
	/// Applicationデータ
	/// </summary>
	public class  AppData
	{
	#region 定数定義
		/** アプリバージョン */
		public const int APPLI_VERSION = 100;
		
		/** 登録待ち時間 */
		public const int REGIST_WAIT = 8;
		
		/** 各アプリの識別ID */
		public const int FORMID_BOOT  = 0,
		                 FORMID_TITLE = 1,
		                 FORMID_GAME  = 2,
		                 FORMID_RANK  = 3,
		                 FORMID_SUB   = 4,
		                 FORMID_DEBUG = 5,
		                 FORMID_PRINT = 6;
		
		/** Resource */
		public static string[] strDatFileName_ = new string[] {"xls", "com", "title", "game", "sound"};
		public static readonly int[] APPLI_VERSION_RESOURCE = {0};
		/// <summary>
		/// Indexes into strDatFileName_; RES_END equals that table's length of five, so it can
		/// serve as a loop bound.
		/// </summary>
		public const  int        RES_XLS    = 0, 
		                          RES_COM    = 1, 
		                          RES_TITLE  = 2, 
		                          RES_GAME   = 3, 
		                          RES_SOUND  = 4, 
		                          RES_END    = 5;
		
		/** RecordStore */
		public const int RS_SYSTEM    = 0, 
		                  RS_RESOURCE = 1;
		
		/// <summary>
		/// Record numbers inside the RS_SYSTEM store: record 0 holds the system Property, 1 and 2
		/// the manual slots, 3 and 4 the auto slots. SaveGame and LoadGame reach a slot by adding
		/// currentSaveSlot_ to RSSYS_SAVE1 or RSSYS_AUTO1, e.g. slot 1 gives record 2 or 4.
		/// </summary>
		public const int RSSYS_SYSSAVE=0,
		                 RSSYS_SAVE1  =1,
		                 RSSYS_SAVE2  =2,
		                 RSSYS_AUTO1  =3,
		                 RSSYS_AUTO2  =4;
		/// <summary>
		/// Row RS_SYSTEM lists the system records in RSSYS_ order and row RS_RESOURCE the resource
		/// records in RSRES_ order; Init hands the second row to RecordStore.SetResourceFiles.
		/// </summary>
		public static readonly string[][] RSFILENAMESS = new string[][] {
				new string[]{"system","save1","save2","auto1","auto2"},
				new string[]{"xls", "com", "title", "game", "sound"}
		};
		
		/// <summary>
		/// Positions within RSFILENAMESS[RS_RESOURCE], in the same order as the RES_ indices.
		/// </summary>
		public const int RSRES_XLS    = 0, 
		                 RSRES_COM    = 1, 
		                 RSRES_TITLE  = 2, 
		                 RSRES_GAME   = 3, 
		                 RSRES_SOUND  = 4;
		
		/** ResourceManager Seb */
		public const int RESCOM_SEB_BARW       = 0,
		                  RESCOM_SEB_FINGER_L  = 1,
		                  RESCOM_SEB_FINGER_R  = 2,
		                  RESCOM_SEB_NUM1      = 3,
		                  RESCOM_SEB_SAVELOAD  = 4;

		public const int RESGAME_SEB_TREE = 0, 
		                 RESGAME_SEB_BRIRILIN= 1;
		                 
		public const int RESCOMTOUCH_SEB_TOUCH_SCR_BAR  = 0, 
		                 RESCOMTOUCH_SEB_TOUCH_SCR_ARW  = 1, 
				         RESCOMTOUCH_SEB_TOUCH_ARROW    = 2;

		/** Sound */
		public const int RESSOUND_SND_BGM00 = 0,
		                 RESSOUND_SND_BGM01 = 1,
		                 RESSOUND_SND_BGM02 = 2,
		                 RESSOUND_SND_BGM03 = 3,
		                 RESSOUND_SND_BGM04 = 4,
		                 RESSOUND_SND_BGM05 = 5,
		                 
		                 RESSOUND_SND_SE00  = 6,
		                 RESSOUND_SND_SE01  = 7,
		                 RESSOUND_SND_SE02  = 8,
		                 RESSOUND_SND_SE03  = 9,
		                 RESSOUND_SND_SE04  = 10,
		                 RESSOUND_SND_SE05  = 11,
		                 RESSOUND_SND_SE06  = 12,
		                 RESSOUND_SND_SE07  = 13,
		                 RESSOUND_SND_SE08  = 14;

		/// <summary>
		/// Sound indices that PlayBgm stops before starting a new track; RESSOUND_SND_BGM04 is
		/// listed in SE instead, so PlayBgm's stop loop never stops it.
		/// </summary>
		public static readonly int[] BGM = { RESSOUND_SND_BGM00, RESSOUND_SND_BGM01, RESSOUND_SND_BGM02, RESSOUND_SND_BGM03, RESSOUND_SND_BGM05 };
		public static readonly int[] SE  = { RESSOUND_SND_BGM04, RESSOUND_SND_SE00, RESSOUND_SND_SE01, RESSOUND_SND_SE02, RESSOUND_SND_SE03, RESSOUND_SND_SE04, RESSOUND_SND_SE05, RESSOUND_SND_SE06, RESSOUND_SND_SE07, RESSOUND_SND_SE08 };

		/** ソフトラベル */
		public const int SOFT_NONE     = 0, 
		                 SOFT_KETTEI   = 1, 
		                 SOFT_SYURYOU  = 2, 
		                 SOFT_MODORU   = 3, 
		                 SOFT_HAI      = 4, 
		                 SOFT_IIE      = 5, 
		                 SOFT_KAKUNIN  = 6, 
		                 SOFT_SAVE     = 7, 
		                 SOFT_MENU 	   = 8,
		                 SOFT_MY       = 9, 
		                 SOFT_HIGH_RANK= 10,
		                 SOFT_SITE     = 11;
		/// <summary>
		/// Label texts compared against the canvas soft-key labels by IsPushSoftLabel, indexed by
		/// the SOFT_ constants above; SOFT_NONE maps to an empty label.
		/// </summary>
		public static readonly string[] softLabels_ = { "", "決定", "終了", "戻る", "はい", "いいえ", "確認", "ｾｰﾌﾞ", "ﾒﾆｭｰ", "自分", "上位", "ｻｲﾄ" };


		/** SYSTEM SAVE DATA ### Property ### */
		/** properties */
		public const int SYSSAVEP_END  = 0;
		/// <summary>
		/// Holds no entries, matching SYSSAVEP_END of zero.
		/// </summary>
		public static readonly Property[] defSysSaveP_ = new Property[] {};
		/** integers */
		public const int SYSSAVEI_VER             = 0,
		                 SYSSAVEI_FLAG            = 1,
		                 SYSSAVEI_BGM_LEVEL       = 2,
		                 SYSSAVEI_SE_LEVEL        = 3,
		                 SYSSAVEI_REGIST_WAIT     = 4,
		                 SYSSAVEI_SAVE_EXIST      = 5,
		                 SYSSAVEI_SAVE1_DATE      = 6,
		                 SYSSAVEI_SAVE2_DATE      = 7,
		                 SYSSAVEI_AUTO1_DATE      = 8,
		                 SYSSAVEI_AUTO2_DATE      = 9,
		                 SYSSAVEI_CURRENT_SAVE    = 10,
		                 SYSSAVEI_OPEN_HIGHSPEED  = 11,
		                 SYSSAVEI_SCREEN_ORIENTATION=12,
		                 SYSSAVEI_CURRENCY  		= 13,
						 SYSSAVEI_PADMODE         = 14,
						 SYSSAVEI_RESTORATION_DATA= 15,
		                 SYSSAVEI_END             = 16;
		
		/// <summary>
		/// Bit inside SYSSAVEI_FLAG; ResourceReDownload clears it with BitUtil.Off.
		/// </summary>
		public const int SYSSAVE_FLAG_RES_DOWNLOADED = 0x00000001;
		
		/// <summary>
		/// Defaults for the sixteen system integers in SYSSAVEI_ order (count SYSSAVEI_END). The
		/// four slot date stamps and the screen orientation start at -1. SYSSAVEI_RESTORATION_DATA
		/// starts at 0, so RestorationData runs once on fresh data.
		/// </summary>
		public static readonly int[] defSysSaveI_ = new int[] { APPLI_VERSION, 
		                                                        0   ,/*flag*/ 
		                                                        3   ,/*bgm_level*/ 
		                                                        3   ,/*se_level*/ 
		                                                        0   ,/*regist_wait*/ 
		                                                        0   ,/*save_exist*/
		                                                        -1, 
		                                                        -1, 
		                                                        -1, 
		                                                        -1, 
		                                                        0   ,/*current_save*/ 
		                                                        0   , /*open_datatime*/ 
		                                                        -1,
		                                                         0   , /*currency*/
																 1   , /*padmode*/
		                                                         0   }; /*復旧済み*/
		/** longs */
		public const int SYSSAVEL_HIGHSCORE           = 0,
		                 SYSSAVEL_NET_HIGHSCORE       = 1,
		                 SYSSAVEL_MONEY_HIGHSCORE     = 2,
		                 SYSSAVEL_MONEY_NET_HIGHSCORE = 3,
		                 SYSSAVEL_END                 = 4;
		/// <summary>
		/// Defaults for the four high-score longs, indexed by the SYSSAVEL_ constants.
		/// </summary>
		public static readonly long[] defSysSaveL_ = new long[] { 0, 0, 0, 0 };
		/** strings */
		public const int SYSSAVES_HIGHSCORE_NAME      = 0,
		                 SYSSAVES_MONEY_HIGHSCORE_NAME= 1,
		                 SYSSAVES_SAVE1_NAME          = 2,
		                 SYSSAVES_SAVE2_NAME          = 3,
		                 SYSSAVES_SAVE1_MONEY         = 4,
		                 SYSSAVES_SAVE2_MONEY         = 5,
		                 SYSSAVES_AUTO1_NAME          = 6,
		                 SYSSAVES_AUTO2_NAME          = 7,
		                 SYSSAVES_AUTO1_MONEY         = 8,
		                 SYSSAVES_AUTO2_MONEY         = 9,
		                 SYSSAVES_ERROR               = 10,
		                 SYSSAVES_END                 = 11;
		/// <summary>
		/// Defaults for the eleven system strings in SYSSAVES_ order: first the score holder names,
		/// then the name and money text shown for each save slot until a save overwrites them. The
		/// money defaults are digit strings because they are shown as text.
		/// </summary>
		public static readonly string[] defSysSaveS_ = new string[] { "記録がありません", 
		                                                              "記録がありません",
		                                                              "都立ふつう高校1",
		                                                              "都立ふつう高校2",
		                                                              "103",
		                                                              "104",
		                                                              "県立じどう高校1",
		                                                              "県立じどう高校2",
		                                                              "105",
		                                                              "106",
		                                                              "" };
		/** byte[] */
		public const int SYSSAVEB_DATA = 0,
		                 SYSSAVEB_END  = 1;
		public static readonly byte[][] defSysSaveB_ = JTool.MakeArray<byte[][]>(1, 0);
		
		
		/** SAVE DATA ### Property ### */
		/** properties */
		public const int SAVEP_END = 0;
		public static readonly Property[] defSaveP_ = new Property[] {};
		/** integers */
		public const int SAVEI_SAVEDATA_VERSION= 0,
		         SAVEI_GAME_SPEED          = 1,
		         SAVEI_QUALITY             = 2,
		         SAVEI_QUALITY2            = 3,
		         SAVEI_COMMENT_ROAD        = 4,
		         SAVEI_COMMENT_KENTIKU     = 5,
		         SAVEI_COMMENT_SCROLL      = 6,
		         SAVEI_YEAR                = 7,
		         SAVEI_MONTH               = 8,
		         SAVEI_WEEK                = 9,
		         SAVEI_END                 = 10;

		/// <summary>
		/// Defaults for the ten per-save integers in SAVEI_ order; year, month and week start at 3,
		/// and SaveGame overwrites those three from GameForm.TimeDay before writing.
		/// </summary>
		public static readonly int[] defSaveI_ = new int[] { 0, 0, 1, 1, 0, 0, 0, 3, 3, 3 };
		/** longs */
		public const int SAVEL_MONEY = 0,
		                 SAVEL_END   = 1;
		/// <summary>
		/// Starting money for NewGame, which also feeds the high-score check there.
		/// </summary>
		public static readonly long[] defSaveL_ = new long[] { 500000 };
		/** strings */
		public const int SAVES_NAME = 0,
		                 SAVES_END  = 1;
		public static readonly string[] defSaveS_ = new string[] { "" };
		/** byte[] */
		public const int SAVEB_GAMEDATA = 0,
		                 SAVEB_END      = 1;
		public static readonly byte[][] defSaveB_ = JTool.MakeArray<byte[][]>(1, 0);
		
		public const int ENDING_YEAR   = 15;
		public const int FILL_MARGIN_W = 4,
		                 FILL_MARGIN_H = 1;
		
	#endregion
	
	#region クラス変数
		public int[] addrSC_ = new int[5];
		/// <summary>
		/// Reused result buffer returned by GetEvenlyDivisionArea; each call overwrites it, so
		/// callers must copy the pair before calling again.
		/// </summary>
		private int[] getEvenlyDivisionArea_tmp_ = new int[2];
		/// <summary>
		/// Single instance, created lazily by GetInstance.
		/// </summary>
		private static AppData instance_ = null;
		/// <summary>
		/// Forms constructed at the end of Init, after the record store and surfaces are set up.
		/// </summary>
		public form.BootForm frmBoot_;
		public form.TitleForm frmTitle_;
		public form.GameForm frmGame_;

		/// <summary>
		/// resCom_ supplies the digit sprites and image used by DrawNumImage.
		/// </summary>
		public bririlin.unity.ui.ResourceManager resCom_;
		public bririlin.unity.ui.ResourceManager resGame_;
		public bririlin.unity.ui.ResourceManager resComTouch_;
		public bririlin.unity.ui.ResourceManager resAnimal_;
		public bririlin.unity.ui.ResourceManager resBill_;
		public bririlin.unity.ui.ResourceManager resBody_;
		public bririlin.unity.ui.ResourceManager resBodyOp_;
		public bririlin.unity.ui.ResourceManager resEvent_;
		public bririlin.unity.ui.ResourceManager resFace_;
		public bririlin.unity.ui.ResourceManager resMap_;
		public bririlin.unity.ui.ResourceManager resOther_;
		public bririlin.unity.ui.ResourceManager resSeason_;
		public bririlin.unity.ui.ResourceManager resTitle_;
		/// <summary>
		/// Holds the sound table indexed directly by PlayBgm, PlaySe and PlayJingle, so it must be
		/// loaded before any of them runs.
		/// </summary>
		public bririlin.unity.ui.ResourceManager resSound_;

		/// <summary>
		/// Set in Init; LoadGame and IsPushSoftLabel use it, so both need Init to have run.
		/// </summary>
		private static Canvas canvas_ = null;

		public string[] manualTexts_;
		
		/// <summary>
		/// System-wide Property holding settings, high scores, slot summaries and, in
		/// SYSSAVEB_DATA, the GameForm system blob; filled by InitSystemSaveData or LoadSystem.
		/// </summary>
		public bririlin.unity.util.Property sysSave_;
		/// <summary>
		/// Property of the game being played; created by NewGame or LoadGame and written by
		/// SaveGame.
		/// </summary>
		public bririlin.unity.util.Property save_;
		/// <summary>
		/// Value of the microedition.platform property read in Init; InitSystemSaveData and the
		/// transparency check test its prefix.
		/// </summary>
		public string platform_;
		/// <summary>
		/// False when the platform string starts with "L", true otherwise.
		/// </summary>
		public bool transparentEnable_;
		
		/** リジューム情報 */
		public static int currentSaveSlot_ ;
		
		/** 復旧データ存在有無 */
		public static bool restorationFlag_ = false;
		
		/** セーブ済みデータデータ対象 */
		public static int currentSaveType_ ;
		
		/// <summary>
		/// Shared generator behind Random.
		/// </summary>
		private static JRandom random_ = new JRandom();
	#endregion
		
		/**
		 * コンストラクタ
		 */
		public AppData(){
		}
		
		// iOS 復旧
		public void RestorationData() {
			Log.Info("[ 復旧確認 ]");
			// A nonzero SYSSAVEI_RESTORATION_DATA means an earlier run already went through the
			// conversion, whether it succeeded or failed, because the flag is set after the try
			// block on both paths.
			if(0 != sysSave_.ints[SYSSAVEI_RESTORATION_DATA]) {
				Log.Info("[ 復旧済み ]");
				return;
			}
			
			Log.Info("[ 復旧開始 ]");
			
			InputStream is1     = null;
			ByteArrayOutputStream bos1   = null;
			int size;
			// Maps each old save index to a new record: old 0 and 2 become the auto slots, old 1
			// and 3 the manual slots, matching the exists[] checks further down.
			int[] slots = {
				RSSYS_AUTO1, RSSYS_SAVE1, RSSYS_AUTO2, RSSYS_SAVE2
			};
			
			bool bit64=false;
			
			try {
				
				// Read once here only to check its size; the loop below fetches the record again
				// for parsing.
				byte[] checkSrc  = RecordUtil.GetOldSave("CONFIGDATA");
				
				if(checkSrc != null)
					Log.Info("checkSrc.Length = " + checkSrc.Length);
				else
					Log.Info("checkSrc = null");

				// A CONFIGDATA record at least 3958 bytes long is taken as the larger layout,
				// which carries four extra bytes after the execute count.
				if(checkSrc != null && checkSrc.Length >= 3958)
					bit64 = true;
				
				Log.Info("    bit64[" + bit64 + "]");
				
				// Single-pass loop, so continue can skip the whole config block when the record is
				// missing or empty without leaving the method.
				for(int i=0; i<1; i++) { // CONFIG
					
					byte[] src = RecordUtil.GetOldSave("CONFIGDATA");
					
					if(src == null || src.Length == 0) {
						Log.Info("CONFIGDATA    null / zero");
						continue;
					}
					
					is1    = new ByteArrayInputStream(src);

					Log.Info("CONFIGDATA    Length = " + src.Length);
					
					// The first 40 bytes are not read.
					is1.Skip(40);
					
					int k = 0;
					int j = 0;
					
					// Config fields are little-endian (ReadIntLE). These three values are read
					// only to advance the stream and are not stored.
					int	volumeBgm   = StreamUtil.ReadIntLE(is1);
					int	volumeSe    = StreamUtil.ReadIntLE(is1);
					int soundMode   = StreamUtil.ReadIntLE(is1);
					
					GameForm.KirokuLoad   = StreamUtil.ReadIntLE(is1);
					GameForm.KidouKaisuu  = StreamUtil.ReadIntLE(is1); // execute count
					
					// Only the larger layout has these four extra bytes; skipping them keeps the
					// volume fields aligned.
					if(bit64)
						is1.Skip(4);

					GameForm.SoundVolume[0] = StreamUtil.ReadIntLE(is1); // BGM
					GameForm.SoundVolume[1] = StreamUtil.ReadIntLE(is1); // SE

					// One 64-byte buffer is shared by every fixed name field; each name takes
					// exactly 64 bytes and is decoded as UTF-8 with trailing NULs removed.
					byte[] strdat   = new byte[64];
					// Two ints are consumed into locals that are not used afterwards.
					int	dummy1       = StreamUtil.ReadIntLE(is1);
					int	dummy2       = StreamUtil.ReadIntLE(is1);
					string[] names      = new string[4]; // saveSlotに対応
					
					for(k=0; k<4; k++) {
						is1.Read(strdat, 0, 64);
						names[k]  = Encoding.UTF8.GetString(strdat).TrimEnd('\0');
					}
					
					
					int[] stamps    = new int[4]; // saveSlotに対応
					// Each slot's packed day count becomes a stamp year*10000 + month*100 + week,
					// using APPLI_VERSION (100) as the multiplier; SaveGame stores stamps in the
					// same form. Example: 100 gives year 100/48+1 = 3, month 100/4%12+1 = 2, week
					// 100%4+1 = 1, stamp 30201.
					for(k=0; k<4; k++) {
	                    size      = StreamUtil.ReadIntLE(is1);
						int year  = size/48+1;
						int month = size/4%12 +1;
						int week  = size%4 +1;
						stamps[k] = (year) * APPLI_VERSION * APPLI_VERSION + month * APPLI_VERSION + week;
						// 100 * 100
					}
					
					// Money per slot, read as little-endian longs and later stored as decimal
					// text.
					long[] charges  = new long[4]; // saveSlotに対応
					for(k=0; k<4; k++) {
						charges[k]  = StreamUtil.ReadLongLE(is1);
					}

					// A nonzero exists entry decides whether that slot's summary is copied into
					// sysSave_.
					int[] exists    = new int[4]; // saveSlotに対応
					for(k=0; k<4; k++) {
	                    exists[k]  = StreamUtil.ReadIntLE(is1);
					}
					
					// Two bytes per slot are read to advance the stream; they are not used
					// afterwards.
					sbyte[][] passwords = new sbyte[4][]; // saveSlotに対応
					for(k=0; k<4; k++) {
						passwords[k] = new sbyte[2];
						passwords[k][0]   = StreamUtil.ReadByte(is1);
						passwords[k][1]   = StreamUtil.ReadByte(is1);
					}
					
					// Old index 1 goes to manual slot 1, 3 to manual slot 2, 0 to auto slot 1 and
					// 2 to auto slot 2, matching the slots table.
					if(exists[1] != 0) {
						sysSave_.ints[SYSSAVEI_SAVE1_DATE]  = stamps[1];
						sysSave_.strs[SYSSAVES_SAVE1_NAME]  = names[1];
						sysSave_.strs[SYSSAVES_SAVE1_MONEY] = charges[1] + "";
					}
					if(exists[3] != 0) {
						sysSave_.ints[SYSSAVEI_SAVE2_DATE]  = stamps[3];
						sysSave_.strs[SYSSAVES_SAVE2_NAME]  = names[3];
						sysSave_.strs[SYSSAVES_SAVE2_MONEY] = charges[3] + "";
					}
					if(exists[0] != 0) {
						sysSave_.ints[SYSSAVEI_AUTO1_DATE]  = stamps[0];
						sysSave_.strs[SYSSAVES_AUTO1_NAME]  = names[0];
						sysSave_.strs[SYSSAVES_AUTO1_MONEY] = charges[0] + "";
					}
					if(exists[2] != 0) {
						sysSave_.ints[SYSSAVEI_AUTO2_DATE]  = stamps[2];
						sysSave_.strs[SYSSAVES_AUTO2_NAME]  = names[2];
						sysSave_.strs[SYSSAVES_AUTO2_MONEY] = charges[2] + "";
					}
					
					if(Config.DEBUG) {
						for(k=0; k<4; k++) {
							Log.Info("---Slot[" + k + "]---");
							Log.Info("    Name[" + names[k] + "]");
							Log.Info("   Money[" + charges[k] + "]");
							Log.Info(" TimeDay[" + stamps[k] + "]");
						}
					}

					// All eight 64-byte name records are consumed even when GameForm.KirokuName is
					// shorter, which keeps later fields aligned; surplus names are dropped.
					for(k=0; k<8; k++) {
						is1.Read(strdat, 0, 64);
						if(k >= GameForm.KirokuName.Length) continue;
						GameForm.KirokuName[k] = Encoding.UTF8.GetString(strdat).TrimEnd('\0');
					}
					
					// Same rule for the eight longs: every one is read, and only those that fit
					// are stored.
					for(k=0; k<8; k++) {
						long num1 = StreamUtil.ReadLongLE(is1);
						if(k >= GameForm.KirokuSuzi.Length) continue;
						GameForm.KirokuSuzi[k] = num1;
					}
					// Here the lengths come from GameForm, so the number of bytes read depends on
					// those array sizes matching the old layout.
					for(k=0; k<GameForm.ZyuminMem; k++) {
						GameForm.ZyuminGraphList[k] = StreamUtil.ReadByte(is1);
					}
					// The SenmonMax read here also bounds the BillSenmon loop in the game-data
					// pass, so this block must run before that pass.
					GameForm.SenmonMax = StreamUtil.ReadIntLE(is1);
					for(k=0; k<64; k++) {
						GameForm.SenmonEnabled[k] = StreamUtil.ReadByte(is1);
					}
					for(k=0; k<64; k++) {
						GameForm.SenmonHakkenNew[k] = StreamUtil.ReadByte(is1);
					}
					GameForm.KentikuMax = StreamUtil.ReadIntLE(is1);
					// Each building table has 150 entries.
					for(k=0; k<150; k++) {
						GameForm.KentikuHuman[k] = StreamUtil.ReadIntLE(is1);
					}
					for(k=0; k<150; k++) {
						GameForm.KentikuLevel[k] = StreamUtil.ReadByte(is1);
					}
					for(k=0; k<150; k++) {
						GameForm.KentikuItemMax[k] = StreamUtil.ReadByte(is1);
					}
					for(k=0; k<150; k++) {
						GameForm.KentikuUpHanbai[k] = StreamUtil.ReadByte(is1);
					}
					// Inner lengths come from the jagged arrays already allocated in GameForm.
					for(k=0; k<150; k++) {
						for(j=0; j<GameForm.KentikuUpSeikaku[k].Length; j++) {
							GameForm.KentikuUpSeikaku[k][j] = StreamUtil.ReadByte(is1);
						}
					}
					for(k=0; k<150; k++) {
						for(j=0; j<GameForm.KentikuUpKenkyu[k].Length; j++) {
							GameForm.KentikuUpKenkyu[k][j] = StreamUtil.ReadByte(is1);
						}
					}
					is1.Read(strdat, 0, 64);
					// Another fixed 64-byte name field.
					GameForm.SysZyuminName = Encoding.UTF8.GetString(strdat).TrimEnd('\0');
					GameForm.SysZyuminFace = StreamUtil.ReadIntLE(is1);
					GameForm.SysZyuminBody = StreamUtil.ReadIntLE(is1);
					GameForm.SysZyuminKentikuPoint = StreamUtil.ReadIntLE(is1);
					GameForm.SysZyuminJob = StreamUtil.ReadIntLE(is1);
					GameForm.SysZyuminWalkItem = StreamUtil.ReadIntLE(is1);
					GameForm.SysZyuminWalkLong = StreamUtil.ReadIntLE(is1);
					for(k=0; k<SYSSAVEI_END; k++) {
						GameForm.SysZyuminHaveCar[k] = StreamUtil.ReadIntLE(is1);
					}
					for(k=0; k<4; k++) {
						GameForm.SysZyuminPara[k] = StreamUtil.ReadIntLE(is1);
					}
					for(k=0; k<4; k++) {
						GameForm.SysZyuminKizyunPara[k] = StreamUtil.ReadIntLE(is1);
					}
					
					// Writes sysSave_ together with the GameForm system blob right away, before
					// any slot data is converted.
					SaveSystem();
					
					if(is1 != null) {
						is1.Close();
						is1 = null;
					}
					
					// Set only when the config record was present and parsed.
					restorationFlag_  = true;
					
				}
				
				// Each old slot has a header record SAVEDATAn and a body record SAVEBINSn; a slot
				// is skipped unless both are non-empty.
				for(int savenum=0; savenum<4; savenum++) { // GAMEDATA
				
					int slot = slots[savenum];
					
					byte[] header  = RecordUtil.GetOldSave("SAVEDATA" + savenum);
					byte[] gamebin = RecordUtil.GetOldSave("SAVEBINS" + savenum);
					
					int l1 = 0;
					int l2 = 0;
					
					if(header != null)
						l1 = header.Length;
					
					if(gamebin != null)
						l2 = gamebin.Length;
					
					Log.Info("--- OLD_DATA[" + savenum + "]\t" + l1 + "/" + l2 + " ---");

					if(header == null    || header.Length == 0)
						continue;
					if(gamebin == null   || gamebin.Length == 0)
						continue;
					
					byte[] tmpSize  = new byte[4];
					
					// Bytes 76 to 79 of the header (the twentieth int) give the body length,
					// decoded by EncodeUtil.ByteAryToInt with its second argument false.
					JSystem.Arraycopy(header, 0+4*19, tmpSize, 0, 4);
					
					int[] binSize   = new int[1];
					
					byte[] intSrc   = new byte[4];
					for(int i=0; i<1; i++) {
						JSystem.Arraycopy(tmpSize, 4*i, intSrc, 0, 4);
						binSize[i]    = EncodeUtil.ByteAryToInt(intSrc, false);
						Log.Info("binSize[" + i + "]" + binSize[i]);
					}
					
					int wk_offset = 0;
					
					
					// The body is copied from offset 0 for exactly that length.
					int l = binSize[0];
					
					byte[] src  = new byte[l];
					
					JSystem.Arraycopy(gamebin, wk_offset, src, 0, l);
					wk_offset += binSize[0];
					
					int i1,i2,i3;
					
					// The game body is read with ReadInt, ReadShort and ReadByte instead of the LE
					// readers used for the config record. Each count read along the way (NewsMax,
					// TaikaiMax, BillMax, ObjecMax, HumanMax, map size and others) decides how
					// many following fields are consumed, so the read order must match the stored
					// layout field for field.
					is1    = new ByteArrayInputStream(src);
					
					GameForm.SaveVersion   = StreamUtil.ReadInt(is1);
					// Strings in the body are length-prefixed and read by ReadString_iOS_OLD.
					GameForm.ZaibatuName   = ReadString_iOS_OLD(is1);
					
					if(Config.DEBUG)
						Log.Info("ZaibatuName[" + GameForm.ZaibatuName + "]");
					
					GameForm.TimeDay                     = StreamUtil.ReadInt(is1);
					GameForm.SetDrawWall                 = StreamUtil.ReadInt(is1);

					for(i1=0; i1<30; i1++) {
						GameForm.HelpTalk[i1]              = StreamUtil.ReadShort(is1);
					}
					for(i1=0; i1<200; i1++) {
						GameForm.NewsTalk[i1]              = StreamUtil.ReadShort(is1);
					}

					for(i1=0; i1<200; i1++) {
						GameForm.EventCall[i1]             = StreamUtil.ReadInt(is1);
					}
					GameForm.EventMax                    = StreamUtil.ReadInt(is1);

					for(i1=0; i1<SYSSAVEI_END; i1++) {
						GameForm.EventMode[i1]             = StreamUtil.ReadInt(is1);
						GameForm.EventTemp[i1]             = StreamUtil.ReadInt(is1);
						GameForm.EventTemp2[i1]            = StreamUtil.ReadInt(is1);
					}
					
					GameForm.NewsMax                     = StreamUtil.ReadInt(is1);

					// NewsMax, read just before, controls how many title, body, day and mode
					// entries follow.
					for(i1=0; i1<GameForm.NewsMax; i1++) {
						GameForm.NewsTitle[i1]             = ReadString_iOS_OLD(is1);
						GameForm.NewsHonbun[i1]            = ReadString_iOS_OLD(is1);
						GameForm.NewsDay[i1]               = StreamUtil.ReadInt(is1);
						GameForm.NewsMode[i1]              = StreamUtil.ReadByte(is1);
					}
					
					GameForm.TaikaiMax                   = StreamUtil.ReadInt(is1);

					for(i1=0; i1<GameForm.TaikaiMax; i1++) {
						for(i2=0; i2<4; i2++) {
							GameForm.TaikaiTokuten[i1][i2]   = StreamUtil.ReadInt(is1);
						}
						GameForm.TaikaiKako[i1]            = StreamUtil.ReadInt(is1);
					}

					GameForm.TaikaiZikkoIndex            = StreamUtil.ReadInt(is1);
					GameForm.TaikaiZikkoHuman            = StreamUtil.ReadInt(is1);
					GameForm.TaikaiZikkoStep             = StreamUtil.ReadInt(is1);
					GameForm.TaikaiZikkoTimeDay          = StreamUtil.ReadInt(is1);
					GameForm.TaikaiZikkoReport           = StreamUtil.ReadInt(is1);
					GameForm.TaikaiZikkoBillIndex        = StreamUtil.ReadInt(is1);
					GameForm.SysZyuminOn                 = StreamUtil.ReadInt(is1);
					GameForm.ItemDevNow                  = StreamUtil.ReadInt(is1);
					GameForm.ItemDevMax                  = StreamUtil.ReadInt(is1);
					GameForm.ItemDevIndex                = StreamUtil.ReadInt(is1);
					
					for(i1=0; i1<GameForm.ItemMax; i1++) {
						GameForm.ItemEnabled[i1]           = StreamUtil.ReadByte(is1);
						GameForm.ItemHave[i1]              = StreamUtil.ReadByte(is1);
					}
					
					GameForm.BillMax                     = StreamUtil.ReadInt(is1);
					
					for(i1=0; i1<GameForm.BillMax; i1++) {
						GameForm.BillEnabled[i1]           = StreamUtil.ReadByte(is1);
					}
					
					// Per-bill details follow only for bills whose enabled byte is positive, so
					// disabled bills take no bytes.
					for(i1=0; i1<GameForm.BillMax; i1++) {
						if(GameForm.BillEnabled[i1] > 0) {
							GameForm.BillName[i1]            = ReadString_iOS_OLD(is1);
							GameForm.BillPointX[i1]          = StreamUtil.ReadShort(is1);
							GameForm.BillPointY[i1]          = StreamUtil.ReadShort(is1);
							GameForm.BillTime[i1]            = StreamUtil.ReadInt(is1);
							GameForm.BillRieki[i1]           = StreamUtil.ReadInt(is1);
							GameForm.BillUriage[i1]          = StreamUtil.ReadInt(is1);
							GameForm.BillTimeDay[i1]         = StreamUtil.ReadInt(is1);
							GameForm.BillKentiku[i1]         = StreamUtil.ReadShort(is1);
							GameForm.BillObjec[i1]           = StreamUtil.ReadShort(is1);
							GameForm.BillHuman[i1]           = StreamUtil.ReadShort(is1);
							GameForm.BillMeet[i1]            = StreamUtil.ReadByte(is1);
							GameForm.BillKouzi[i1]           = StreamUtil.ReadByte(is1);
							GameForm.BillItemKaisu[i1]       = StreamUtil.ReadByte(is1);
							GameForm.BillGraph[i1]           = StreamUtil.ReadShort(is1);
							GameForm.BillWaitMax[i1]         = StreamUtil.ReadShort(is1);
							GameForm.BillRaikyaku[i1]        = StreamUtil.ReadInt(is1);
							GameForm.BillBonus[i1]           = StreamUtil.ReadInt(is1);
							GameForm.BillPlusObjecMax[i1]    = StreamUtil.ReadShort(is1);
							// The count read just before bounds this bill's extra objects.
							for(i2=0; i2<GameForm.BillPlusObjecMax[i1]; i2++) {
								GameForm.BillPlusObjec[i1][i2]   = StreamUtil.ReadShort(is1);
							}
							GameForm.BillInNow[i1]           = StreamUtil.ReadByte(is1);
							GameForm.BillInMax[i1]           = StreamUtil.ReadByte(is1);
							// Uses the SenmonMax read during the config pass.
							for(i2=0; i2<GameForm.SenmonMax; i2++) {
								GameForm.BillSenmon[i1][i2]    = StreamUtil.ReadByte(is1);
							}
						}
					}
					
					GameForm.ObjecMax                    = StreamUtil.ReadInt(is1);
					GameForm.ObjecIndex                  = StreamUtil.ReadInt(is1);
					
					for(i1=0; i1<GameForm.ObjecMax; i1++) {
						GameForm.ObjecEnabled[i1]          = StreamUtil.ReadByte(is1);
					}
					for(i1=0; i1<GameForm.ObjecMax; i1++) {
						if(GameForm.ObjecEnabled[i1] > 0) {
							GameForm.ObjecHanten[i1]         = StreamUtil.ReadByte(is1);
							GameForm.ObjecUpDown[i1]         = StreamUtil.ReadShort(is1);
							GameForm.ObjecHuman[i1]          = StreamUtil.ReadShort(is1);
							GameForm.ObjecSyurui[i1]         = StreamUtil.ReadByte(is1);
							GameForm.ObjecKentiku[i1]        = StreamUtil.ReadShort(is1);
							GameForm.ObjecBill[i1]           = StreamUtil.ReadShort(is1);
							GameForm.ObjecX[i1]              = StreamUtil.ReadInt(is1);
							GameForm.ObjecY[i1]              = StreamUtil.ReadInt(is1);
							GameForm.ObjecCX[i1]             = StreamUtil.ReadShort(is1);
							GameForm.ObjecCY[i1]             = StreamUtil.ReadShort(is1);
							GameForm.ObjecTX[i1]             = StreamUtil.ReadShort(is1);
							GameForm.ObjecTY[i1]             = StreamUtil.ReadShort(is1);
							GameForm.ObjecWX[i1]             = StreamUtil.ReadShort(is1);
							GameForm.ObjecWY[i1]             = StreamUtil.ReadShort(is1);
							GameForm.ObjecSY[i1]             = StreamUtil.ReadShort(is1);
							GameForm.ObjecVisible[i1]        = StreamUtil.ReadByte(is1);
							GameForm.ObjecTakasa[i1]         = StreamUtil.ReadShort(is1);
							
							// Each object has six speech slots; the four detail fields are present
							// only when that slot's time is positive.
							for(i2=0; i2<6; i2++) {
								GameForm.ObjecFukidasiTime[i1][i2]  = StreamUtil.ReadShort(is1);
								if(GameForm.ObjecFukidasiTime[i1][i2] > 0) {
									GameForm.ObjecFukidasiIndex[i1][i2] = StreamUtil.ReadShort(is1);
									GameForm.ObjecFukidasiEndTime[i1][i2] = StreamUtil.ReadShort(is1);
									GameForm.ObjecFukidasiNow[i1][i2]   = StreamUtil.ReadInt(is1);
									GameForm.ObjecFukidasiPlus[i1][i2]  = StreamUtil.ReadInt(is1);
								}
							}
						}
					}
					
					GameForm.ZaibatuTikaRank             = StreamUtil.ReadInt(is1);
					GameForm.ZaibatuZenkaiTikaRank       = StreamUtil.ReadInt(is1);
					GameForm.ZaibatuZenkaiTikaNedan      = StreamUtil.ReadInt(is1);
					GameForm.TownIndex                   = StreamUtil.ReadInt(is1);
					GameForm.TownScale                   = StreamUtil.ReadInt(is1);
					GameForm.TownRocket                  = StreamUtil.ReadInt(is1);

					for(i1=0;i1<4;i1++) {
						GameForm.TownPlusPara[i1]          = StreamUtil.ReadInt(is1);
						GameForm.KenkyuPoint[i1]           = StreamUtil.ReadInt(is1);
						GameForm.KenkyuPointMax[i1]        = StreamUtil.ReadInt(is1);
					}
					
					GameForm.BirdMax                     = StreamUtil.ReadInt(is1);
					
					// The bird and cloud loops run over the full GameForm array lengths rather
					// than over a stored count.
					for(i1=0; i1<GameForm.BirdEnabled.Length; i1++) {
						GameForm.BirdEnabled[i1]           = StreamUtil.ReadInt(is1);
						if(GameForm.BirdEnabled[i1] > 0) {
							GameForm.BirdObjec[i1]           = StreamUtil.ReadInt(is1);
							GameForm.BirdGraph[i1]           = StreamUtil.ReadInt(is1);
							GameForm.BirdDegree[i1]          = StreamUtil.ReadInt(is1);
							GameForm.BirdX[i1]               = StreamUtil.ReadInt(is1);
							GameForm.BirdY[i1]               = StreamUtil.ReadInt(is1);
							GameForm.BirdPX[i1]              = StreamUtil.ReadInt(is1);
							GameForm.BirdPY[i1]              = StreamUtil.ReadInt(is1);
							GameForm.BirdMode[i1]            = StreamUtil.ReadInt(is1);
							GameForm.BirdTime[i1]            = StreamUtil.ReadInt(is1);
							GameForm.BirdSpeed[i1]           = StreamUtil.ReadInt(is1);
						}
					}
					
					for(i1=0; i1<GameForm.CloudX.Length; i1++) {
						GameForm.CloudX[i1]                = StreamUtil.ReadInt(is1);
						GameForm.CloudY[i1]                = StreamUtil.ReadInt(is1);
						GameForm.CloudMode[i1]             = StreamUtil.ReadInt(is1);
						GameForm.CloudRain[i1]             = StreamUtil.ReadInt(is1);
						GameForm.CloudTakasaY[i1]          = StreamUtil.ReadInt(is1);
					}

					GameForm.ZaibatuKenMax               = StreamUtil.ReadInt(is1);
					GameForm.ZaibatuClear                = StreamUtil.ReadInt(is1);
					
					GameForm.Shikin                      = StreamUtil.ReadInt(is1);
					
					if(Config.DEBUG)
						Log.Info("Shikin[" + GameForm.Shikin + "]");
					
					for(i1=0; i1<7; i1++) {
						for(i2=0; i2<2; i2++) {
							for(i3=0; i3<3; i3++) {
								GameForm.SyusiList[i1][i2][i3]   = StreamUtil.ReadInt(is1);
							}
						}
					}
					
					GameForm.YTime                       = StreamUtil.ReadInt(is1);
					GameForm.YTemp                       = StreamUtil.ReadInt(is1);
					GameForm.CameraX                     = StreamUtil.ReadInt(is1);
					GameForm.CameraY                     = StreamUtil.ReadInt(is1);
					GameForm.PointX                      = StreamUtil.ReadInt(is1);
					GameForm.PointY                      = StreamUtil.ReadInt(is1);
					GameForm.PointerIndex                = StreamUtil.ReadInt(is1);
					GameForm.PointerTime                 = StreamUtil.ReadInt(is1);
					GameForm.PointerX                    = StreamUtil.ReadInt(is1);
					GameForm.PointerY                    = StreamUtil.ReadInt(is1);
					GameForm.PointerZenkaiX              = StreamUtil.ReadInt(is1);
					GameForm.PointerZenkaiY              = StreamUtil.ReadInt(is1);
					GameForm.PointerTimeHuman            = StreamUtil.ReadInt(is1);
					GameForm.KenkyuIndex                 = StreamUtil.ReadInt(is1);
					GameForm.KenkyuNow                   = StreamUtil.ReadInt(is1);
					
					GameForm.JobChosenMax                = StreamUtil.ReadInt(is1);
					
					for(i1=0; i1<GameForm.SenmonMax; i1++) {
						GameForm.SenmonPointList[i1]       = StreamUtil.ReadInt(is1);
					}
					
					for(i1=0; i1<GameForm.KentikuMax; i1++) {
						GameForm.KentikuEnabled[i1]        = StreamUtil.ReadByte(is1);
						GameForm.KentikuBillMax[i1]        = StreamUtil.ReadByte(is1);
						GameForm.KentikuRieki[i1]          = StreamUtil.ReadInt(is1);
						GameForm.KentikuShihon[i1]         = StreamUtil.ReadInt(is1);
						GameForm.KentikuNumber[i1]         = StreamUtil.ReadShort(is1);
						GameForm.KentikuTimeKenkyu[i1]     = StreamUtil.ReadShort(is1);
					}
					
					GameForm.CameraZenkaiX               = StreamUtil.ReadInt(is1);
					GameForm.CameraZenkaiY               = StreamUtil.ReadInt(is1);
					GameForm.IzyuNow                     = StreamUtil.ReadInt(is1);
					GameForm.IzyuMax                     = StreamUtil.ReadInt(is1);
					GameForm.IzyuTime                    = StreamUtil.ReadInt(is1);
					
					for(i1=0; i1<64; i1++) {
						GameForm.IzyuList[i1]              = StreamUtil.ReadByte(is1);
					}
					
					GameForm.JobMax                      = StreamUtil.ReadInt(is1);
					for(i1=0; i1<GameForm.JobMax; i1++) {
						GameForm.JobEnabled[i1]            = StreamUtil.ReadByte(is1);
						GameForm.JobSkill[i1]              = StreamUtil.ReadByte(is1);
						GameForm.JobBill[i1]               = StreamUtil.ReadShort(is1);
					}
					GameForm.ZyuminName[0]               = ReadString_iOS_OLD(is1);
					GameForm.ZyuminFace[0]               = StreamUtil.ReadShort(is1);
					GameForm.ZyuminBody[0]               = StreamUtil.ReadShort(is1);
					if(Config.DEBUG)
						Log.Info("ZyuminName[0]" + GameForm.ZyuminName[0] + "(" + 
						         GameForm.ZyuminFace[0] + "," + 
						         GameForm.ZyuminBody[0] + ")");
					
					for(i1=0; i1<GameForm.ZyuminMax; i1++) {
						GameForm.ZyuminEnabled[i1]         = StreamUtil.ReadByte(is1);
						GameForm.ZyuminHuman[i1]           = StreamUtil.ReadByte(is1);
						GameForm.ZyuminJobIndex[i1]        = StreamUtil.ReadByte(is1);
						for(i2=0; i2<GameForm.ZyuminParaNow_[i1].Length; i2++) {
							GameForm.ZyuminParaNow_[i1][i2]    = StreamUtil.ReadShort(is1);
							GameForm.ZyuminParaMoto[i1][i2]    = StreamUtil.ReadShort(is1);
						}
					}
					
					for(i1=0; i1<GameForm.MeetEnabled.Length; i1++) {
						GameForm.MeetEnabled[i1]           = StreamUtil.ReadByte(is1);
						if(GameForm.MeetEnabled[i1] > 0) {
							GameForm.MeetMode[i1]            = StreamUtil.ReadInt(is1);
							GameForm.MeetTime[i1]            = StreamUtil.ReadInt(is1);
							GameForm.MeetFirstTime[i1]       = StreamUtil.ReadInt(is1);
							GameForm.MeetHumanNow[i1]        = StreamUtil.ReadInt(is1);
							GameForm.MeetHumanMax[i1]        = StreamUtil.ReadInt(is1);
							// The per-meeting list length comes from MeetHumanMax, read just
							// above.
							for(i2=0; i2<GameForm.MeetHumanMax[i1]; i2++) {
								GameForm.MeetHumanNowList[i1][i2]  = StreamUtil.ReadShort(is1);
								GameForm.MeetHumanMaxList[i1][i2]  = StreamUtil.ReadShort(is1);
							}
							GameForm.MeetBill[i1]            = StreamUtil.ReadInt(is1);
							GameForm.MeetNextKigae[i1]       = StreamUtil.ReadInt(is1);
						}
					}
					
					for(i1=0; i1<GameForm.GyoretuEnabled.Length; i1++) {
						GameForm.GyoretuEnabled[i1]        = StreamUtil.ReadByte(is1);
						if(GameForm.GyoretuEnabled[i1] > 0) {
							GameForm.GyoretuMax[i1]          = StreamUtil.ReadByte(is1);
							GameForm.GyoretuRyoko[i1]        = StreamUtil.ReadShort(is1);
							for(i2=0; i2<GameForm.GyoretuMax[i1]; i2++) {
								GameForm.GyoretuHuman[i1][i2]    = StreamUtil.ReadShort(is1);
							}
							// Every row uses the length of GyoretuVisible[0].
							for(i2=0; i2<GameForm.GyoretuVisible[0].Length; i2++) {
								GameForm.GyoretuVisible[i1][i2]  = StreamUtil.ReadByte(is1);
								GameForm.GyoretuX[i1][i2]        = StreamUtil.ReadShort(is1);
								GameForm.GyoretuY[i1][i2]        = StreamUtil.ReadShort(is1);
								GameForm.GyoretuAnime[i1][i2]    = StreamUtil.ReadShort(is1);
							}
						}
					}
					
					GameForm.HumanMax                    = StreamUtil.ReadInt(is1);
					GameForm.HumanIndex                  = StreamUtil.ReadInt(is1);
					
					for(i1=0; i1<GameForm.HumanMax; i1++) {
						GameForm.HumanEnabled[i1]          = StreamUtil.ReadInt(is1);
					}
					for(i1=0; i1<GameForm.HumanMax; i1++) {
						if(GameForm.HumanEnabled[i1] > 0) {
							GameForm.HumanDegree[i1]         = StreamUtil.ReadShort(is1);
							GameForm.HumanWalkLong[i1]       = StreamUtil.ReadShort(is1);
							GameForm.HumanGoalLong[i1]       = StreamUtil.ReadShort(is1);
							GameForm.HumanTime[i1]           = StreamUtil.ReadInt(is1);
							GameForm.HumanStop[i1]           = StreamUtil.ReadInt(is1);
							GameForm.HumanActionMode[i1]     = StreamUtil.ReadByte(is1);
							GameForm.HumanActionTime[i1]     = StreamUtil.ReadShort(is1);
							GameForm.HumanAnime[i1]          = StreamUtil.ReadShort(is1);
							GameForm.HumanTempAnime[i1]      = StreamUtil.ReadByte(is1);
							GameForm.HumanGyoretu[i1]        = StreamUtil.ReadByte(is1);
							GameForm.HumanX[i1]              = StreamUtil.ReadInt(is1);
							GameForm.HumanY[i1]              = StreamUtil.ReadInt(is1);
							GameForm.HumanHome[i1]           = StreamUtil.ReadShort(is1);
							GameForm.HumanBill[i1]           = StreamUtil.ReadShort(is1);
							GameForm.HumanBillMode[i1]       = StreamUtil.ReadByte(is1);
							GameForm.HumanBillData[i1]       = StreamUtil.ReadByte(is1);
							GameForm.HumanNextFuki[i1]       = StreamUtil.ReadShort(is1);
							GameForm.HumanNextBill[i1]       = StreamUtil.ReadShort(is1);
							GameForm.HumanMode[i1]           = StreamUtil.ReadShort(is1);
							GameForm.HumanChokin[i1]         = StreamUtil.ReadShort(is1);
							GameForm.HumanJobChange[i1]      = StreamUtil.ReadInt(is1);
							GameForm.HumanZyumin[i1]         = StreamUtil.ReadShort(is1);
							GameForm.HumanGraph[i1]          = StreamUtil.ReadByte(is1);
							GameForm.HumanBillWaitCount[i1]  = StreamUtil.ReadByte(is1);
							GameForm.HumanBillMax[i1]        = StreamUtil.ReadShort(is1);
							GameForm.HumanFace_[i1]          = StreamUtil.ReadShort(is1);
							GameForm.HumanKigae[i1]          = StreamUtil.ReadByte(is1);
							GameForm.HumanObjec[i1]          = StreamUtil.ReadShort(is1);
							GameForm.HumanTanka[i1]          = StreamUtil.ReadShort(is1);
							GameForm.HumanBonus[i1]          = StreamUtil.ReadByte(is1);
							for(i2=0; i2<GameForm.HumanByte[i1].Length; i2++) {
								GameForm.HumanByte[i1][i2]       = StreamUtil.ReadByte(is1);
							}
							GameForm.HumanMeetHost[i1]       = StreamUtil.ReadByte(is1);
							GameForm.HumanMeetWait[i1]       = StreamUtil.ReadInt(is1);
							GameForm.HumanChangeTime[i1]     = StreamUtil.ReadByte(is1);
							GameForm.HumanGoMeet[i1]         = StreamUtil.ReadShort(is1);
							for(i2=0; i2<GameForm.HumanHaveCar[i1].Length; i2++) {
								GameForm.HumanHaveCar[i1][i2]    = StreamUtil.ReadByte(is1);
							}
							GameForm.HumanRireki[i1][0]      = StreamUtil.ReadShort(is1);
							GameForm.HumanRireki[i1][1]      = StreamUtil.ReadShort(is1);
							GameForm.HumanCarIndex[i1]       = StreamUtil.ReadByte(is1);
							GameForm.HumanCarYoyaku[i1]      = StreamUtil.ReadByte(is1);
							GameForm.HumanCarCount[i1]       = StreamUtil.ReadByte(is1);
							GameForm.HumanWalkPItem[i1]      = StreamUtil.ReadByte(is1);
							GameForm.HumanPNow[i1]           = StreamUtil.ReadByte(is1);
							GameForm.HumanPMax[i1]           = StreamUtil.ReadByte(is1);
							GameForm.HumanNarabuLock[i1]     = StreamUtil.ReadByte(is1);
							GameForm.HumanNarabuIndex[i1]    = StreamUtil.ReadShort(is1);
							GameForm.HumanNarabuDirec[i1]    = StreamUtil.ReadByte(is1);
							GameForm.HumanNarabuNon[i1]      = StreamUtil.ReadByte(is1);
							GameForm.HumanLastPX[i1]         = StreamUtil.ReadShort(is1);
							GameForm.HumanLastPY[i1]         = StreamUtil.ReadShort(is1);
							GameForm.HumanZenkaiPointX[i1]   = StreamUtil.ReadShort(is1);
							GameForm.HumanZenkaiPointY[i1]   = StreamUtil.ReadShort(is1);
							
							// HumanPMax, read earlier in this record, sets the number of point
							// pairs.
							for(i2=0; i2<GameForm.HumanPMax[i1]; i2++) {
								GameForm.HumanPX[i1][i2]         = StreamUtil.ReadInt(is1);
								GameForm.HumanPY[i1][i2]         = StreamUtil.ReadInt(is1);
							}
							GameForm.HumanZX[i1]             = StreamUtil.ReadShort(is1);
							GameForm.HumanZY[i1]             = StreamUtil.ReadShort(is1);
							GameForm.HumanPet[i1]            = StreamUtil.ReadByte(is1);
							GameForm.HumanHavePet[i1]        = StreamUtil.ReadByte(is1);
							GameForm.HumanMountX[i1]         = StreamUtil.ReadInt(is1);
							GameForm.HumanMountY[i1]         = StreamUtil.ReadInt(is1);
							GameForm.HumanMountAnime[i1]     = StreamUtil.ReadShort(is1);
							GameForm.HumanMountZY[i1]        = StreamUtil.ReadByte(is1);
							GameForm.HumanRoadCancel[i1]     = StreamUtil.ReadByte(is1);
							
						}
					}
					
					GameForm.MapMaxX                     = StreamUtil.ReadInt(is1);
					GameForm.MapMaxY                     = StreamUtil.ReadInt(is1);
					
					// The map is (MapMaxX+1) by (MapMaxY+1) cells, each stored as a byte, a byte
					// and a short; MapMaxX 9 with MapMaxY 9 reads 100 cells.
					for(i1=0; i1<GameForm.MapMaxX+1; i1++) {
						for(i2=0; i2<GameForm.MapMaxY+1; i2++) {
							GameForm.MapIndex[i1][i2]        = StreamUtil.ReadByte(is1);
							GameForm.MapTakasa[i1][i2]       = StreamUtil.ReadByte(is1);
							GameForm.MapData[i1][i2]         = StreamUtil.ReadShort(is1);
						}
					}
					
					for(i1=0; i1<GameForm.TownKakoKokudaka.Length; i1++) {
						GameForm.TownKakoKokudaka[i1]        = StreamUtil.ReadInt(is1);
						GameForm.TownKakoUriage[i1]          = StreamUtil.ReadInt(is1);
					}
					
					GameForm.YatinKyonenMax              = StreamUtil.ReadInt(is1);
					GameForm.YatinMax                    = StreamUtil.ReadInt(is1);
					
					for(i1=0; i1<GameForm.BalanceKenkyuPlus.Length; i1++) {
						for(i2=0; i2<GameForm.BalanceKenkyuPlus[0].Length; i2++) {
							for(i3=0; i3<GameForm.BalanceKenkyuPlus[0][0].Length; i3++) {
								GameForm.BalanceKenkyuPlus[i1][i2][i3] = StreamUtil.ReadShort(is1);
							}
						}
					}
					
					GameForm.GameSpeed                   = StreamUtil.ReadInt(is1);

					for(i1=0; i1<GameForm.KentikuMax; i1++) {
						GameForm.KentikuHakkutuNew[i1]     = StreamUtil.ReadByte(is1);
					}
					for(i1=0; i1<GameForm.JobMax; i1++) {
						GameForm.JobHakkenNew[i1]          = StreamUtil.ReadByte(is1);
					}
					for(i1=0; i1<GameForm.ItemMax; i1++) {
						GameForm.ItemHakkenNew[i1]         = StreamUtil.ReadByte(is1);
					}
					for(i1=0; i1<GameForm.TaikaiMax; i1++) {
						GameForm.TaikaiEnabled[i1]         = StreamUtil.ReadInt(is1);
						GameForm.TaikaiHakkenNew[i1]       = StreamUtil.ReadByte(is1);
					}
					for(i1=0; i1<GameForm.KentikuMax; i1++) {
						GameForm.KentikuHakkenNew[i1]      = StreamUtil.ReadByte(is1);
					}
					
					GameForm.ItemKigaeTimeDay            = StreamUtil.ReadInt(is1);
					GameForm.ItemKigaeFace               = StreamUtil.ReadInt(is1);
					GameForm.ItemKigaeBody               = StreamUtil.ReadInt(is1);
					
					Log.Info("SaveVersion " + GameForm.SaveVersion);
					
					// Names of further residents are present only from save version 105 on; older
					// bodies end after the item-change fields.
					if(GameForm.SaveVersion >= 105) { 
						for(i1=1; i1<GameForm.ZyuminMax; i1++) {
							GameForm.ZyuminName[i1]            = ReadString_iOS_OLD(is1);
						}
					}

					if(is1 != null) {
						is1.Close();
						is1 = null;
					}
					
					// Rebuilds the slot in the current format. A default save Property gets the
					// date, money and name of the restored GameForm state, plus GameForm.Serialize
					// output as its game blob, which is the same layout SaveGame writes.
					Property prop = new Property(defSaveP_,
					                             defSaveI_,
					                             defSaveL_,
					                             defSaveS_,
					                             defSaveB_);
					// Same packing as in the config pass; e.g. TimeDay 50 gives year 2, month 1,
					// week 3.
					prop.ints[SAVEI_YEAR]         = GameForm.TimeDay/48+1;
					prop.ints[SAVEI_MONTH]        = GameForm.TimeDay/4%12 +1;
					prop.ints[SAVEI_WEEK]         = GameForm.TimeDay%4 +1;
					prop.lngs[SAVEL_MONEY]        = GameForm.Shikin;
					prop.strs[SAVES_NAME]         = GameForm.ZaibatuName;
					bos1    = new ByteArrayOutputStream();
					// GameForm now holds the converted slot, so serializing it produces the
					// new-format game blob.
					GameForm.Serialize(bos1);
					prop.bins[SAVEB_GAMEDATA]    = bos1.ToByteArray();
					
					RecordStore rs  = RecordStore.OpenRecordStore(RS_SYSTEM);
					
					// Written to the record chosen by the slots table, e.g. old index 1 goes to
					// RSSYS_SAVE1.
					rs.WriteRecord(slot, prop.ToByteArray());
					rs.CloseRecordStore();
					
					Log.Info("CloseRecordStore()");

				}
				
				Log.Info("RestorationData[OK]");
				
			} catch(Exception e) {
				// Any failure logs the trace and replaces sysSave_ with defaults in memory. The
				// restoration flag set below is still saved, so the conversion is not attempted
				// again.
				Log.Info(e.StackTrace);
				InitSystemSaveData();
				
			} finally {
				if(is1 != null) {
					is1.Close();
					is1    = null;
				}
				if(bos1 != null){
					bos1.Close();
					bos1   = null;
				}
			}

			Log.Info("[ 復旧終了 ]");
			
			// Reached on both the success and failure paths.
			sysSave_.ints[SYSSAVEI_RESTORATION_DATA]	= 1;
			SaveSystem();

		}
		
		// iOS 復旧
		private static string ReadString_iOS_OLD(InputStream stream) {
			// Reads a 4-byte length with ReadInt, then that many bytes as UTF-8, trimming trailing
			// NULs; a negative length fails when the array is allocated.
			int len   = StreamUtil.ReadInt(stream);
			byte[] b  = new byte[len];
			stream.Read(b, 0, len);
			return Encoding.UTF8.GetString(b).TrimEnd('\0');
		}
		
		/**
		 * getInstanceメソッド
		 * @return アプリデータ
		 */
		public static AppData GetInstance(){
			// Creates and initialises the instance on the first call only; Init finishes before
			// the instance is returned, and later calls return the same object.
			if(instance_ == null){
				instance_ = new AppData();
				instance_.Init();
			}
			
			return instance_;
		}
		
		/**
		 * initメソッド
		 * 各データの初期化とMIDletからの初回アクセス時に呼び出されます。
		 */
		private void Init() {
			
			// Canvas and platform come first because the transparency check below and
			// InitSystemSaveData read platform_.
			canvas_       = Canvas.GetInstance();
			platform_     = IApplication.GetProperty("microedition.platform");
		
			Config.Init(IApplication.GetProperty("MIDlet-Jar-URL"));

			transparentEnable_ = true;
			if(platform_.StartsWith("L")){
				transparentEnable_ = false;
			}

			try {
				// Creates the record store when Setup reports none; exceptions are only logged, so
				// start-up continues.
				if(!RecordStore.Setup()) {
					RecordStore.CreateRecordStore();
					//状態 Setup 無
					MonkeyForBanhao.IsCreateRecordStoreOK = true;
				}
			}catch(Exception e) {
				Log.Info(e);
			}
			
			// Resource file names are registered before the storage and record-store calls that
			// follow.
			RecordStore.SetResourceFiles(RSFILENAMESS[RS_RESOURCE]);
			
			Storage.Setup(2, 8, "welmelia/" + Config.APPLI_NAME);

			int[] intKeys = { 0, 
                              0, 
                              0, 
                              0 }; 

            // Each int expands to four bytes, lowest byte first: i/4 picks the int and (i%4)*8 the
            // shift, so a value 0x11223344 would give the bytes 44 33 22 11.
            byte[] encryptionKey = new byte[intKeys.Length * 4];       
            
            for(int i= 0; i < encryptionKey.Length; i ++) 
            { 
                   encryptionKey[i] = (byte) ((intKeys[i/4] >> (( i % 4 )* 8) & 0xFF)); 
            }           

			Encrypter.SetEncryptionKey(encryptionKey);
			
			// for iOS
			RecordStore.PreferencesToFile();

			// Debug builds without PTW pass null to SetSecurity; all other builds pass the
			// 32-entry long table.
			if(Config.DEBUG && ! Config.PTW) {
				//強制セットアップ対応
				AssetReader.SetSecurity(null,true);
			}else {
				long[] cs = {0L,0L,0L,0L,0L,0L
						,0L,0L,0L,0L,0L,0L
						,0L,0L,0L,0L,0L,0L
						,0L,0L,0L,0L,0L,0L
						,0L,0L,0L,0L,0L,0L
						,0L,0L};
				AssetReader.SetSecurity(cs,true);
			}

			Log.Info("サーフェイスの初期化_開始");
			surface.SurfaceManager.Setup();
			Log.Info("サーフェイスの初期化_完了");

			try {
				if(!RecordStore.Setup()) {
					RecordStore.CreateRecordStore();
					//状態 Setup 無
					MonkeyForBanhao.IsCreateRecordStoreOK = true;
				}
			} catch(Exception e) {
				if(Config.PRINT) Log.Info(e);
			}

			Log.Info("レコードストアを初期化しました");

			// Forms are built last, once surfaces and the record store are ready, and a
			// RecordStoreResume listener is then registered.
			frmBoot_   = new BootForm();
			frmTitle_  = new TitleForm();
			frmGame_   = new GameForm();
			
			RecordStore.SetListener(new RecordStoreResume());
		}


		/**
		 * PhpDlFileメソッド
		 * @param dir ディレクトリ名
		 * @param file ファイル名
		 * @return アクセス結果
		 */
		public byte[][] PhpDlFile(string dir, string file) {
			
			// Builds Config.URL_DATA + optional "dir/" + file + ".dat"; a null dir omits the
			// directory part. For example, dir "img" with file "a" gives URL_DATA followed by
			// img/a.dat.
			string url = Config.URL_DATA + (dir == null ? "" : (dir + "/")) + file + ".dat";
			return Http.Connect(url, null, false, true);
		}
		
		/**
		 * PhpDlFile2メソッド
		 * @param dir ディレクトリ名
		 * @param file ファイル名
		 * @return アクセス結果
		 */
		public byte[] PhpDlFile2(string dir, string file) {

			string url = Config.URL_DATA + (dir == null ? "" : (dir + "/")) + file + ".dat";
			// Same URL as PhpDlFile but with a different last argument to Http.Connect; only the
			// first returned array is kept.
			return Http.Connect(url, null, false, false)[0];
		}

		/**
		 * CgiRegistメソッド
		 * @param cm コマンド
		 * @param r  成績
		 * @return アクセス結果
		 */
		public byte[] CgiRegist(string cm, string r) {

			string url =  CgiRegistURL(cm, r);
			return Http.Connect(url, null, true);
		}
		
		/**
		 * CgiRegistURLメソッド
		 * @param cm コマンド
		 * @param r  成績
		 * @return アクセス結果
		 */
		public string CgiRegistURL(string cm, string r) {
			
			// MakeQuery drops null parameters, so cm "1" with r null gives URL_REGIST +
			// "&ver=100&cm=1".
			cm    = MakeQuery("&cm=", cm);
			r     = MakeQuery("&r=", r);
			return Config.URL_REGIST + "&ver=" + APPLI_VERSION + cm + r;
		}
		
		/**
		 * CgiRegistScoreメソッド
		 * @param m ナンバー
		 * @param s 名前
		 * @param r 成績
		 * @return アクセス結果
		 */
		public byte[] CgiRegistScore(string m, string s, string r) {

			string url =  CgiRegistScoreURL(m, s, r);
			return Http.Connect(url, null, false);
		}
		
		/**
		 * CgiRegistScoreURLメソッド
		 * @param m ナンバー
		 * @param s 名前
		 * @param r 成績
		 * @return アクセス結果
		 */
		public string CgiRegistScoreURL(string m, string s, string r) {

			// Each null part is left out, while APPLI_VERSION is always sent as ver.
			m     = MakeQuery("&m=", m);
			s     = MakeQuery("&s=", s);
			r     = MakeQuery("&r=", r);
			return Config.URL_REGIST_SCORE + "&ver=" + APPLI_VERSION + m + s + r;
		}
		
		/**
		 * CgiGetScoreメソッド
		 * @param m ナンバー
		 * @return アクセス結果
		 */
		public byte[] CgiGetScore(string m) {

			string url =  CgiGetScoreURL(m);
			return Http.Connect(url, null, false);
		}
		
		/**
		 * CgiGetScoreURLメソッド
		 * @param m ナンバー
		 * @return アクセス結果
		 */
		public string CgiGetScoreURL(string m) {

			// A null m leaves only the ver parameter.
			m     = MakeQuery("&m=", m);
			return Config.URL_GET_SCORE + "&ver=" + APPLI_VERSION + m;
		}
		
		/**
		 * CgiRankingメソッド
		 * @param m ナンバー
		 * @param r 成績
		 * @param p ページ番号
		 * @return アクセス結果
		 */
		public byte[] CgiRanking(string m, string r, string p) {

			string url =  CgiRankingURL(m, r, p);
			return Http.Connect(url, null, false);
		}
		
		/**
		 * CgiRankingURLメソッド
		 * @param m ナンバー
		 * @param r 成績
		 * @param p ページ番号
		 * @return アクセス結果
		 */
		public string CgiRankingURL(string m, string r, string p) {

			// Parameters are appended in m, r, p order, each omitted when null.
			m     = MakeQuery("&m=", m);
			r     = MakeQuery("&r=", r);
			p     = MakeQuery("&p=", p);
			return Config.URL_RANKING + "&ver=" + APPLI_VERSION + m + r + p;
		}

		/**
		 * MakeQueryメソッド
		 * @param query クエリ
		 * @param param パラメータ
		 * @return クエリとパラメータを結合した文字列
		 */
		public static string MakeQuery(string query, string param) {
			
			// A null param yields an empty string, so the whole key=value pair disappears; an
			// empty param still yields the bare key, e.g. "&m=".
			if(param == null) return "";
			return query + param;
		}
		
		/**
		 * Clampメソッド
		 * @param val 対象値
		 * @param min 下限値
		 * @param max 上限値
		 * @return 処理結果（val >= max ⇒ max, val <= min ⇒ min, others ⇒ val）
		 */
		public static int Clamp(int val, int min, int max) {
			
			// The max check runs first, so when min is above max the result is min: Clamp(5, 10,
			// 3) becomes 3 and then 10.
			if(val > max) val = max;
			if(val < min) val = min;
			return val;
		}
		/// <summary>
		/// The float and long overloads apply the same order.
		/// </summary>
		public static float Clamp(float val, float min, float max) {
			
			if(val > max) val = max;
			if(val < min) val = min;
			return val;
		}
		public static long Clamp(long val, long min, long max) {
			
			if(val > max) val = max;
			if(val < min) val = min;
			return val;
		}
		
		/**
		 * ClampMinメソッド
		 * @param val 対象値
		 * @param min 下限値
		 * @return 処理結果（val <= min ⇒ min, others ⇒ val）
		 */
		public static int ClampMin(int val, int min) {
			
			if(val < min) return min;
			return val;
		}
		
		/**
		 * ClampMaxメソッド
		 * @param val 対象値
		 * @param max  上限値
		 * @return 処理結果（val >= max ⇒ max, others ⇒ val）
		 */
		public static int ClampMax(int val, int max) {
			
			if(val > max) return max;
			return val;
		}
		public static long ClampMin(long val, long min) {
			
			if(val < min) return min;
			return val;
		}
		
		/**
		 * ClampMaxメソッド
		 * @param val 対象値
		 * @param max  上限値
		 * @return 処理結果（val >= max ⇒ max, others ⇒ val）
		 */
		public static long ClampMax(long val, long max) {
			
			if(val > max) return max;
			return val;
		}
		
		/**
		 * Maxメソッド
		 * @param v1 対象値１
		 * @param v2 対象値２
		 * @return 処理結果（v1 >= v2 ⇒ v1, others ⇒ v2）
		 */
		public static int Max(int v1, int v2) {
			
			// For equal values v1 is returned.
			if(v1 < v2)	return v2;
			return v1;
		}
		
		/**
		 * Minメソッド
		 * @param v1 対象値１
		 * @param v2 対象値２
		 * @return 処理結果（v1 <= v2 ⇒ v1, others ⇒ v2）
		 */
		public static int Min(int v1, int v2) {
			
			if(v1 < v2)	return v1;
			return v2;
		}
		
		/**
		 * 通信エラー時のこまめ表示文言取得メソッド
		 * 
		 * @return こまめ表示文言
		 */
		public string GetHttpErrorText() {
			
			string str = "通信を許可し電波状況\nを確認して下さい";
			// The default message is used only when Http has no error text.
			if(Http.GetErrorText() != null) {
				str = Http.GetErrorText();
			}
			return str;
		}

		/**
		 * InitSystemSaveDataメソッド
		 * システムセーブデータを初期化します。
		 */
		public void InitSystemSaveData() {
			
			// Replaces sysSave_ with a fresh Property built from the default tables, discarding
			// anything loaded before.
			sysSave_   = new Property(defSysSaveP_,
					defSysSaveI_,
					defSysSaveL_,
					defSysSaveS_,
					defSysSaveB_);
			
			//アンドロイドシャープ対策
			if(Config.MUTE_SE) {
				// With Config.MUTE_SE set, platforms whose name starts with "ap" begin with SE
				// level 0; platform_ must already have been set by Init.
				if(platform_.StartsWith("ap")) {
					sysSave_.ints[SYSSAVEI_SE_LEVEL]    = 0;
				}
			} 
			
		}
		
		/**
		 * LoadSystemメソッド
		 * システムセーブデータのロード
		 * 
		 * @return ロード可否（true:成功 / false:失敗）
		 */
		public bool LoadSystem() {
			
			RecordStore rs = null;
			ByteArrayInputStream bis = null;
			// Exceptions are not caught here; they reach the caller after the finally block closes
			// the store.
			try {
				Log.Info("loadSystem_開始");
				rs     = RecordStore.OpenRecordStore(RS_SYSTEM);
				
				// With no records the method returns false and leaves sysSave_ as it was, which
				// may be null if InitSystemSaveData has not run; the finally block still closes
				// the store.
				Log.Info("loadSystem_rs.getNumRecords()=" + rs.GetNumRecords());
				/* データが存在しなかった場合は、デフォルトデータのままにする */
				if(rs.GetNumRecords() == 0)
					return false;
				
				Log.Info("loadSystem_データの読み込み準備");
				byte[] buf = RecordStore.ReadRecord(RS_SYSTEM, RSSYS_SYSSAVE);
				// Defaults are rebuilt before Load, so the buffer is applied to a fresh Property.
				InitSystemSaveData();
				sysSave_.Load(buf);
				
				Log.Info("loadSystem_プロパティに収納");
				// The system blob in SYSSAVEB_DATA restores GameForm's system fields and is the
				// counterpart of Serialize_sys in SaveSystem.
				bis   = new ByteArrayInputStream(sysSave_.bins[SYSSAVEB_DATA]);
				Log.Info("loadSystem_変数へ格納");
				GameForm.Deserialize_sys(bis);
				bis.Close();
				Log.Info("loadSystem_格納成功");
			} finally {
				if(rs != null) {
					rs.CloseRecordStore();
				}
				rs  = null;
			}
			Log.Info("loadSystem_格納終了");
			return true;
		}
		
		/**
		 * SaveSystemメソッド
		 * システムセーブデータのセーブを実行します。
		 */
		public void SaveSystem() {
			
			RecordStore rs = null;
			
			Log.Info("saveSystem_開始");
			
			try {
				ByteArrayOutputStream bos = new ByteArrayOutputStream();
				// GameForm system state is serialized into sysSave_ first, so the record written
				// always carries the current blob.
				GameForm.Serialize_sys(bos);
				sysSave_.bins[SYSSAVEB_DATA] = bos.ToByteArray();
				bos.Close();
				
				Log.Info("saveSystem_準備完了");
				
				rs = RecordStore.OpenRecordStore(RS_SYSTEM);
				// Overwrites record RSSYS_SYSSAVE (0) of the system store.
				rs.WriteRecord(RSSYS_SYSSAVE, sysSave_.ToByteArray());
				Log.Info("saveSystem_保存成功");
			} finally {
				if(rs != null) {
					rs.CloseRecordStore();
				}
				rs = null;
			}
		}

		/**
		 * NewGameメソッド
		 * ニューゲームを実行します。
		 * 
		 * @param name 文字列
		 */
		public void NewGame(string name) {

			// Starts from the default save tables, so money begins at 500000 and year, month and
			// week at 3.
			save_     = new Property(defSaveP_, 
			                         defSaveI_, 
			                         defSaveL_, 
			                         defSaveS_, 
			                         defSaveB_);
			save_.strs[SAVES_NAME] = name;
			// The starting money can itself set the high score whenever the stored high score is
			// lower, e.g. on fresh system data where it is 0.
			if(save_.lngs[SAVEL_MONEY] > sysSave_.lngs[SYSSAVEL_HIGHSCORE]) {
				sysSave_.strs[SYSSAVES_HIGHSCORE_NAME] = save_.strs[SAVES_NAME];
				sysSave_.lngs[SYSSAVEL_HIGHSCORE]      = save_.lngs[SAVEL_MONEY];
			}
			
			// The orientation reset lives only in memory until the next SaveSystem.
			sysSave_.ints[SYSSAVEI_SCREEN_ORIENTATION]     = 0;
		}

		/**
		 * SaveGameメソッド
		 * セーブを実行します。
		 */
		public void SaveGame() {
			// Manual save.
			SaveGame(false);
		}
		public void SaveGame(bool auto) {
			
			RecordStore rs = null;
			ByteArrayOutputStream bos = null;
			
			try {
				// Version 1 marks the format written here.
				save_.ints[SAVEI_SAVEDATA_VERSION]  = 1;

				bos    = new ByteArrayOutputStream();
				// The game blob is written first; the date, money and name summary that follows is
				// derived from the same GameForm state.
				GameForm.Serialize(bos);
				save_.bins[SAVEB_GAMEDATA]    = bos.ToByteArray();
				bos.Close();

				save_.ints[SAVEI_YEAR]        = GameForm.TimeDay/48+1;
				save_.ints[SAVEI_MONTH]       = GameForm.TimeDay/4%12 +1;
				save_.ints[SAVEI_WEEK]        = GameForm.TimeDay%4 +1;
				save_.lngs[SAVEL_MONEY]       = GameForm.Shikin;
				save_.strs[SAVES_NAME]        = GameForm.ZaibatuName;

				rs     = RecordStore.OpenRecordStore(RS_SYSTEM);
				
				// The record index is RSSYS_AUTO1 (3) or RSSYS_SAVE1 (1) plus currentSaveSlot_, so
				// an auto save in slot 1 writes record 4.
				int slot = ( auto ? RSSYS_AUTO1 : RSSYS_SAVE1) + currentSaveSlot_;
				
				rs.WriteRecord(slot, save_.ToByteArray());
				
				//============================================================
				// コンテナ保存(予約)
				//============================================================
				if(GameDefines.ISSaveOut) {
					// When GameDefines.ISSaveOut is set, the same Property bytes are also handed
					// to MonkeyData.
					MonkeyData.SaveDataToAndroidExternDir(save_.ToByteArray());
				}
				
				// The slot summary in sysSave_ uses the same offset, which relies on the
				// SAVE1/SAVE2 and AUTO1/AUTO2 constants being adjacent. The stamp is year*10000 +
				// month*100 + week, so year 3, month 2, week 1 gives 30201.
				sysSave_.ints[(auto ? SYSSAVEI_AUTO1_DATE:SYSSAVEI_SAVE1_DATE)+currentSaveSlot_]    = save_.ints[SAVEI_YEAR]*AppData.APPLI_VERSION*AppData.APPLI_VERSION + save_.ints[SAVEI_MONTH]*AppData.APPLI_VERSION + save_.ints[SAVEI_WEEK];
				sysSave_.strs[(auto ? SYSSAVES_AUTO1_MONEY:SYSSAVES_SAVE1_MONEY)+currentSaveSlot_]  = JString.ValueOf(save_.lngs[SAVEL_MONEY]);
				sysSave_.strs[(auto ? SYSSAVES_AUTO1_NAME:SYSSAVES_SAVE1_NAME)+currentSaveSlot_]   = save_.strs[SAVES_NAME];

				// Persists the updated summary together with the GameForm system blob.
				SaveSystem();
				
			} finally {
				if(bos != null) bos.Close();
				bos = null;
				if(rs != null) rs.CloseRecordStore();
				rs = null;
			}
		}
		
		/**
		 * LoadGameメソッド
		 * セーブデータ（スロット指定）からロードを実行します。
		 * 
		 * @param slot スロット番号
		 */
		public void LoadGame(int slot) {
			LoadGame(slot, false);
		}
		public void LoadGame(int slot, bool auto) {
			
			RecordStore rs = null;
			ByteArrayInputStream bis = null;
			
			// The chosen slot is stored and saved before the record is read, so it persists even
			// if the load then fails.
			currentSaveSlot_  = slot;
			sysSave_.ints[SYSSAVEI_CURRENT_SAVE]  = slot;
			SaveSystem();
			
			try {
				
				rs     = RecordStore.OpenRecordStore(RS_SYSTEM);
				
				// Uses the same index rule as SaveGame: (auto ? RSSYS_AUTO1 : RSSYS_SAVE1) + slot.
				byte[] buf      = RecordStore.ReadRecord(RS_SYSTEM, ( auto ? RSSYS_AUTO1 : RSSYS_SAVE1)+currentSaveSlot_);
				// Fresh defaults are built before Load, as in LoadSystem.
				save_  = new Property(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
				save_.Load(buf);
				bis    = new ByteArrayInputStream(save_.bins[SAVEB_GAMEDATA]);
				GameForm.Deserialize(bis);
				// Once the game blob is applied, linear filtering is switched on only when
				// SAVEI_QUALITY2 is 1.
				bis.Close();
				
				//描画品質	-1:Auto,0:Default,1:Low,2:Hight
				canvas_.SetLinearFilterEnable(save_.ints[SAVEI_QUALITY2] == 1);
				
			} finally {
				if(bis != null) bis.Close();
				bis    = null;
				
				if(rs != null) rs.CloseRecordStore();
				rs    = null;
			}
		}

		/**
		 * IsPushSoftLabelメソッド
		 * 指定したソフトキーラベルが押下されているかを判定します。
		 * 
		 * @param softlabel ソフトキーラベル
		 * @return 判定結果（true:押下済み / false:未押下）
		 */
		public bool IsPushSoftLabel(int softlabel){
			return IsPushSoftLabel(softlabel, 0);
		}
		public bool IsPushSoftLabel(int softlabel, int key){
			
			// The requested label text must match the current left or right soft label, and that
			// side's key code must have pulsed; a pulse of key alone also counts.
			string l1 = canvas_.GetSoftLabelL();
			string l2 = canvas_.GetSoftLabelR();
			if((l1.Equals(softLabels_[softlabel]) && canvas_.CheckKeyPulse(2097152)) || (canvas_.CheckKeyPulse(key))) {
				return true;
			}
			if((l2.Equals(softLabels_[softlabel]) && canvas_.CheckKeyPulse(4194304)) || (canvas_.CheckKeyPulse(key))) {
				return true;
			}
			return false;
		}
		
		/**
		 * DrawWindowメソッド
		 * ウィンドウを描画します
		 * 
		 * @param g      描画オブジェクト
		 * @param width  幅
		 * @param height 高さ
		 * @param top    Y位置
		 * @param title  タイトル
		 */
		public void DrawWindow(Graphics g, int width, int height, int top, string title) {
			// Centres on x = 120 by default.
			DrawWindow(g, width, height, top, title, 120);
		}
		/**
		 * DrawWindowメソッド
		 * ウィンドウを描画します
		 * 
		 * @param g      描画オブジェクト
		 * @param width  幅
		 * @param height 高さ
		 * @param top    Y位置
		 * @param title  タイトル
		 * @param center 文字列中心
		 */
		public void DrawWindow(Graphics g, 
		                       int width, 
		                       int height, 
		                       int top, 
		                       string title, 
		                       int center) {
			// Computes the left edge so the box is centred on center; e.g. width 200 and center
			// 120 give x = 20. The box has a 16-pixel header band, and the title is drawn in white
			// at top + 2.
			int x = center - width/2;
			DrawBox(g, x, top, x + width, top + height, 16);
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			g.DrawString(title, center, top + 2, 18);
		}
		
		/**
		 * DrawBoxメソッド
		 * 影付きの枠を描画します
		 * 
		 * @param g      描画オブジェクト
		 * @param BoxX1  左上X
		 * @param BoxY1  左上Y
		 * @param BoxX2  右下X
		 * @param BoxY2  右下Y
		 */
		public void DrawBox(Graphics g, int BoxX1, int BoxY1, int BoxX2, int BoxY2) {
			// A head of 0 draws no header band.
			DrawBox(g,BoxX1,BoxY1,BoxX2,BoxY2,0);
		}
		
		/**
		 * @param head   見出し帯の高さ（0:無し）
		 */
		public void DrawBox(Graphics g, int BoxX1, int BoxY1, int BoxX2, int BoxY2, int head) {
			int w = BoxX2 - BoxX1;
			int h = BoxY2 - BoxY1;
			/* 影 */
			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			// The shadow is drawn first, shifted 2 pixels right and down, so the body painted next
			// covers all of it except a strip along the right and bottom.
			g.FillRect(BoxX1 + 2, BoxY1 + 2, w, h);
			/* 本体 */
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			g.FillRect(BoxX1, BoxY1, w, h);
			/* 見出し帯 */
			if(head > 0) {
				g.SetColor(Graphics.GetColorOfRGB(0, 0, 128));
				// The header band spans the full width and is head pixels tall.
				g.FillRect(BoxX1, BoxY1, w, head);
			}
			/* 枠 */
			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			// The outline is drawn last so it sits on top of the body and band.
			g.DrawRect(BoxX1, BoxY1, w, h);
		}
		
		/**
		 * CommaSeparateメソッド
		 * CSV形式のフォーマットに変換します。
		 * 
		 * @param value 変換値
		 * @return CSV形式のデータ
		 */
		public static string CommaSeparate(long value) {

			bool isMinus = (value < 0);
			// Formats the magnitude and re-adds the sign at the end.
			if (isMinus) value = -value;

			string x1   = "" + value;
			string res  = "";
			int i      = 0;

			// Digits are taken from the right, and a comma is prefixed before every third digit
			// after the first group; 1234567 builds 567, then 4,567, then 1,234,567.
			for (int j=StringEx.Length(x1)-1;j >= 0;j--) {
				if (i > 0 && i % 3==0) res = ',' + res;
				res = StringEx.CharAt(x1, j)+res;
				i++;
			}

			if (isMinus) res="-"+res;

			return res;
		}
		
		/**
		 * Randomメソッド
		 * ランダムな数値を取得します。
		 * 
		 * @param n 上限値
		 * @return ランダム値
		 */
		public static int Random(int n){
			// The result lies in 0..n-1 for positive n; an n of 0 divides by zero.
			return JMath.Abs(random_.NextInt() % n);
		}

		/**
		 * PlayBgmメソッド
		 * 再生中でなければ他のBGMを停止して指定したBGMを再生する。
		 * @param bgm BGM番号
		 */
		public void PlayBgm(int bgm){

			// Returns early if the requested track already reports state 2. Otherwise every BGM
			// table entry in state 2 is stopped before the new track is played.
			if(resSound_.sound[bgm].GetState() == 2){
				return;
			}
			for(int i = 0; i < BGM.Length; i++){
				if(resSound_.sound[BGM[i]].GetState() == 2){
					resSound_.sound[BGM[i]].Stop();
				}
			}
			SoundPlayer player = SoundPlayer.GetInstance();
			player.Play(resSound_.sound[bgm]);
		}
		
		/**
		 * PlaySeメソッド
		 * 停止中の効果音を再生する。
		 * @param se 効果音番号
		 */
		public void PlaySe(int se) {

			SoundPlayer player = SoundPlayer.GetInstance();
			// Null entries are ignored. A sound starts only from state 3 or 0, so one in any other
			// state is not restarted.
			if(resSound_.sound[se] != null){
				if(resSound_.sound[se].GetState() == 3 || 
				   resSound_.sound[se].GetState() == 0) {
						player.Play(resSound_.sound[se]);
				}
			}
			
			
		}
		
		/**
		 * PlayJingleメソッド
		 * sound中のjingle再生用メソッド
		 * @param jingle ジングル番号
		 */
		public void PlayJingle(int jingle){
			
			// Registers the sound with Main.SetJingle using 20, then plays it through PlaySe's
			// state check.
			Main.SetJingle(resSound_.sound[jingle], 20);
			PlaySe(jingle);
			
		}
		
		/**
		 * AddMoneyメソッド
		 * 
		 * @param add 金額
		 * @return 国家予算値
		 */
		public long AddMoney(int add) {

			// The int add is widened to long; a result above the stored high score records both
			// the amount and the current save name.
			save_.lngs[SAVEL_MONEY] = save_.lngs[SAVEL_MONEY] + add;
			if(save_.lngs[SAVEL_MONEY] > sysSave_.lngs[SYSSAVEL_HIGHSCORE]) {
				sysSave_.strs[SYSSAVES_HIGHSCORE_NAME] = save_.strs[SAVES_NAME];
				sysSave_.lngs[SYSSAVEL_HIGHSCORE]      = save_.lngs[SAVEL_MONEY];
			}
			
			return save_.lngs[SAVEL_MONEY];
		}
		
		/**
		 * SubMoneyメソッド
		 * 資金を減算します。
		 *  
		 * @param sub 負担額
		 * @return 負担額をして残った国家予算値
		 */
		public long SubMoney(int sub) {
			
			// There is no floor and no high-score check, so the balance can go negative.
			save_.lngs[SAVEL_MONEY] = save_.lngs[SAVEL_MONEY] - sub;
			return save_.lngs[SAVEL_MONEY];
		}
		
		/**
		 * IsTopFormメソッド
		 * 指定したフォームが最上段かを判定します。
		 * @param formBase フォーム
		 * @return 判定結果
		 */
		public bool IsTopForm(FormBase formBase) {
			
			FormManager mng = FormManager.GetInstance();
			// Compares by reference with the form on top of the FormManager stack.
			return formBase == mng.GetTopForm();
		}
		
		/**
		 * RemoveAllMenuFormsメソッド
		 * メニューフォームを全て取り除きます。
		 * @return 常にtrue
		 */
		public bool RemoveAllMenuForms() {
			
			FormManager mng = FormManager.GetInstance();
			int num         = mng.GetFormsNum();
			// Walks from the highest index down, so popping a form does not shift the indices
			// still to visit; only SubForms whose IsMenu is true are popped.
			for(int i=num-1;i>=0;i--) {
				FormBase formBase  = mng.GetForm(i);
				int id          = formBase.GetId();
				if(id == FORMID_SUB) {
					SubForm sf_       = (SubForm)formBase;
					if(sf_.IsMenu()) {
						mng.Pop(sf_);
					}
					
				}
			}
			return true;
		}
		//--------------------------------------------------------------------------------
		/**
		 * リソース再ダウンロード
		 * 
		 */
		public void ResourceReDownload() {
			/* 再ダウンロードの印 */
			sysSave_.ints[SYSSAVEI_FLAG]  = BitUtil.Off(sysSave_.ints[SYSSAVEI_FLAG], SYSSAVE_FLAG_RES_DOWNLOADED);
			// The downloaded bit is cleared in memory first. The finally block persists it with
			// SaveSystem even when RemoveAllRecord throws, and a failure while closing is ignored.
			RecordStore rsRes   = null;
			try{
				rsRes         = RecordStore.OpenRecordStore(RS_RESOURCE);
				rsRes.RemoveAllRecord();
			}finally{
				/* クローズ */
				if(rsRes != null){
					try{
						rsRes.CloseRecordStore();
					}catch(Exception){
					}
				}
				rsRes         = null;
				SaveSystem();
			}
		}
		//--------------------------------------------------------------------------------
		
		/**
		 * GCを呼び出し、スレッドを譲って少し待機する
		 */
		public static void Gc() {
			// Requests garbage collection, yields, then sleeps 100 ms, ignoring any exception from
			// the sleep.
			JSystem.Gc();
			JThread.Yield();
			try{
				JThread.Sleep(100);
			}catch(Exception) {
			}
		}
		
		/**
		 * 数字イメージ描画用メソッド
		 * SEBの数字をx,y座標に描画して表示する
		 * 
		 * @param g      描画オブジェクト
		 * @param seb    描画seb番号
		 * @param value  表示数値
		 * @param x      座標x
		 * @param y      座標y
		 */
		public void DrawNumImage(Graphics g, int seb, long value, int x, int y) {
			// The short overloads supply an empty header and footer, padding 0 and anchor 1.
			DrawNumImage(g, seb, "", value, "", x, y, 0, 1);
		}
		public void DrawNumImage(Graphics g, int seb, long value, int x, int y, int padding) {
			DrawNumImage(g, seb, "", value, "", x, y, padding, 1);
		}
		public void DrawNumImage(Graphics g, int seb, long value, int x, int y, int padding, int anchor) {
			DrawNumImage(g, seb, "", value, "", x, y, padding, anchor);
		}
		
		/**
		 * 数字イメージ描画用メソッド
		 * SEBの数字をx,y座標に描画して表示する
		 * 
		 * @param g      描画オブジェクト
		 * @param seb    描画seb番号
		 * @param value  表示数値
		 * @param x      描画基準x座標
		 * @param y      描画基準y座標
		 */
		public void DrawNumImage(Graphics g, int seb, 
		                         string header, long value, string footer, 
		                         int x, int y) {
			DrawNumImage(g, seb, header, value, footer, x, y, 0, 1);
		}
		public void DrawNumImage(Graphics g, int seb, 
		                         string header, long value, string footer, 
		                         int x, int y, int padding) {
			DrawNumImage(g, seb, header, value, footer, x, y, padding, 1);
		}
		public void DrawNumImage(Graphics g, int seb, 
		                         string header, long value, string footer, 
		                         int x, int y, int padding, int anchor
		                         ) {
			
			// Glyph size comes from frame 0 of the sprite set: w from entry 4, h from entry 5.
			int[] sprite  = resCom_.seb[seb].GetSprite(0, 0);
			int w         = sprite[4];
			int h         = sprite[5];
			bool minus    = (value < 0);
			if(minus) value   = -value;
			
			long keta     = 1;
			long div      = 1;
			long tmp      = value;
			// Counts digits and raises div to the highest power of ten; 305 gives keta 3 and div
			// 100, while 0 gives keta 1 and div 1.
			while(tmp/10 > 0) {
				tmp /= 10; 
				div *= 10; 
				keta++;
			}
			long all_keta = keta + StringEx.Length(header) + StringEx.Length(footer);
			if(minus) all_keta++;
			// Total width is characters * (w + padding) - padding, where header, footer and a
			// minus sign count as characters; 3 digits with w 8 and padding 1 give 26.
			all_keta      = all_keta * (w + padding) - padding;
			
			
			// Anchor bit 2 shifts left by half the width (13 in that example) and bit 4 by the
			// full width; bits 32 and 64 shift up by half or the full glyph height. Other bits
			// leave x and y unchanged.
			if((anchor & 2) != 0) { 
				x -= (int)all_keta/2;
			}else if((anchor & 4) != 0) { 
				x -= (int)all_keta; 
			}
			
			if((anchor & 32) != 0) {
				y -= h/2;
			}else if((anchor & 64) != 0) { 
				y -= h; 
			}
			
			
			/* 最初のスペースは空押し */
			for(int i=0;i<StringEx.Length(header);i++) {
				char c    = StringEx.CharAt(header, i);
				// A character c draws frame c - '0', so digits map to frames 0 to 9; a space draws
				// nothing but still advances.
				if(c != ' ') resCom_.seb[seb].DrawFrame(g, x, y, resCom_.img, c-'0', -1);
				x += w+padding;
			}
			/* マイナスも数字扱い */
			if(minus) {
				// Frame 45 serves as the minus sign when the sprite set has more than 45 frames;
				// otherwise a text "-" is drawn in white one pixel lower right and then in black.
				if(45 < resCom_.seb[seb].GetMaxFrame()) {
					resCom_.seb[seb].DrawFrame(g, x, y, resCom_.img, 45, -1);
				}else{
					g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
					g.DrawString("-", x+1, y+1, 17);
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
					g.DrawString("-", x, y, 17);
				}
				x += w+padding;
			}
			tmp   = value;
			for(long i=0;i<keta;i++) {
				// Draws the leading digit as tmp/div and keeps the remainder; for 305 this emits
				// 3, then 0, then 5.
				resCom_.seb[seb].DrawFrame(g, x, y, resCom_.img, (int)(tmp/div), -1);
				tmp  = tmp%div;
				div /= 10;
				x += w+padding;
			}
			for(int i=0;i<StringEx.Length(footer);i++) {
				char c    = StringEx.CharAt(footer, i);
				if(c != ' ') resCom_.seb[seb].DrawFrame(g, x, y, resCom_.img, c-'0', -1);
				x += w+padding;
			}
		}
		
		/**
		 * 数字イメージ描画用メソッド
		 * SEBの数字をx,y座標に描画して表示する
		 * エリアサイズリターン機能追加
		 * 
		 * @param g      描画オブジェクト
		 * @param seb    描画seb番号
		 * @param value  表示数値
		 * @param x      描画基準x座標
		 * @param y      描画基準y座標
		 * @return       表示数字エリアサイズ
		 */
		public int DrawNumImage(Graphics g, int seb, string value, int x, int y) {
			// The default anchor 17 sets none of the bits 2, 4, 32 or 64, so x and y are used as
			// given.
			return DrawNumImage(g, seb, value, x, y, 0, 17);
		}
		public int DrawNumImage(Graphics g, int seb, string value, int x, int y, int padding) {
			return DrawNumImage(g, seb, value, x, y, padding, 17);
		}
		public int DrawNumImage(Graphics g, int seb, string value, int x, int y, int padding, int anchor) {
			
			int[] sprite  = resCom_.seb[seb].GetSprite(0,0);
			int w         = sprite[4];
			int h         = sprite[5];
			
			// The string's drawn width, also returned to the caller; 4 characters with w 8 and
			// padding 2 give 38. An empty string gives -padding.
			int area_size = StringEx.Length(value) * (w + padding) - padding;
			
			if((anchor & 2) != 0) { 
				x -= area_size/2;
			}else if((anchor & 4) != 0) { 
				x -= area_size; 
			}
			
			if((anchor & 32) != 0) {
				y -= h/2;
			}else if((anchor & 64) != 0) { 
				y -= h; 
			}
			
			/* 最初のスペースは空押し */
			for(int i=0;i<StringEx.Length(value);i++) {
				char c    = StringEx.CharAt(value, i);
				if(c != ' ') resCom_.seb[seb].DrawFrame(g, x, y, resCom_.img, c-'0', -1);
				x += w+padding;
			}
			
			return area_size;
		}

		/// <summary>
		/// 均等割りした場合のエリア取得
		/// </summary>
		/// <returns>left  - エリアの始点
		///          right - エリアの終点</returns>
		public int[] GetEvenlyDivisionArea(int left, int right, int padding, int index, int max) {
			/* 幅を計算する。マージンを除去した全体幅を、数で割る */
			int wkWidth  = (right - left - padding * (max - 1)) / max;
			// With left 0, right 100, padding 4 and max 3, the width is (100-8)/3 = 30 and index 1
			// spans 34 to 64. Integer division leaves any remainder unused at the right end, and a
			// max of 0 divides by zero.
			getEvenlyDivisionArea_tmp_[0] =  left + index * (wkWidth + padding);
			getEvenlyDivisionArea_tmp_[1] =  left + index * (wkWidth + padding) + wkWidth;
			// Returns the shared buffer, not a new array.
			return getEvenlyDivisionArea_tmp_;
		}

		public void DrawSebScale(Graphics g, int x, int y, Seb seb, int frame, int width, int height){
			
			// Draws every sprite of the frame scaled to width by height. Sprites with a negative
			// image index (entry 1) are skipped, and -1 for width or height keeps the sprite's own
			// size. Entries 2 to 5 give the source rectangle and entries 6 and 7 the offset from x
			// and y.
			ResourceManager rm  = seb.GetManager();
			int[][] spr        = seb.GetSprites(frame);
			for(int i=0;i<spr.Length;i++){
				if(spr[i][1] < 0){
					continue;
				}
				
				int w          =  width;
				int h          =  height;
				if(w == -1){
					w      =  spr[i][4];
				}
				if(h == -1){
					h      =  spr[i][5];
				}
				Image img      =  rm.img[spr[i][1]];
				g.DrawScaledImage(img, 
					x + spr[i][6], y + spr[i][7],
					w, h,
					spr[i][2], spr[i][3], spr[i][4], spr[i][5]);
				
			}
		}
		
		/// <summary>
		/// Same as above, but sx, sy, swidth and sheight each override the sprite's source
		/// rectangle unless set to -1.
		/// </summary>
		public void DrawSebScale(Graphics g, int x, int y, int width, int height, Seb seb, int frame, int sx, int sy, int swidth, int sheight){
			
			ResourceManager rm  = seb.GetManager();
			int[][] spr        = seb.GetSprites(frame);
			for(int i=0;i<spr.Length;i++){
				if(spr[i][1] < 0){
					continue;
				}
				
				int w          =  width;
				int h          =  height;
				if(w == -1){
					w      =  spr[i][4];
				}
				if(h == -1){
					h      =  spr[i][5];
				}
				int sx_        = sx;
				if(sx_ == -1){
					sx_    = spr[i][2];
				}
				int sy_        = sy;
				if(sy_ == -1){
					sy_    = spr[i][3];
				}
				int w_         = swidth;
				if(w_ == -1){
					w_     = spr[i][4];
				}
				int h_         = sheight;
				if(h_ == -1){
					h_     = spr[i][5];
				}
				Image img      =  rm.img[spr[i][1]];
				g.DrawScaledImage(img, 
					x + spr[i][6], y + spr[i][7],
					w, h,
					sx_, sy_, w_, h_);
				
			}
		}
		
		/// <summary>
		/// Draws only the sprite at the given frame and line, with the same -1 rules.
		/// </summary>
		public void DrawSebScale(Graphics g, int x, int y, int width, int height, Seb seb, int frame, int line, int sx, int sy, int swidth, int sheight){
			
			ResourceManager rm  = seb.GetManager();
			int[] spr_         = seb.GetSprite(frame, line);
			if(spr_[1] < 0){
				return;
			}

			int w          =  width;
			int h          =  height;
			if(w == -1){
				w      =  spr_[4];
			}
			if(h == -1){
				h      =  spr_[5];
			}
			int sx_        = sx;
			if(sx_ == -1){
				sx_    = spr_[2];
			}
			int sy_        =  sy;
			if(sy_ == -1){
				sy_    =  spr_[3];
			}
			int w_         = swidth;
			if(w_ == -1){
				w_     =  spr_[4];
			}
			int h_         =  sheight;
			if(h_ == -1){
				h_     =  spr_[5];
			}
			Image img      =  rm.img[spr_[1]];
			g.DrawScaledImage(img, 
			                  x + spr_[6], y + spr_[7],
			                  w, h,
			                  sx_, sy_, w_, h_);
		}
		
		/**
		 * @param x      判定したい座標
		 * @param y      判定したい座標
		 * @param aPoint 範囲を示す座標の配列
		 * @return       範囲内：true  範囲外：false
		 */
		public bool CheckPointInPolygon(int x, int y, int[][] aPoint) {
			// from http://ja.wikipedia.org/wiki/%E7%82%B9 
			int count  = 0;
			
			// Walks each edge from the previous vertex to the next, wrapping back to aPoint[0] to
			// close the polygon. It keeps a signed count of edges that cross the horizontal line
			// through y at or to the right of x; a nonzero total means inside. An empty array
			// fails on aPoint[0].
			int[] origin    = aPoint[0];
			bool originX_low= x <= origin[0];
			bool originY_low= y <= origin[1];
			
			for(int i=1; i<(aPoint.Length+1); i++) {
				int[] p = aPoint[i%aPoint.Length];
				
				bool thisX_low  = x <= p[0];
				bool thisY_low  = y <= p[1];
				// An edge counts only when its end points lie on opposite sides of y; their y
				// values then differ, so the division below never divides by zero.
				if(originY_low != thisY_low) {
					// When both ends lie right of x, the crossing is counted without computing it;
					// when both lie left of x, the edge is ignored.
					if(originX_low == thisX_low) {
						if(originX_low) {
							count   += originY_low ? -1 : +1;
						}
					} else {
						// Mixed sides: the edge's x at height y is interpolated with integer
						// division and compared with x, and the sign follows the edge's direction.
						if(x <= origin[0] + (p[0]-origin[0])*(y-origin[1])/(p[1]-origin[1])) {
							count   += originY_low ? -1 : +1;
						}
					}
				}
				origin      = p;
				originX_low = thisX_low;
				originY_low = thisY_low;
			}
			
			return !(0 == count);
		}
		
		/**
		 * 端末の言語設定が日本語・英語以外かを判定する
		 */
		public static bool IsLanguageThird() {
			
			string code = Language.GetLanguageCode();
			if(code == null) {
				return false;
			}
			
			// True for any code other than ja-JP and en-US that does not start with "*"; a null
			// code returns false.
			if(!code.Equals("ja-JP") &&
			   !code.Equals("en-US") &&
			   !Language.GetLanguageCode().StartsWith("*")) {
				return true;
			}
			return false;
		}
		
		/**
		 * 日本語環境化の判定
		 * "ja","zh","ko"
		 */
		public static bool IsJapaneseStyle() {
			
			string code = Language.GetLanguageCode();
			
			if(code != null) {
				// Case-insensitive prefix match on ja, zh or ko, so "zh-TW" and "KO" both return
				// true.
				if(Regex.IsMatch(code, "^(ja|zh|ko)", RegexOptions.IgnoreCase)) {
					return true;
				}
			}
			return false;
		}

		/**
		 * "zh-CN" simplified chinese
		 */
		public static bool IsSC() {
			
			string code = Language.GetLanguageCode();
			if(code == null) {
				return false;
			}
			// Exact match only, so "zh-cn" or "zh-Hans" return false.
			if(code.Equals("zh-CN")) {
				return true;
			}
			return false;
		}
	}
}
