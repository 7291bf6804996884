// Stand-in for the Cloud library: the data block base, its version, and the driver that uploads and loads it.
using System;
using UnityEngine;

namespace Cloud {
	public abstract class DataBehaviour : MonoBehaviour {
		public abstract int length();
		public abstract void fill(byte[] data, int start);
		public abstract void sync(byte[] data, int start, int size, DataVersion exVersion);
		public abstract void register_onchange(Action onchange);
	}

	public class DataVersion {
	}

	public static class CloudSync {
		// The cloud copy of the attached block.
		public static byte[] stored;
		static DataBehaviour attached;

		// After each change the block is uploaded again.
		public static void Attach(DataBehaviour data) {
			attached = data;
			data.register_onchange(() => {
				byte[] bytes = new byte[data.length()];
				data.fill(bytes, 0);
				stored = bytes;
				CloudServers.Write();
				Host.Record("cloud upload " + bytes.Length + " bytes");
			});
		}

		public static void Load() {
			if (stored == null || attached == null) return;
			Host.Record("cloud download " + stored.Length + " bytes");
			attached.sync(stored, 0, stored.Length, new DataVersion());
		}
	}
}
