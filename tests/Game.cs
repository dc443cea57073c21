// Starts the program once per test run on an empty record store, as the engine would.
using System.IO;
using main;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game {
	static bool booted_;

	public static AppData Boot() {
		if(!booted_) {
			foreach(string dir in new[] { bririlin.unity.io.RecordStore.folder_, bririlin.unity.iOSsupport.RecordUtil.folder_ })
				if(Directory.Exists(dir)) Directory.Delete(dir, true);
			Main.Start();
			Main.Frame();
			booted_ = true;
		}
		return AppData.GetInstance();
	}

	/** A placeholder resource file as the server stand-in serves it. */
	public static byte[] ServedFile(string name) {
		string dir = System.AppContext.BaseDirectory;
		while(!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
		return File.ReadAllBytes(Path.Combine(dir, "stubs", "server", "data", name + ".dat"));
	}
}
