using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one global state: tests run one at a time, each from an empty world with its own save folder
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rpg-tests", Guid.NewGuid().ToString());
    }
}
