using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is static, so test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Points the player data folder at a new temporary folder before any test reads it.
    /// </summary>
    static class TestSetup
    {
        [ModuleInitializer]
        internal static void IsolatePlayerData()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            System.Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
        }
    }
}
