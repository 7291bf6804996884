// Stand-in for the phone plugin: store check, game-services sign-in, cloud state, achievements and leaderboards.
using System.Collections.Generic;
using UnityEngine;

namespace AndroidPlugin {
	public static class Core {
		public static bool amazon;

		public static bool IsAmazon() {
			return amazon;
		}
	}

	public static class GameServices {
		static bool signedIn;

		// Signing in always succeeds here.
		public static void signIn() {
			signedIn = true;
			Host.Record("game services: signed in");
			EventHandler handler = Object.FindObjectOfType<EventHandler>();
			if (handler != null) handler.GameServices_onSignInSucceeded();
		}

		public static void signOut() {
			signedIn = false;
			Host.Record("game services: signed out");
		}

		public static bool isSignedIn() {
			return signedIn;
		}

		public static class AppState {
			public static Dictionary<int, byte[]> store = new Dictionary<int, byte[]>();

			public static void load(int key) {
				byte[] data;
				store.TryGetValue(key, out data);
				Host.Record("cloud load " + key + ": " + (data == null ? "empty" : data.Length + " bytes"));
				EventHandler handler = Object.FindObjectOfType<EventHandler>();
				if (handler != null) handler.GameServices_onStateLoaded(0, key, data);
			}

			public static void resolve(int key, string version, byte[] data) {
				store[key] = data;
				CloudServers.Write();
				Host.Record("cloud resolve " + key + ": " + data.Length + " bytes");
			}

			public static void updateImmediate(int key, byte[] data) {
				store[key] = data;
				CloudServers.Write();
				Host.Record("cloud save " + key + ": " + data.Length + " bytes");
			}
		}

		public static class Achievements {
			public static void show() {
				Host.Record("achievements shown");
			}

			public static void unlock(string id) {
				Host.Record("achievement unlocked " + id);
			}
		}

		public static class Leaderboards {
			public static void showAll() {
				Host.Record("leaderboards shown");
			}

			public static void submitScore(string id, long score) {
				Host.Record("score submitted " + id + " " + score);
			}
		}
	}
}
