using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, the game's level table and a fresh data folder.
public abstract class EngineTest : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Engine.Reset();
		Levels.Fill();
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
	}
}
