/*
 * Holds the whole game state as static parallel arrays, one array per attribute indexed by slot,
 * and moves it to and from streams. Each public method parks its stream in a static field, runs
 * one shared transfer routine and clears the field again. Every Io overload writes when out_ is
 * set and reads otherwise, so a single list of calls defines both directions and the write and
 * read layouts always match. Counts are transferred before the entries they bound. TransferSave
 * also uses SenmonMax and KentikuMax from the system-save fields, so the system save must be in
 * place before a game save is read or written.
 */
namespace form
{
	using java.io;
	using AppData              = main.AppData;
	using FormBase             = bririlin.unity.form.FormBase;
	using StreamUtil           = bririlin.unity.util.StreamUtil;
	using JTool                = java.util.JTool;

	/// <summary>
	/// ゲームフォーム（ゲームの状態とそのセーブ）
	/// </summary>
	public class GameForm : FormBase
	{
	#region 定数定義
		/// <summary>
		/// ItemMax and ZyuminMax serve both as array sizes and as fixed loop counts in
		/// TransferSave, so changing either changes the game-save layout; ZyuminMem sizes only
		/// ZyuminGraphList, which the system save writes in full.
		/// </summary>
		public const int ItemMax   = 100,
		                 ZyuminMax = 100,
		                 ZyuminMem = 104;

		/** 件数をストリームから読む配列の容量 */
		public const int NEWS_CAP   = 64,
		                 TAIKAI_CAP = 32,
		                 BILL_CAP   = 200,
		                 PLUS_CAP   = 16,
		                 OBJEC_CAP  = 500,
		                 JOB_CAP    = 64,
		                 MEET_CAP   = 32,
		                 HUMAN_CAP  = 300,
		                 POINT_CAP  = 32,
		                 MAP_CAP    = 128;
	#endregion

	#region システムセーブ（旧 CONFIGDATA）
		/// <summary>
		/// TransferSys moves the fields of this region in declaration order, and arrays always at
		/// full length, so the system save holds no counts; adding, removing or resizing a field
		/// here changes how existing files decode.
		/// </summary>
		public static int      KirokuLoad;
		public static int      KidouKaisuu;
		public static int[]    SoundVolume          = new int[2];
		public static string[] KirokuName           = new string[8];
		public static long[]   KirokuSuzi           = new long[8];
		public static sbyte[]  ZyuminGraphList      = new sbyte[ZyuminMem];
		/// <summary>
		/// SenmonMax and KentikuMax act as loop bounds in TransferSave for BillSenmon,
		/// SenmonPointList and the Kentiku lists. They must hold the same values when a game save
		/// is written and when it is read back, and must stay within 64 and 150.
		/// </summary>
		public static int      SenmonMax;
		public static sbyte[]  SenmonEnabled        = new sbyte[64];
		public static sbyte[]  SenmonHakkenNew      = new sbyte[64];
		public static int      KentikuMax;
		public static int[]    KentikuHuman         = new int[150];
		public static sbyte[]  KentikuLevel         = new sbyte[150];
		public static sbyte[]  KentikuItemMax       = new sbyte[150];
		public static sbyte[]  KentikuUpHanbai      = new sbyte[150];
		/// <summary>
		/// TransferSys walks the 150 rows of each of these tables and writes each row at its full
		/// length.
		/// </summary>
		public static sbyte[][] KentikuUpSeikaku    = JTool.MakeArray<sbyte[][]>(150, 5);
		public static sbyte[][] KentikuUpKenkyu     = JTool.MakeArray<sbyte[][]>(150, 5);
		public static string   SysZyuminName        = "";
		public static int      SysZyuminFace;
		public static int      SysZyuminBody;
		public static int      SysZyuminKentikuPoint;
		public static int      SysZyuminJob;
		public static int      SysZyuminWalkItem;
		public static int      SysZyuminWalkLong;
		/// <summary>
		/// This array is sized by AppData.SYSSAVEI_END, so that constant is part of the system-save
		/// layout; EventMode, EventTemp and EventTemp2 depend on it in the game save too.
		/// </summary>
		public static int[]    SysZyuminHaveCar     = new int[AppData.SYSSAVEI_END];
		public static int[]    SysZyuminPara        = new int[4];
		public static int[]    SysZyuminKizyunPara  = new int[4];
	#endregion

