// Stand-in for Unity's LiveTune remote tuning service (Unity.LiveTune), whose server can't be had:
// the configuration comes from the JSON file that the environment variable LIVETUNE_CONFIG names,
// else from the defaults passed in; snapshots are only logged.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Unity.LiveTune
{
	public static class LiveTune
	{
		public enum Endpoint
		{
			Production
		}

		/// <summary>
		/// Hands the configuration to the handler with whether it is the baseline (the defaults)
		/// and the segment's name (the file's name, or "default").
		/// </summary>
		public static void Init(string buildVersion, bool persistentData, object defaultConfig, Action<string, bool, string> configurationHandler, Endpoint endpoint) {
			string path = Environment.GetEnvironmentVariable("LIVETUNE_CONFIG");
			if (!string.IsNullOrEmpty(path)) {
				configurationHandler(File.ReadAllText(path), false, Path.GetFileName(path));
			}
			else {
				configurationHandler(JsonSerializer.Serialize(defaultConfig, defaultConfig.GetType(), new JsonSerializerOptions { IncludeFields = true }), true, "default");
			}
		}

		public static void StartTimedSnapshot(string name, uint durationSeconds) {
			Debug.Log("LiveTune snapshot started: " + name + " for " + durationSeconds + " s");
		}

		public static void EndSnapshot() {
			Debug.Log("LiveTune snapshot ended");
		}
	}
}
