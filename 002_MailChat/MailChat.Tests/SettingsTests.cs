/*
 * Round-trips settings through ConfigControl setters and getters. It also checks that the chat
 * file folder is stored under the share.path setting that cache clearing reads, and which dated
 * cache folders are picked for removal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using MailChat;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void NumberSettingSurvivesAFreshRead()
    {
        // Both 101 and 0 must come back unchanged after being stored.
        ConfigControl.SetScreenShotAccuracy(101);
        Assert.Equal(101, ConfigControl.GetScreenShotAccuracy());
        ConfigControl.SetScreenShotAccuracy(0);
        Assert.Equal(0, ConfigControl.GetScreenShotAccuracy());
    }

    [Fact]
    public void ChoiceSettingsSurviveAFreshRead()
    {
        ConfigControl.SetLanguageSelect(SystemLanguageState.ENU);
        ConfigControl.SetOfficeOpenType(OfficeOpenType.OfficeCefSharp);

        Assert.Equal(SystemLanguageState.ENU, ConfigControl.GetLanguageSelect().LanTag);
        // After ENU is chosen, the follow-system label is expected in English.
        Assert.Equal("Follow system", ConfigControl.GetLanguageSelect().FollowSystem);
        Assert.Equal(OfficeOpenType.OfficeCefSharp, ConfigControl.GetOfficeOpenType());
    }

    [Fact]
    public void ChatFileFolderIsWhatTheClearWindowCleans()
    {
        string folder = Path.Combine(Path.GetTempPath(), "mc-share-" + Guid.NewGuid());
        ConfigControl.SetChatFileRecordPath(folder);

        List<string> paths = null;
        DatabaseManager.shared().runMC(IsolationLevel.Serializable, tmm => paths = DataSetting.shared().GetsValueSetting("share.path", tmm), DateTime.MaxValue);

        Assert.Equal(folder, ConfigControl.GetChatFileRecordPath());
        // share.path must hold exactly this one folder.
        Assert.Equal(new[] { folder }, paths);
    }

    [Fact]
    public void FileTypeListsSurviveAFreshRead()
    {
        // An empty list must come back empty, not missing and not holding a blank entry.
        ConfigControl.SetCertificateFileFileTypes(new string[] { });
        ConfigControl.SetImageFileTypes(CtrlsHelper.ImageFileTypes);

        Assert.Empty(ConfigControl.GetCertificateFileFileTypes());
        Assert.Equal(CtrlsHelper.ImageFileTypes, ConfigControl.GetImageFileTypes());
    }

    [Fact]
    public void CacheFoldersOlderThanTheDateArePicked()
    {
        string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mc-cache-" + Guid.NewGuid())).FullName;
        foreach (string name in new[] { "20240101", "20240301", "20240315", "notadate" })
            Directory.CreateDirectory(Path.Combine(root, name));
        // The cutoff is the tested day, formatted as yyyyMMdd after a round trip through
        // ConvertDateTimeInt.
        string before = LxLanHelper.DateTimeToString(LxLanHelper.ConvertDateTimeInt(new DateTime(2024, 3, 15)), "yyyyMMdd");

        var picked = LxLanHelper.GetDirectoryInfos(root, before).Select(d => d.Name).OrderBy(n => n);

        // Folders dated before the cutoff are picked; the folder for the cutoff day itself and the
        // name that is not a date are left out.
        Assert.Equal(new[] { "20240101", "20240301" }, picked);
        Directory.Delete(root, true);
    }
}