	#region ゲームセーブ（旧 SAVEBINS）
		/// <summary>
		/// SaveVersion is transferred first, so during a read the version check at the end of
		/// TransferSave already sees the file's value, not the one that was in memory.
		/// </summary>
		public static int      SaveVersion;
		public static string   ZaibatuName          = "";
		public static int      TimeDay;
		public static int      SetDrawWall;
		public static short[]  HelpTalk             = new short[30];
		public static short[]  NewsTalk             = new short[200];
		public static int[]    EventCall            = new int[200];
		public static int      EventMax;
		public static int[]    EventMode            = new int[AppData.SYSSAVEI_END];
		public static int[]    EventTemp            = new int[AppData.SYSSAVEI_END];
		public static int[]    EventTemp2           = new int[AppData.SYSSAVEI_END];
		/// <summary>
		/// NewsMax, TaikaiMax, BillMax, ObjecMax, JobMax and HumanMax are each written before the
		/// entries they count and read back as the loop bound. Each must stay within its array's
		/// capacity: a NewsMax of 70 read from a file would index past the 64 news slots.
		/// </summary>
		public static int      NewsMax;
		public static string[] NewsTitle            = new string[NEWS_CAP];
		public static string[] NewsHonbun           = new string[NEWS_CAP];
		public static int[]    NewsDay              = new int[NEWS_CAP];
		public static sbyte[]  NewsMode             = new sbyte[NEWS_CAP];
		public static int      TaikaiMax;
		public static int[][]  TaikaiTokuten        = JTool.MakeArray<int[][]>(TAIKAI_CAP, 4);
		public static int[]    TaikaiKako           = new int[TAIKAI_CAP];
		public static int      TaikaiZikkoIndex;
		public static int      TaikaiZikkoHuman;
		public static int      TaikaiZikkoStep;
		public static int      TaikaiZikkoTimeDay;
		public static int      TaikaiZikkoReport;
		public static int      TaikaiZikkoBillIndex;
		public static int      SysZyuminOn;
		public static int      ItemDevNow;
		public static int      ItemDevMax;
		public static int      ItemDevIndex;
		public static sbyte[]  ItemEnabled          = new sbyte[ItemMax];
		public static sbyte[]  ItemHave             = new sbyte[ItemMax];
		public static int      BillMax;
		/// <summary>
		/// The detail fields of a bill are saved only when its BillEnabled entry is above zero; on
		/// read, disabled slots keep whatever those fields already held.
		/// </summary>
		public static sbyte[]  BillEnabled          = new sbyte[BILL_CAP];
		public static string[] BillName             = new string[BILL_CAP];
		public static short[]  BillPointX           = new short[BILL_CAP];
		public static short[]  BillPointY           = new short[BILL_CAP];
		public static int[]    BillTime             = new int[BILL_CAP];
		public static int[]    BillRieki            = new int[BILL_CAP];
		public static int[]    BillUriage           = new int[BILL_CAP];
		public static int[]    BillTimeDay          = new int[BILL_CAP];
		public static short[]  BillKentiku          = new short[BILL_CAP];
		public static short[]  BillObjec            = new short[BILL_CAP];
		public static short[]  BillHuman            = new short[BILL_CAP];
		public static sbyte[]  BillMeet             = new sbyte[BILL_CAP];
		public static sbyte[]  BillKouzi            = new sbyte[BILL_CAP];
		public static sbyte[]  BillItemKaisu        = new sbyte[BILL_CAP];
		public static short[]  BillGraph            = new short[BILL_CAP];
		public static short[]  BillWaitMax          = new short[BILL_CAP];
		public static int[]    BillRaikyaku         = new int[BILL_CAP];
		public static int[]    BillBonus            = new int[BILL_CAP];
		public static short[]  BillPlusObjecMax     = new short[BILL_CAP];
		public static short[][] BillPlusObjec       = JTool.MakeArray<short[][]>(BILL_CAP, PLUS_CAP);
		public static sbyte[]  BillInNow            = new sbyte[BILL_CAP];
		public static sbyte[]  BillInMax            = new sbyte[BILL_CAP];
		public static sbyte[][] BillSenmon          = JTool.MakeArray<sbyte[][]>(BILL_CAP, 64);
		public static int      ObjecMax;
		public static int      ObjecIndex;
		public static sbyte[]  ObjecEnabled         = new sbyte[OBJEC_CAP];
		public static sbyte[]  ObjecHanten          = new sbyte[OBJEC_CAP];
		public static short[]  ObjecUpDown          = new short[OBJEC_CAP];
		public static short[]  ObjecHuman           = new short[OBJEC_CAP];
		public static sbyte[]  ObjecSyurui          = new sbyte[OBJEC_CAP];
		public static short[]  ObjecKentiku         = new short[OBJEC_CAP];
		public static short[]  ObjecBill            = new short[OBJEC_CAP];
		public static int[]    ObjecX               = new int[OBJEC_CAP];
		public static int[]    ObjecY               = new int[OBJEC_CAP];
		public static short[]  ObjecCX              = new short[OBJEC_CAP];
		public static short[]  ObjecCY              = new short[OBJEC_CAP];
		public static short[]  ObjecTX              = new short[OBJEC_CAP];
		public static short[]  ObjecTY              = new short[OBJEC_CAP];
		public static short[]  ObjecWX              = new short[OBJEC_CAP];
		public static short[]  ObjecWY              = new short[OBJEC_CAP];
		public static short[]  ObjecSY              = new short[OBJEC_CAP];
		public static sbyte[]  ObjecVisible         = new sbyte[OBJEC_CAP];
		public static short[]  ObjecTakasa          = new short[OBJEC_CAP];
		public static short[][] ObjecFukidasiTime   = JTool.MakeArray<short[][]>(OBJEC_CAP, 6);
		public static short[][] ObjecFukidasiIndex  = JTool.MakeArray<short[][]>(OBJEC_CAP, 6);
		public static short[][] ObjecFukidasiEndTime= JTool.MakeArray<short[][]>(OBJEC_CAP, 6);
		public static int[][]  ObjecFukidasiNow     = JTool.MakeArray<int[][]>(OBJEC_CAP, 6);
		public static int[][]  ObjecFukidasiPlus    = JTool.MakeArray<int[][]>(OBJEC_CAP, 6);
		public static int      ZaibatuTikaRank;
		public static int      ZaibatuZenkaiTikaRank;
		public static int      ZaibatuZenkaiTikaNedan;
		public static int      TownIndex;
		public static int      TownScale;
		public static int      TownRocket;
		public static int[]    TownPlusPara         = new int[4];
		public static int[]    KenkyuPoint          = new int[4];
		public static int[]    KenkyuPointMax       = new int[4];
		/// <summary>
		/// BirdMax is saved but bounds no loop; the bird and cloud loops always cover all 8 slots.
		/// </summary>
		public static int      BirdMax;
		public static int[]    BirdEnabled          = new int[8];
		public static int[]    BirdObjec            = new int[8];
		public static int[]    BirdGraph            = new int[8];
		public static int[]    BirdDegree           = new int[8];
		public static int[]    BirdX                = new int[8];
		public static int[]    BirdY                = new int[8];
		public static int[]    BirdPX               = new int[8];
		public static int[]    BirdPY               = new int[8];
		public static int[]    BirdMode             = new int[8];
		public static int[]    BirdTime             = new int[8];
		public static int[]    BirdSpeed            = new int[8];
		public static int[]    CloudX               = new int[8];
		public static int[]    CloudY               = new int[8];
		public static int[]    CloudMode            = new int[8];
		public static int[]    CloudRain            = new int[8];
		public static int[]    CloudTakasaY         = new int[8];
		public static int      ZaibatuKenMax;
		public static int      ZaibatuClear;
		public static int      Shikin;
		public static int[][][] SyusiList           = JTool.MakeArray<int[][][]>(7, 2, 3);
		public static int      YTime;
		public static int      YTemp;
		public static int      CameraX;
		public static int      CameraY;
		public static int      PointX;
		public static int      PointY;
		public static int      PointerIndex;
		public static int      PointerTime;
		public static int      PointerX;
		public static int      PointerY;
		public static int      PointerZenkaiX;
		public static int      PointerZenkaiY;
		public static int      PointerTimeHuman;
		public static int      KenkyuIndex;
		public static int      KenkyuNow;
		public static int      JobChosenMax;
		public static int[]    SenmonPointList      = new int[64];
		public static sbyte[]  KentikuEnabled       = new sbyte[150];
		public static sbyte[]  KentikuBillMax       = new sbyte[150];
		public static int[]    KentikuRieki         = new int[150];
		public static int[]    KentikuShihon        = new int[150];
		public static short[]  KentikuNumber        = new short[150];
		public static short[]  KentikuTimeKenkyu    = new short[150];
		public static int      CameraZenkaiX;
		public static int      CameraZenkaiY;
		public static int      IzyuNow;
		public static int      IzyuMax;
		public static int      IzyuTime;
		public static sbyte[]  IzyuList             = new sbyte[64];
		public static int      JobMax;
		public static sbyte[]  JobEnabled           = new sbyte[JOB_CAP];
		public static sbyte[]  JobSkill             = new sbyte[JOB_CAP];
		public static short[]  JobBill              = new short[JOB_CAP];
		public static string[] ZyuminName           = new string[ZyuminMax];
		public static short[]  ZyuminFace           = new short[ZyuminMax];
		public static short[]  ZyuminBody           = new short[ZyuminMax];
		public static sbyte[]  ZyuminEnabled        = new sbyte[ZyuminMax];
		public static sbyte[]  ZyuminHuman          = new sbyte[ZyuminMax];
		public static sbyte[]  ZyuminJobIndex       = new sbyte[ZyuminMax];
		public static short[][] ZyuminParaNow_      = JTool.MakeArray<short[][]>(ZyuminMax, 4);
		public static short[][] ZyuminParaMoto      = JTool.MakeArray<short[][]>(ZyuminMax, 4);
		public static sbyte[]  MeetEnabled          = new sbyte[16];
		public static int[]    MeetMode             = new int[16];
		public static int[]    MeetTime             = new int[16];
		public static int[]    MeetFirstTime        = new int[16];
		public static int[]    MeetHumanNow         = new int[16];
		public static int[]    MeetHumanMax         = new int[16];
		public static short[][] MeetHumanNowList    = JTool.MakeArray<short[][]>(16, MEET_CAP);
		public static short[][] MeetHumanMaxList    = JTool.MakeArray<short[][]>(16, MEET_CAP);
		public static int[]    MeetBill             = new int[16];
		public static int[]    MeetNextKigae        = new int[16];
		public static sbyte[]  GyoretuEnabled       = new sbyte[16];
		public static sbyte[]  GyoretuMax           = new sbyte[16];
		public static short[]  GyoretuRyoko         = new short[16];
		public static short[][] GyoretuHuman        = JTool.MakeArray<short[][]>(16, MEET_CAP);
		public static sbyte[][] GyoretuVisible      = JTool.MakeArray<sbyte[][]>(16, 8);
		public static short[][] GyoretuX            = JTool.MakeArray<short[][]>(16, 8);
		public static short[][] GyoretuY            = JTool.MakeArray<short[][]>(16, 8);
		public static short[][] GyoretuAnime        = JTool.MakeArray<short[][]>(16, 8);
		public static int      HumanMax;
		public static int      HumanIndex;
		public static int[]    HumanEnabled         = new int[HUMAN_CAP];
		public static short[]  HumanDegree          = new short[HUMAN_CAP];
		public static short[]  HumanWalkLong        = new short[HUMAN_CAP];
		public static short[]  HumanGoalLong        = new short[HUMAN_CAP];
		public static int[]    HumanTime            = new int[HUMAN_CAP];
		public static int[]    HumanStop            = new int[HUMAN_CAP];
		public static sbyte[]  HumanActionMode      = new sbyte[HUMAN_CAP];
		public static short[]  HumanActionTime      = new short[HUMAN_CAP];
		public static short[]  HumanAnime           = new short[HUMAN_CAP];
		public static sbyte[]  HumanTempAnime       = new sbyte[HUMAN_CAP];
		public static sbyte[]  HumanGyoretu         = new sbyte[HUMAN_CAP];
		public static int[]    HumanX               = new int[HUMAN_CAP];
		public static int[]    HumanY               = new int[HUMAN_CAP];
		public static short[]  HumanHome            = new short[HUMAN_CAP];
		public static short[]  HumanBill            = new short[HUMAN_CAP];
		public static sbyte[]  HumanBillMode        = new sbyte[HUMAN_CAP];
		public static sbyte[]  HumanBillData        = new sbyte[HUMAN_CAP];
		public static short[]  HumanNextFuki        = new short[HUMAN_CAP];
		public static short[]  HumanNextBill        = new short[HUMAN_CAP];
		public static short[]  HumanMode            = new short[HUMAN_CAP];
		public static short[]  HumanChokin          = new short[HUMAN_CAP];
		public static int[]    HumanJobChange       = new int[HUMAN_CAP];
		public static short[]  HumanZyumin          = new short[HUMAN_CAP];
		public static sbyte[]  HumanGraph           = new sbyte[HUMAN_CAP];
		public static sbyte[]  HumanBillWaitCount   = new sbyte[HUMAN_CAP];
		public static short[]  HumanBillMax         = new short[HUMAN_CAP];
		public static short[]  HumanFace_           = new short[HUMAN_CAP];
		public static sbyte[]  HumanKigae           = new sbyte[HUMAN_CAP];
		public static short[]  HumanObjec           = new short[HUMAN_CAP];
		public static short[]  HumanTanka           = new short[HUMAN_CAP];
		public static sbyte[]  HumanBonus           = new sbyte[HUMAN_CAP];
		public static sbyte[][] HumanByte           = JTool.MakeArray<sbyte[][]>(HUMAN_CAP, 4);
		public static sbyte[]  HumanMeetHost        = new sbyte[HUMAN_CAP];
		public static int[]    HumanMeetWait        = new int[HUMAN_CAP];
		public static sbyte[]  HumanChangeTime      = new sbyte[HUMAN_CAP];
		public static short[]  HumanGoMeet          = new short[HUMAN_CAP];
		public static sbyte[][] HumanHaveCar        = JTool.MakeArray<sbyte[][]>(HUMAN_CAP, 4);
		public static short[][] HumanRireki         = JTool.MakeArray<short[][]>(HUMAN_CAP, 2);
		public static sbyte[]  HumanCarIndex        = new sbyte[HUMAN_CAP];
		public static sbyte[]  HumanCarYoyaku       = new sbyte[HUMAN_CAP];
		public static sbyte[]  HumanCarCount        = new sbyte[HUMAN_CAP];
		public static sbyte[]  HumanWalkPItem       = new sbyte[HUMAN_CAP];
		public static sbyte[]  HumanPNow            = new sbyte[HUMAN_CAP];
		public static sbyte[]  HumanPMax            = new sbyte[HUMAN_CAP];
		public static sbyte[]  HumanNarabuLock      = new sbyte[HUMAN_CAP];
		public static short[]  HumanNarabuIndex     = new short[HUMAN_CAP];
		public static sbyte[]  HumanNarabuDirec     = new sbyte[HUMAN_CAP];
		public static sbyte[]  HumanNarabuNon       = new sbyte[HUMAN_CAP];
		public static short[]  HumanLastPX          = new short[HUMAN_CAP];
		public static short[]  HumanLastPY          = new short[HUMAN_CAP];
		public static short[]  HumanZenkaiPointX    = new short[HUMAN_CAP];
		public static short[]  HumanZenkaiPointY    = new short[HUMAN_CAP];
		/// <summary>
		/// Each row has POINT_CAP slots, but only the first HumanPMax entries of a row are saved,
		/// so HumanPMax must not exceed 32.
		/// </summary>
		public static int[][]  HumanPX              = JTool.MakeArray<int[][]>(HUMAN_CAP, POINT_CAP);
		public static int[][]  HumanPY              = JTool.MakeArray<int[][]>(HUMAN_CAP, POINT_CAP);
		public static short[]  HumanZX              = new short[HUMAN_CAP];
		public static short[]  HumanZY              = new short[HUMAN_CAP];
		public static sbyte[]  HumanPet             = new sbyte[HUMAN_CAP];
		public static sbyte[]  HumanHavePet         = new sbyte[HUMAN_CAP];
		public static int[]    HumanMountX          = new int[HUMAN_CAP];
		public static int[]    HumanMountY          = new int[HUMAN_CAP];
		public static short[]  HumanMountAnime      = new short[HUMAN_CAP];
		public static sbyte[]  HumanMountZY         = new sbyte[HUMAN_CAP];
		public static sbyte[]  HumanRoadCancel      = new sbyte[HUMAN_CAP];
		/// <summary>
		/// MapMaxX and MapMaxY are inclusive maxima: the map loop runs from 0 to MapMaxX and from 0
		/// to MapMaxY, so neither may exceed MAP_CAP - 1 (127). With both at 63, 64 × 64 = 4096
		/// cells are transferred.
		/// </summary>
		public static int      MapMaxX;
		public static int      MapMaxY;
		public static sbyte[][] MapIndex            = JTool.MakeArray<sbyte[][]>(MAP_CAP, MAP_CAP);
		public static sbyte[][] MapTakasa           = JTool.MakeArray<sbyte[][]>(MAP_CAP, MAP_CAP);
		public static short[][] MapData             = JTool.MakeArray<short[][]>(MAP_CAP, MAP_CAP);
		public static int[]    TownKakoKokudaka     = new int[12];
		public static int[]    TownKakoUriage       = new int[12];
		public static int      YatinKyonenMax;
		public static int      YatinMax;
		public static short[][][] BalanceKenkyuPlus = JTool.MakeArray<short[][][]>(4, 4, 4);
		public static int      GameSpeed;
		public static sbyte[]  KentikuHakkutuNew    = new sbyte[150];
		public static sbyte[]  JobHakkenNew         = new sbyte[JOB_CAP];
		public static sbyte[]  ItemHakkenNew        = new sbyte[ItemMax];
		public static int[]    TaikaiEnabled        = new int[TAIKAI_CAP];
		public static sbyte[]  TaikaiHakkenNew      = new sbyte[TAIKAI_CAP];
		public static sbyte[]  KentikuHakkenNew     = new sbyte[150];
		public static int      ItemKigaeTimeDay;
		public static int      ItemKigaeFace;
		public static int      ItemKigaeBody;
	#endregion

