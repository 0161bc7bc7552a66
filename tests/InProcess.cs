using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of the in-process rule tests. Before each test: a fresh engine, a fresh profile folder
/// (UNITY_PERSISTENT_DATA_PATH), no cached profile, a store that answers unpaid and a fixed seed.
/// </summary>
public abstract class InProcess : IDisposable {
	protected readonly string DataPath = Directory.CreateTempSubdirectory("minefield-rules").FullName;

	protected InProcess() {
		Engine.Reset();
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
		ForgetProfile();
		InAppStore.AnswerPaid = false;
		UnityEngine.Random.seed = 1;
	}

	/// <summary>
	/// Drops PlayerInfo's cached profile, so the next use reads player.xml again.
	/// </summary>
	protected static void ForgetProfile() {
		typeof(PlayerInfo).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>
	/// The host's Game2 scene at a campaign level, run for half a second.
	/// </summary>
	protected static void LoadGame(int level) {
		PlayerInfo.instance.currentLevel = level;
		Engine.Reset();
		Scenes.RegisterAll();
		Engine.LoadScene("Game2");
		Engine.Run(0.5f);
	}

	public void Dispose() {
		Engine.Reset();
		Directory.Delete(DataPath, true);
	}
}
