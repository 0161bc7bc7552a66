using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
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

	/// <summary>
	/// A profile made by a first start, then changed: "name=value" sets an element or attribute,
	/// "passed=N" passes levels 0..N-1 with 100 points each and opens level N, "tutorials=seen" marks
	/// every tutorial seen.
	/// </summary>
	public TestHost Profile(params string[] changes) {
		Run("Menu", "wait 0.1");
		foreach (string change in changes) {
			string[] kv = change.Split('=');
			if (kv[0] == "passed") {
				int n = int.Parse(kv[1]);
				Edit(@"<levelNumber>(\d+)</levelNumber>\s*<state>\w+</state>\s*<score>0</score>", m => {
					int i = int.Parse(m.Groups[1].Value);
					return "<levelNumber>" + i + "</levelNumber><state>" + (i < n ? "ePassed" : i == n ? "eOpen" : "eClosed")
						+ "</state><score>" + (i < n ? 100 : 0) + "</score>";
				});
				Edit(@"<lastComplete>-?\d+</lastComplete>", "<lastComplete>" + (n - 1) + "</lastComplete>");
			} else if (change == "tutorials=seen") {
				Edit("<boolean>false</boolean>", "<boolean>true</boolean>");
			} else if (Saved().Contains("<" + kv[0] + ">")) {
				Edit("<" + kv[0] + ">[^<]*<", "<" + kv[0] + ">" + kv[1] + "<");
			} else {
				Edit(" " + kv[0] + "=\"[^\"]*\"", " " + kv[0] + "=\"" + kv[1] + "\"");
			}
		}
		return this;
	}

	/// <summary>
	/// The saved profile, player.xml.
	/// </summary>
	public string Saved() {
		return File.ReadAllText(Path.Combine(DataPath, "player.xml"));
	}

	/// <summary>
	/// Rewrites the saved profile, each match of the pattern replaced.
	/// </summary>
	public void Edit(string pattern, string replacement) {
		Edit(pattern, m => m.Result(replacement));
	}

	public void Edit(string pattern, MatchEvaluator replacement) {
		File.WriteAllText(Path.Combine(DataPath, "player.xml"), Regex.Replace(Saved(), pattern, replacement, RegexOptions.Singleline));
	}

	public void Dispose() {
		Directory.Delete(DataPath, true);
	}
}