		/** 読み書き先（書き込み時 out_、読み込み時 in_） */
		private static InputStream  in_;
		/// <summary>
		/// Io tests only out_: while it is non-null every call writes, and otherwise every call
		/// reads from in_, so a read depends on out_ being null.
		/// </summary>
		private static OutputStream out_;

		public GameForm() : base(AppData.FORMID_GAME) {
		}

		/**
		 * システムセーブ（旧 CONFIGDATA の項目）を書き出します。
		 * @param os 出力先
		 */
		public static void Serialize_sys(OutputStream os) {
			// Setting out_ switches every Io call in TransferSys to writing; clearing it
			// afterwards returns later calls to reading.
			out_ = os;
			TransferSys();
			out_ = null;
		}

		/**
		 * システムセーブ（旧 CONFIGDATA の項目）を読み込みます。
		 * @param is1 入力元
		 */
		public static void Deserialize_sys(InputStream is1) {
			// Setting in_ alone does not choose reading; Io reads here because out_ has been
			// cleared by the preceding Serialize call.
			in_ = is1;
			TransferSys();
			in_ = null;
		}

		/**
		 * ゲームセーブ（旧 SAVEBINS の項目）を書き出します。
		 * 旧版の復旧（AppData.RestorationData）と同じ並び・条件です。
		 * @param os 出力先
		 */
		public static void Serialize(OutputStream os) {
			// Writes the same sequence that TransferSave reads back, so the file can only be read
			// while the capacities, SYSSAVEI_END, SenmonMax and KentikuMax match those at write
			// time.
			out_ = os;
			TransferSave();
			out_ = null;
		}

