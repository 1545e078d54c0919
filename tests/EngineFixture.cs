using System;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test starts from an empty engine, empty PlayerPrefs and the host's scene table.
public abstract class GameTest : IDisposable
{
    static bool registered;

    protected GameTest()
    {
        if (!registered)
        {
            SceneTable.Register();
            registered = true;
        }
        Engine.Output = line => { };
        Engine.Reset();
    }

    public virtual void Dispose() => Engine.Reset();
}
