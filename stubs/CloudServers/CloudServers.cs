// Stand-in for the servers behind the phone plugin's cloud store and the Cloud library: with a file
// (the example's --cloud) their data outlives a run. One entry a line, "slot N DATA" or
// "block DATA", the bytes in base64.
using System;
using System.Collections.Generic;
using System.IO;
using AndroidPlugin;
using Cloud;

public static class CloudServers {
	// Null keeps the cloud in memory only.
	public static string Path;

	// What the two stand-ins hold is replaced by the file's content.
	public static void Read() {
		if (Path == null) return;
		GameServices.AppState.store.Clear();
		CloudSync.stored = null;
		if (!File.Exists(Path)) return;
		foreach (string line in File.ReadAllLines(Path)) {
			string[] part = line.Split(' ');
			byte[] data = Convert.FromBase64String(part[part.Length - 1]);
			if (part[0] == "block") CloudSync.stored = data;
			else GameServices.AppState.store[int.Parse(part[1])] = data;
		}
	}

	public static void Write() {
		if (Path == null) return;
		List<string> lines = new List<string>();
		foreach (KeyValuePair<int, byte[]> e in GameServices.AppState.store)
			lines.Add("slot " + e.Key + " " + Convert.ToBase64String(e.Value));
		if (CloudSync.stored != null) lines.Add("block " + Convert.ToBase64String(CloudSync.stored));
		File.WriteAllLines(Path, lines);
	}
}
