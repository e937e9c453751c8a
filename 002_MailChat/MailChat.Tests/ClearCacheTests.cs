/*
 * Tests the local database and cache clearing: creating the database twice, reading every value
 * stored under a setting key, rolling back a failed transaction, emptying cache folders through
 * Sound, and formatting byte sizes. Each database test uses a fresh Guid-based key, so rows left
 * by earlier runs don't affect results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using MailChat;
using Xunit;

public class ClearCacheTests
{
    /// <summary>
    /// Reads all values of a key inside its own serializable runMC transaction and returns them
    /// once the action has run.
    /// </summary>
    private static List<string> Values(string key)
    {
        List<string> values = null;
        DatabaseManager.shared().runMC(IsolationLevel.Serializable, tmm => values = DataSetting.shared().GetsValueSetting(key, tmm), DateTime.MaxValue);
        return values;
    }

    [Fact]
    public void DatabaseIsMadeOnceWithItsVersionRow()
    {
        ProjectHelper.InitMCFactory();
        // Calling it a second time must neither create the database again nor duplicate its info
        // rows.
        ProjectHelper.InitMCFactory();
        Assert.True(Directory.Exists(ProjectHelper.FilePath));

        long rows = 0;
        object version = null;
        DatabaseManager.shared().runMC(IsolationLevel.Serializable, tmm =>
        {
            rows = (long)tmm.CreateCommand("SELECT COUNT(*) FROM info").ExecuteScalar();
            version = tmm.CreateCommand("SELECT value FROM info WHERE key = $p0", (int)MCDBInfoKey.key_Version).ExecuteScalar();
        }, DateTime.MaxValue);

        Assert.Equal(2, rows);
        Assert.Equal("1", version);
    }

    [Fact]
    public void GetsValueSettingReturnsEveryValueOfItsKeyOnly()
    {
        string key = "test.gets." + Guid.NewGuid();
        DatabaseManager.shared().runMC(IsolationLevel.Serializable, tmm =>
        {
            // Two rows share the key and a third uses a longer key that starts with it, so only an
            // exact key match returns a and b.
            tmm.Execute("INSERT INTO setting (key, value) VALUES ($p0, 'a'), ($p0, 'b'), ($p1, 'c')", key, key + ".other");
        }, DateTime.MaxValue);

        Assert.Equal(new[] { "a", "b" }, Values(key));
    }

    [Fact]
    public void FailedActionRollsBack()
    {
        string key = "test.rollback." + Guid.NewGuid();
        Assert.Throws<InvalidOperationException>(() => DatabaseManager.shared().runMC(IsolationLevel.Serializable, tmm =>
        {
            DataSetting.shared().SetValueSetting(key, "x", tmm);
            throw new InvalidOperationException();
        }, DateTime.MaxValue));

        // The exception escapes runMC, and the value written before it is gone.
        Assert.Empty(Values(key));
    }

    [Fact]
    public void RemovalEmptiesCheckedFoldersAndLeavesOthers()
    {
        string root = Path.Combine(Path.GetTempPath(), "mc-clear-" + Guid.NewGuid());
        string image = Path.Combine(root, "image");
        string file = Path.Combine(root, "file");
        string kept = Path.Combine(root, "kept");
        Directory.CreateDirectory(Path.Combine(image, "thumb"));
        Directory.CreateDirectory(Path.Combine(file, "sub"));
        Directory.CreateDirectory(kept);
        File.WriteAllText(Path.Combine(image, "a.png"), "a");
        File.WriteAllText(Path.Combine(image, "thumb", "b.png"), "b");
        File.WriteAllText(Path.Combine(file, "sub", "c.txt"), "c");
        File.WriteAllText(Path.Combine(kept, "d.txt"), "d");

        // With false, one of the two image files is expected to remain.
        Sound.removePath(image, false);
        Assert.Single(Directory.GetFiles(image, "*", SearchOption.AllDirectories));

        int removed = Sound.doRemovePath(new List<string> { image, file, Path.Combine(root, "missing") });

        // Of the three paths, only the two existing folders are counted; the missing one is
        // skipped without error.
        Assert.Equal(2, removed);
        Assert.Empty(Directory.GetFiles(image, "*", SearchOption.AllDirectories));
        Assert.Empty(Directory.GetFiles(file, "*", SearchOption.AllDirectories));
        Assert.True(File.Exists(Path.Combine(kept, "d.txt")));
        Directory.Delete(root, true);
    }

    [Fact]
    public void SizeStringMCPicksTheUnit()
    {
        Assert.Equal("512B", 512L.SizeStringMC(true));
        // 1536 bytes is 1.5 KB; formatting the expected number with the same 0.00 pattern keeps
        // its decimal separator in step with the current culture.
        Assert.Equal((1.5).ToString("0.00") + "KB", 1536L.SizeStringMC(true));
        Assert.Equal((5.0).ToString("0.00") + "MB", (5L * 1024 * 1024).SizeStringMC(true));
    }
}
