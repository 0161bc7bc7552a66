using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program as it starts: the host with a scene and commands on standard input, in a fresh
/// process with its own persistent data folder (the profile), and returns what it printed.
/// </summary>
public sealed class TestHost : IDisposable {
	public readonly string DataPath = Directory.CreateTempSubdirectory("minefield-test").FullName;
	/// <summary>
	/// Settings of the run; the fields and their hazards are drawn from a fixed seed, so each test
	/// plays the same game every time.
	/// </summary>
	public readonly Dictionary<string, string> Env = new Dictionary<string, string> { ["UNITY_RANDOM_SEED"] = "1" };

	/// <summary>
	/// The host's start command for the scene, with this test's profile folder and settings.
	/// </summary>
	public ProcessStartInfo StartInfo(string scene) {
		string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
		var info = new ProcessStartInfo("dotnet", $"\"{host}\" {scene}") {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			WorkingDirectory = DataPath, UseShellExecute = false,
		};
		info.Environment["UNITY_PERSISTENT_DATA_PATH"] = DataPath;
		foreach (var pair in Env) info.Environment[pair.Key] = pair.Value;
		return info;
	}

	public string Run(string scene, params string[] commands) {
		using var process = Process.Start(StartInfo(scene));
		var error = process.StandardError.ReadToEndAsync();
		foreach (string command in commands) process.StandardInput.WriteLine(command);
		process.StandardInput.Close();
		string output = process.StandardOutput.ReadToEnd();
		Assert.True(process.WaitForExit(120000), "the host did not end");
		return output + error.Result;
	}

	public void Dispose() {
		Directory.Delete(DataPath, true);
	}
}