		/**
		 * ゲームセーブ（旧 SAVEBINS の項目）を読み込みます。
		 * @param is1 入力元
		 */
		public static void Deserialize(InputStream is1) {
			// On return, every transferred field holds the file's value; fields the layout skips,
			// such as the details of disabled slots, keep their earlier contents.
			in_ = is1;
			TransferSave();
			in_ = null;
		}

		/** 1項目を書き出す（out_ 有り）か読み込む */
		private static void Io(ref int v)    { if(out_ != null) StreamUtil.WriteInt(out_, v);    else v = StreamUtil.ReadInt(in_); }
		/// <summary>
		/// The scalar overloads choose the stream call by the C# type of the field, so changing a
		/// field's declared type, for example short to int, changes the file layout with no other
		/// edit.
		/// </summary>
		private static void Io(ref short v)  { if(out_ != null) StreamUtil.WriteShort(out_, v);  else v = StreamUtil.ReadShort(in_); }
		private static void Io(ref sbyte v)  { if(out_ != null) StreamUtil.WriteByte(out_, v);   else v = StreamUtil.ReadByte(in_); }
		private static void Io(ref long v)   { if(out_ != null) StreamUtil.WriteLong(out_, v);   else v = StreamUtil.ReadLong(in_); }
		private static void Io(ref string v) { if(out_ != null) StreamUtil.WriteString(out_, v); else v = StreamUtil.ReadString(in_); }
		/// <summary>
		/// The array overloads move every element up to a.Length with no count prefix, so the
		/// reader must already hold an array of the same length; the loops below pass single rows
		/// of jagged arrays this way.
		/// </summary>
		private static void Io(int[] a)      { for(int i=0; i<a.Length; i++) Io(ref a[i]); }
		private static void Io(short[] a)    { for(int i=0; i<a.Length; i++) Io(ref a[i]); }
		private static void Io(sbyte[] a)    { for(int i=0; i<a.Length; i++) Io(ref a[i]); }
		private static void Io(long[] a)     { for(int i=0; i<a.Length; i++) Io(ref a[i]); }
		private static void Io(string[] a)   { for(int i=0; i<a.Length; i++) Io(ref a[i]); }

