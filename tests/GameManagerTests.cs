/*
 * Tests GameManager's status switch on a bare boot object that carries GameManager, ResultManager
 * and SoundManager, each test with its own temporary save folder. Each test calls ChangeTask, or
 * ChangeStatusEnd on the current state manager, and then reads CrrentStateManager, LastStatus and
 * CurrentStatus. The constructor sets Application.persistentDataPath and resets the engine before
 * it adds the components, and it runs one frame so that Start has already reached Signature.
 * Dispose deactivates and destroys the boot object, runs a frame and deletes the folder.
 */
using System;
using System.IO;
using MiviTra;
using UnityEngine;
using Xunit;

/// <summary>
/// GameManager's screen switch, driven frame by frame on the stand-in with only the boot object.
/// </summary>
public class GameManagerTests : IDisposable
{
    private const float Frame = 1f / 60f;
    private readonly string _dataPath;
    private readonly GameObject _boot;
    private readonly GameManager _gameManager;

    public GameManagerTests()
    {
        // A fresh GUID-named folder for each test instance keeps one test's saves out of the next.
        // Dispose deletes it recursively.
        _dataPath = Path.Combine(Path.GetTempPath(), "GameManagerTests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(_dataPath);
        // The path is set before the managers are added, so any save they read or write during
        // Awake or Start lands in this folder.
        Application.persistentDataPath = _dataPath;
        Engine.Reset();

        _boot = new GameObject("Boot");
        _gameManager = _boot.AddComponent<GameManager>();
        _boot.AddComponent<ResultManager>();
        _boot.AddComponent<SoundManager>();
        // Start goes to the first status, Signature.
        Engine.RunFrame(Frame);
    }

    public void Dispose()
    {
        _boot.SetActive(false);
        // Unity applies Destroy at the end of a frame, so one frame is run before the folder is
        // removed.
        UnityEngine.Object.Destroy(_boot);
        Engine.RunFrame(Frame);
        Directory.Delete(_dataPath, true);
    }

    [Fact]
    public void RepeatedChangeTaskDoesNothing()
    {
        _gameManager.ChangeTask(GameManager.GameStatus.Debug);
        var debugManager = _gameManager.CrrentStateManager;
        _gameManager.ChangeTask(GameManager.GameStatus.Debug);

        Assert.IsType<DebugManager>(debugManager);
        Assert.Same(debugManager, _gameManager.CrrentStateManager);
        // LastStatus is still Signature. If the second Debug call had switched again, Debug would
        // be the last status.
        Assert.Equal(GameManager.GameStatus.Signature, _gameManager.LastStatus);
    }

    [Fact]
    public void OldManagerIsTidiedBeforeTheNewOneIsSetUp()
    {
        // Putting the recording manager in place by hand lets the test see whether ChangeTask
        // calls Tidy before it replaces CrrentStateManager.
        var old = new RecordingManager(_gameManager);
        _gameManager.CrrentStateManager = old;

        _gameManager.ChangeTask(GameManager.GameStatus.Debug);

        Assert.True(old.TidiedWhileCurrent);
        Assert.IsType<DebugManager>(_gameManager.CrrentStateManager);
        Assert.Equal(GameManager.GameStatus.Signature, _gameManager.LastStatus);
        Assert.Equal(GameManager.GameStatus.Debug, _gameManager.CurrentStatus);
    }

    [Fact]
    public void TitleEndOnFirstRunGoesToOpeningDemoThenSelect()
    {
        _gameManager.ChangeTask(GameManager.GameStatus.Title);
        _gameManager.CrrentStateManager.ChangeStatusEnd();
        Engine.RunFrame(Frame);

        Assert.IsType<OpeningDemoManager>(_gameManager.CrrentStateManager);
        // LastStatus names the status just left, Title, not Signature from the boot.
        Assert.Equal(GameManager.GameStatus.Title, _gameManager.LastStatus);

        // The demo's end goes to the status the title queued.
        _gameManager.CrrentStateManager.ChangeStatusEnd();

        Assert.IsType<SelectManager>(_gameManager.CrrentStateManager);
        Assert.Equal(GameManager.GameStatus.OpeningDemo, _gameManager.LastStatus);
        // When the demo ends, the user is marked as having seen it. The next test sets the same
        // mark beforehand with ViewOpeningDemo.
        Assert.True(ResultManager.Instance.MiviTraUser.UserInformation.SeeOpningDemo);
    }

    [Fact]
    public void TitleEndOnLaterRunGoesStraightToSelect()
    {
        ResultManager.Instance.MiviTraUser.ViewOpeningDemo();

        _gameManager.ChangeTask(GameManager.GameStatus.Title);
        _gameManager.CrrentStateManager.ChangeStatusEnd();
        Engine.RunFrame(Frame);

        Assert.IsType<SelectManager>(_gameManager.CrrentStateManager);
        Assert.Equal(GameManager.GameStatus.Title, _gameManager.LastStatus);
    }

    private class RecordingManager : IStateManager
    {
        private readonly GameManager _gameManager;

        public bool TidiedWhileCurrent;

        public RecordingManager(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void Setup()
        {
        }

        public void Execute()
        {
        }

        public void Tidy()
        {
            // This is true only if GameManager still pointed at this manager when Tidy ran, which
            // proves Tidy came before the swap.
            TidiedWhileCurrent = _gameManager.CrrentStateManager == this;
        }

        public void ChangeStatusEnd()
        {
        }
    }
}
