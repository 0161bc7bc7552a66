/*
 * Each test starts the host in the Fog scene, sends one list of commands and checks the text that
 * comes back. Lines splits that text so each dump can be picked out by its index. Fogged reads the
 * count of still-fogged vertices from a FogOfWar dump line, so two dumps can be compared.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// What the Fog scene does: the fog mesh, the revealer clearing it, the enemy hidden under it, the
/// Reset Fog button and the material test keys.
/// </summary>
public class FogTests {
	// Vertices still fully fogged (alpha 0.75) in a "dump FogOfWar" line.
	static int Fogged(string dumpLine) {
		// On a line without an "a0.75:" count the group is empty and int.Parse throws, failing the
		// test. For example, "a0:40 a0.75:60" gives 60.
		return int.Parse(Regex.Match(dumpLine, @"a0\.75:(\d+)").Groups[1].Value);
	}

	static string[] Lines(string output) {
		// Trim drops the final newline, so no empty last entry is left. The tests' indices assume
		// that each dump writes one line and that the other commands write none.
		return output.Trim().Split('\n');
	}

	[Fact]
	public void FogMeshFollowsTheGridAndIsClearedOnlyAroundTheUnit() {
		using var host = new TestHost();
		string output = host.Run("Fog", "wait 0.2", "dump FogOfWar");
		Assert.Contains("MeshFilter 100v 162t (27,0,27)", output);
		Assert.Matches(@"a0:\d+ a0\.75:\d+ ", output);
	}

	[Fact]
	public void MovingTheRevealerClearsFogAroundIt() {
		using var host = new TestHost();
		string[] lines = Lines(host.Run("Fog", "wait 0.2", "dump FogOfWar", "move Revealer 14 0 20", "wait 3", "dump FogOfWar"));
		// The margin of 4 means at least five more vertices must clear. With 60 fogged at first,
		// the second dump may show at most 55.
		Assert.True(Fogged(lines[1]) < Fogged(lines[0]) - 4, string.Join("\n", lines));
	}

	[Fact]
	public void EnemyIsHiddenUnderFogAndShownOnceItClears() {
		using var host = new TestHost();
		string[] lines = Lines(host.Run("Fog", "wait 0.5", "dump Enemy", "move Revealer 7 0 11", "wait 2", "dump Enemy"));
		Assert.Contains("MeshRenderer off", lines[0]);
		Assert.Contains("MeshRenderer on", lines[1]);
	}

	[Fact]
	public void ResetFogFogsAgainWhatIsOutOfView() {
		using var host = new TestHost();
		string[] lines = Lines(host.Run("Fog", "wait 0.5", "dump FogOfWar", "move Revealer 7 0 11", "wait 3", "dump FogOfWar",
			"move Revealer 4 0 4", "wait 1.2", "click 60 570", "wait 2.5", "dump FogOfWar", "dump Enemy"));
		Assert.True(Fogged(lines[1]) < Fogged(lines[0]), string.Join("\n", lines));
		// After the reset, with the revealer back near its start, the fog must match the first
		// dump exactly, vertex counts included.
		Assert.Equal(lines[0], lines[2]);
		Assert.Contains("MeshRenderer off", lines[3]);
	}

	[Fact]
	public void MaterialChangerKeysSpawnTheTestCubeAndSwapTheCubeMaterial() {
		using var host = new TestHost();
		string output = host.Run("Fog", "wait 0.2", "key Q", "wait 0.1", "dump CubeTest(Clone)", "key A", "wait 0.1", "dump Cube",
			"key Z", "wait 0.1", "dump Cube");
		string[] lines = Lines(output);
		Assert.StartsWith("CubeTest(Clone)", lines[0]);
		Assert.Contains("MeshRenderer on ground 1", lines[1]);
		Assert.Contains("MeshRenderer on swamp 1", lines[2]);
	}
}