		/// <summary>
		/// This is the fixed-length system layout: no item here depends on a value transferred
		/// earlier, so every system save has the same sequence of items.
		/// </summary>
		private static void TransferSys() {
			int k;
			Io(ref KirokuLoad);
			Io(ref KidouKaisuu);
			Io(SoundVolume);
			Io(KirokuName);
			Io(KirokuSuzi);
			Io(ZyuminGraphList);
			Io(ref SenmonMax);
			Io(SenmonEnabled);
			Io(SenmonHakkenNew);
			Io(ref KentikuMax);
			Io(KentikuHuman);
			Io(KentikuLevel);
			Io(KentikuItemMax);
			Io(KentikuUpHanbai);
			// The tables go row by row: all 150 rows of KentikuUpSeikaku come before any row of
			// KentikuUpKenkyu.
			for(k=0; k<150; k++) Io(KentikuUpSeikaku[k]);
			for(k=0; k<150; k++) Io(KentikuUpKenkyu[k]);
			Io(ref SysZyuminName);
			Io(ref SysZyuminFace);
			Io(ref SysZyuminBody);
			Io(ref SysZyuminKentikuPoint);
			Io(ref SysZyuminJob);
			Io(ref SysZyuminWalkItem);
			Io(ref SysZyuminWalkLong);
			Io(SysZyuminHaveCar);
			Io(SysZyuminPara);
			Io(SysZyuminKizyunPara);
		}

		/// <summary>
		/// Unlike TransferSys, many items here are conditional: counts and enabled flags read
		/// earlier in the same pass decide how many later items follow, so reordering two lines
		/// changes which stored value each field receives.
		/// </summary>
		private static void TransferSave() {
			int i1, i2;
			Io(ref SaveVersion);
			Io(ref ZaibatuName);
			Io(ref TimeDay);
			Io(ref SetDrawWall);
			Io(HelpTalk);
			Io(NewsTalk);
			Io(EventCall);
			Io(ref EventMax);
			// The three event arrays are interleaved per index: mode, temp and temp2 of slot 0,
			// then those of slot 1, and so on.
			for(i1=0; i1<AppData.SYSSAVEI_END; i1++) {
				Io(ref EventMode[i1]);
				Io(ref EventTemp[i1]);
				Io(ref EventTemp2[i1]);
			}
			Io(ref NewsMax);
			// The NewsMax just read bounds this loop; entries from NewsMax up to 63 are neither
			// written nor overwritten on read.
			for(i1=0; i1<NewsMax; i1++) {
				Io(ref NewsTitle[i1]);
				Io(ref NewsHonbun[i1]);
				Io(ref NewsDay[i1]);
				Io(ref NewsMode[i1]);
			}
			Io(ref TaikaiMax);
			for(i1=0; i1<TaikaiMax; i1++) {
				// Each tournament's score row is passed whole, followed by its TaikaiKako entry.
				Io(TaikaiTokuten[i1]);
				Io(ref TaikaiKako[i1]);
			}
			Io(ref TaikaiZikkoIndex);
			Io(ref TaikaiZikkoHuman);
			Io(ref TaikaiZikkoStep);
			Io(ref TaikaiZikkoTimeDay);
			Io(ref TaikaiZikkoReport);
			Io(ref TaikaiZikkoBillIndex);
			Io(ref SysZyuminOn);
			Io(ref ItemDevNow);
			Io(ref ItemDevMax);
			Io(ref ItemDevIndex);
			// This loop always covers all ItemMax (100) slots, with the enabled flag and the held
			// count interleaved, whatever any count says.
			for(i1=0; i1<ItemMax; i1++) {
				Io(ref ItemEnabled[i1]);
				Io(ref ItemHave[i1]);
			}
			Io(ref BillMax);
			// All BillMax enabled flags come before any bill's details, so on read the whole flag
			// list is known before the detail loop picks the slots to fill. For example, BillMax 3
			// with flags 1, 0, 2 stores three flags, then the details of slots 0 and 2 only.
			for(i1=0; i1<BillMax; i1++) Io(ref BillEnabled[i1]);
			for(i1=0; i1<BillMax; i1++) {
				// Only values above zero count as enabled; a flag of zero or below skips every
				// detail field of the slot.
				if(BillEnabled[i1] <= 0) continue;
				Io(ref BillName[i1]);
				Io(ref BillPointX[i1]);
				Io(ref BillPointY[i1]);
				Io(ref BillTime[i1]);
				Io(ref BillRieki[i1]);
				Io(ref BillUriage[i1]);
				Io(ref BillTimeDay[i1]);
				Io(ref BillKentiku[i1]);
				Io(ref BillObjec[i1]);
				Io(ref BillHuman[i1]);
				Io(ref BillMeet[i1]);
				Io(ref BillKouzi[i1]);
				Io(ref BillItemKaisu[i1]);
				Io(ref BillGraph[i1]);
				Io(ref BillWaitMax[i1]);
				Io(ref BillRaikyaku[i1]);
				Io(ref BillBonus[i1]);
				Io(ref BillPlusObjecMax[i1]);
				// The BillPlusObjecMax read just above bounds this row, so it must not exceed
				// PLUS_CAP (16).
				for(i2=0; i2<BillPlusObjecMax[i1]; i2++) Io(ref BillPlusObjec[i1][i2]);
				Io(ref BillInNow[i1]);
				Io(ref BillInMax[i1]);
				// This bound comes from SenmonMax in the system save, not from this file; if it
				// differs between writing and reading, every later item shifts.
				for(i2=0; i2<SenmonMax; i2++) Io(ref BillSenmon[i1][i2]);
			}
			Io(ref ObjecMax);
			Io(ref ObjecIndex);
			// Objects follow the same scheme as bills: all ObjecMax flags first, then details only
			// for slots whose flag is above zero.
			for(i1=0; i1<ObjecMax; i1++) Io(ref ObjecEnabled[i1]);
			for(i1=0; i1<ObjecMax; i1++) {
				if(ObjecEnabled[i1] <= 0) continue;
				Io(ref ObjecHanten[i1]);
				Io(ref ObjecUpDown[i1]);
				Io(ref ObjecHuman[i1]);
				Io(ref ObjecSyurui[i1]);
				Io(ref ObjecKentiku[i1]);
				Io(ref ObjecBill[i1]);
				Io(ref ObjecX[i1]);
				Io(ref ObjecY[i1]);
				Io(ref ObjecCX[i1]);
				Io(ref ObjecCY[i1]);
				Io(ref ObjecTX[i1]);
				Io(ref ObjecTY[i1]);
				Io(ref ObjecWX[i1]);
				Io(ref ObjecWY[i1]);
				Io(ref ObjecSY[i1]);
				Io(ref ObjecVisible[i1]);
				Io(ref ObjecTakasa[i1]);
				// Each of the 6 Fukidasi slots stores its time first; a time of zero or below ends
				// that slot's record, so such a slot takes one item and its other four fields keep
				// their old values on read.
				for(i2=0; i2<6; i2++) {
					Io(ref ObjecFukidasiTime[i1][i2]);
					if(ObjecFukidasiTime[i1][i2] <= 0) continue;
					Io(ref ObjecFukidasiIndex[i1][i2]);
					Io(ref ObjecFukidasiEndTime[i1][i2]);
					Io(ref ObjecFukidasiNow[i1][i2]);
					Io(ref ObjecFukidasiPlus[i1][i2]);
				}
			}
			Io(ref ZaibatuTikaRank);
			Io(ref ZaibatuZenkaiTikaRank);
			Io(ref ZaibatuZenkaiTikaNedan);
			Io(ref TownIndex);
			Io(ref TownScale);
			Io(ref TownRocket);
			// These three 4-element arrays are interleaved by index.
			for(i1=0; i1<4; i1++) {
				Io(ref TownPlusPara[i1]);
				Io(ref KenkyuPoint[i1]);
				Io(ref KenkyuPointMax[i1]);
			}
			Io(ref BirdMax);
			// The loop runs over BirdEnabled.Length (8), not BirdMax; each slot stores its flag
			// and, when the flag is above zero, ten more fields.
			for(i1=0; i1<BirdEnabled.Length; i1++) {
				Io(ref BirdEnabled[i1]);
				if(BirdEnabled[i1] <= 0) continue;
				Io(ref BirdObjec[i1]);
				Io(ref BirdGraph[i1]);
				Io(ref BirdDegree[i1]);
				Io(ref BirdX[i1]);
				Io(ref BirdY[i1]);
				Io(ref BirdPX[i1]);
				Io(ref BirdPY[i1]);
				Io(ref BirdMode[i1]);
				Io(ref BirdTime[i1]);
				Io(ref BirdSpeed[i1]);
			}
			// Clouds have no enabled flag, so all 8 slots are always stored in full.
			for(i1=0; i1<CloudX.Length; i1++) {
				Io(ref CloudX[i1]);
				Io(ref CloudY[i1]);
				Io(ref CloudMode[i1]);
				Io(ref CloudRain[i1]);
				Io(ref CloudTakasaY[i1]);
			}
			Io(ref ZaibatuKenMax);
			Io(ref ZaibatuClear);
			Io(ref Shikin);
			// SyusiList has 7 × 2 rows, each passed whole at its own row length.
			for(i1=0; i1<7; i1++) {
				for(i2=0; i2<2; i2++) Io(SyusiList[i1][i2]);
			}
			Io(ref YTime);
			Io(ref YTemp);
			Io(ref CameraX);
			Io(ref CameraY);
			Io(ref PointX);
			Io(ref PointY);
			Io(ref PointerIndex);
			Io(ref PointerTime);
			Io(ref PointerX);
			Io(ref PointerY);
			Io(ref PointerZenkaiX);
			Io(ref PointerZenkaiY);
			Io(ref PointerTimeHuman);
			Io(ref KenkyuIndex);
			Io(ref KenkyuNow);
			Io(ref JobChosenMax);
			// SenmonMax and KentikuMax bound these loops as well, which ties this part of the
			// layout to the system save too.
			for(i1=0; i1<SenmonMax; i1++) Io(ref SenmonPointList[i1]);
			for(i1=0; i1<KentikuMax; i1++) {
				Io(ref KentikuEnabled[i1]);
				Io(ref KentikuBillMax[i1]);
				Io(ref KentikuRieki[i1]);
				Io(ref KentikuShihon[i1]);
				Io(ref KentikuNumber[i1]);
				Io(ref KentikuTimeKenkyu[i1]);
			}
			Io(ref CameraZenkaiX);
			Io(ref CameraZenkaiY);
			Io(ref IzyuNow);
			Io(ref IzyuMax);
			Io(ref IzyuTime);
			Io(IzyuList);
			Io(ref JobMax);
			for(i1=0; i1<JobMax; i1++) {
				Io(ref JobEnabled[i1]);
				Io(ref JobSkill[i1]);
				Io(ref JobBill[i1]);
			}
			// Only resident 0 has its name, face and body stored here. For newer saves, the names
			// of residents 1 to ZyuminMax - 1 follow at the very end; the faces and bodies of the
			// others are never stored.
			Io(ref ZyuminName[0]);
			Io(ref ZyuminFace[0]);
			Io(ref ZyuminBody[0]);
			// All ZyuminMax (100) residents are stored whatever their enabled flag; within a row,
			// the current and base parameters alternate entry by entry.
			for(i1=0; i1<ZyuminMax; i1++) {
				Io(ref ZyuminEnabled[i1]);
				Io(ref ZyuminHuman[i1]);
				Io(ref ZyuminJobIndex[i1]);
				for(i2=0; i2<ZyuminParaNow_[i1].Length; i2++) {
					Io(ref ZyuminParaNow_[i1][i2]);
					Io(ref ZyuminParaMoto[i1][i2]);
				}
			}
			// Each meet slot carries its own flag just before its data, unlike bills and objects,
			// where all flags come first.
			for(i1=0; i1<MeetEnabled.Length; i1++) {
				Io(ref MeetEnabled[i1]);
				if(MeetEnabled[i1] <= 0) continue;
				Io(ref MeetMode[i1]);
				Io(ref MeetTime[i1]);
				Io(ref MeetFirstTime[i1]);
				Io(ref MeetHumanNow[i1]);
				Io(ref MeetHumanMax[i1]);
				// MeetHumanMax bounds both lists and must stay within MEET_CAP (32); MeetHumanNow
				// is stored but used as no bound.
				for(i2=0; i2<MeetHumanMax[i1]; i2++) {
					Io(ref MeetHumanNowList[i1][i2]);
					Io(ref MeetHumanMaxList[i1][i2]);
				}
				Io(ref MeetBill[i1]);
				Io(ref MeetNextKigae[i1]);
			}
			for(i1=0; i1<GyoretuEnabled.Length; i1++) {
				Io(ref GyoretuEnabled[i1]);
				if(GyoretuEnabled[i1] <= 0) continue;
				Io(ref GyoretuMax[i1]);
				Io(ref GyoretuRyoko[i1]);
				// GyoretuMax bounds the members and must stay within MEET_CAP (32), while the
				// Visible, X, Y and Anime columns always cover the row length of GyoretuVisible[0]
				// (8) for each enabled slot.
				for(i2=0; i2<GyoretuMax[i1]; i2++) Io(ref GyoretuHuman[i1][i2]);
				for(i2=0; i2<GyoretuVisible[0].Length; i2++) {
					Io(ref GyoretuVisible[i1][i2]);
					Io(ref GyoretuX[i1][i2]);
					Io(ref GyoretuY[i1][i2]);
					Io(ref GyoretuAnime[i1][i2]);
				}
			}
			Io(ref HumanMax);
			Io(ref HumanIndex);
			// Humans use the same two-pass scheme as bills: HumanMax flags first, then details for
			// slots whose flag is above zero.
			for(i1=0; i1<HumanMax; i1++) Io(ref HumanEnabled[i1]);
			for(i1=0; i1<HumanMax; i1++) {
				if(HumanEnabled[i1] <= 0) continue;
				Io(ref HumanDegree[i1]);
				Io(ref HumanWalkLong[i1]);
				Io(ref HumanGoalLong[i1]);
				Io(ref HumanTime[i1]);
				Io(ref HumanStop[i1]);
				Io(ref HumanActionMode[i1]);
				Io(ref HumanActionTime[i1]);
				Io(ref HumanAnime[i1]);
				Io(ref HumanTempAnime[i1]);
				Io(ref HumanGyoretu[i1]);
				Io(ref HumanX[i1]);
				Io(ref HumanY[i1]);
				Io(ref HumanHome[i1]);
				Io(ref HumanBill[i1]);
				Io(ref HumanBillMode[i1]);
				Io(ref HumanBillData[i1]);
				Io(ref HumanNextFuki[i1]);
				Io(ref HumanNextBill[i1]);
				Io(ref HumanMode[i1]);
				Io(ref HumanChokin[i1]);
				Io(ref HumanJobChange[i1]);
				Io(ref HumanZyumin[i1]);
				Io(ref HumanGraph[i1]);
				Io(ref HumanBillWaitCount[i1]);
				Io(ref HumanBillMax[i1]);
				Io(ref HumanFace_[i1]);
				Io(ref HumanKigae[i1]);
				Io(ref HumanObjec[i1]);
				Io(ref HumanTanka[i1]);
				Io(ref HumanBonus[i1]);
				// The rows of HumanByte, HumanHaveCar and HumanRireki are passed whole, each at
				// its row length.
				Io(HumanByte[i1]);
				Io(ref HumanMeetHost[i1]);
				Io(ref HumanMeetWait[i1]);
				Io(ref HumanChangeTime[i1]);
				Io(ref HumanGoMeet[i1]);
				Io(HumanHaveCar[i1]);
				Io(HumanRireki[i1]);
				Io(ref HumanCarIndex[i1]);
				Io(ref HumanCarYoyaku[i1]);
				Io(ref HumanCarCount[i1]);
				Io(ref HumanWalkPItem[i1]);
				Io(ref HumanPNow[i1]);
				Io(ref HumanPMax[i1]);
				Io(ref HumanNarabuLock[i1]);
				Io(ref HumanNarabuIndex[i1]);
				Io(ref HumanNarabuDirec[i1]);
				Io(ref HumanNarabuNon[i1]);
				Io(ref HumanLastPX[i1]);
				Io(ref HumanLastPY[i1]);
				Io(ref HumanZenkaiPointX[i1]);
				Io(ref HumanZenkaiPointY[i1]);
				// Only the first HumanPMax points are stored, with X and Y interleaved; HumanPMax
				// is transferred a few items earlier in the same record.
				for(i2=0; i2<HumanPMax[i1]; i2++) {
					Io(ref HumanPX[i1][i2]);
					Io(ref HumanPY[i1][i2]);
				}
				Io(ref HumanZX[i1]);
				Io(ref HumanZY[i1]);
				Io(ref HumanPet[i1]);
				Io(ref HumanHavePet[i1]);
				Io(ref HumanMountX[i1]);
				Io(ref HumanMountY[i1]);
				Io(ref HumanMountAnime[i1]);
				Io(ref HumanMountZY[i1]);
				Io(ref HumanRoadCancel[i1]);
			}
			Io(ref MapMaxX);
			Io(ref MapMaxY);
			// The map grid is walked column by column, and each cell stores index, height and data
			// in turn; the inclusive bounds make it (MapMaxX + 1) × (MapMaxY + 1) cells.
			for(i1=0; i1<MapMaxX+1; i1++) {
				for(i2=0; i2<MapMaxY+1; i2++) {
					Io(ref MapIndex[i1][i2]);
					Io(ref MapTakasa[i1][i2]);
					Io(ref MapData[i1][i2]);
				}
			}
			for(i1=0; i1<TownKakoKokudaka.Length; i1++) {
				Io(ref TownKakoKokudaka[i1]);
				Io(ref TownKakoUriage[i1]);
			}
			Io(ref YatinKyonenMax);
			Io(ref YatinMax);
			// Both bounds come from the array itself: BalanceKenkyuPlus.Length outer entries and
			// BalanceKenkyuPlus[0].Length inner entries, each innermost row passed whole.
			for(i1=0; i1<BalanceKenkyuPlus.Length; i1++) {
				for(i2=0; i2<BalanceKenkyuPlus[0].Length; i2++) Io(BalanceKenkyuPlus[i1][i2]);
			}
			Io(ref GameSpeed);
			// KentikuMax, JobMax and TaikaiMax bound these discovery lists, while ItemHakkenNew is
			// stored in full.
			for(i1=0; i1<KentikuMax; i1++) Io(ref KentikuHakkutuNew[i1]);
			for(i1=0; i1<JobMax; i1++) Io(ref JobHakkenNew[i1]);
			Io(ItemHakkenNew);
			for(i1=0; i1<TaikaiMax; i1++) {
				Io(ref TaikaiEnabled[i1]);
				Io(ref TaikaiHakkenNew[i1]);
			}
			for(i1=0; i1<KentikuMax; i1++) Io(ref KentikuHakkenNew[i1]);
			Io(ref ItemKigaeTimeDay);
			Io(ref ItemKigaeFace);
			Io(ref ItemKigaeBody);
			// Resident names 1 to 99 exist only from version 105 on. Reading a version 104 file
			// stops after ItemKigaeBody and leaves those names untouched. A write checks the
			// in-memory SaveVersion, so saving with a value below 105 leaves the names out.
			if(SaveVersion >= 105) {
				for(i1=1; i1<ZyuminMax; i1++) Io(ref ZyuminName[i1]);
			}
		}
	}
}
