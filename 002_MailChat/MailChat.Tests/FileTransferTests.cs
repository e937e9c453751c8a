/*
 * Tests uploads and downloads against a local HTTP file server. xUnit builds a new instance per
 * test, so each test gets its own temp root, a server on a free loopback port, and the file.server
 * setting pointed at that server. Dispose stops the server and deletes the root. Files are
 * uploaded through MCFile and fetched back with HTTP_Download.DownloadFile so their bytes can be
 * compared.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MailChat;
using MailChatControl;
using Xunit;

/// <summary>
/// Runs the file server stand-in on 127.0.0.1 and points the program's server setting at it.
/// </summary>
public class FileTransferTests : IDisposable
{
    private readonly string mRoot = Path.Combine(Path.GetTempPath(), "mc-files-" + Guid.NewGuid());
    private readonly string mPrefix;
    private readonly HttpListener mServer;

    public FileTransferTests()
    {
        mPrefix = "http://127.0.0.1:" + FreePort() + "/";
        mServer = FileServer.Start(mPrefix, Path.Combine(mRoot, "server"));
        UseServer(mPrefix);
    }

    public void Dispose()
    {
        mServer.Stop();
        Directory.Delete(mRoot, true);
    }

    /// <summary>
    /// Binds port 0 to learn a free port, then releases it so the server can bind it.
    /// </summary>
    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static void UseServer(string url)
    {
        DatabaseManager.shared().runMC(IsolationLevel.Serializable, tmm => DataSetting.shared().SetValueSetting("file.server", url, tmm), DateTime.MaxValue);
    }

    private string LocalFile(string name, int size)
    {
        string path = Path.Combine(mRoot, name);
        var data = new byte[size];
        // Seeding Random with the size gives the same content for each size.
        new Random(size).NextBytes(data);
        File.WriteAllBytes(path, data);
        return path;
    }

    [Fact]
    public void UploadPutsTheFileOnTheServerAndDownloadFileFetchesIt()
    {
        string local = LocalFile("report.bin", 50000);
        var file = new MCFile(local);
        var states = new System.Collections.Generic.List<MCFileStatus>();
        // Statu is sampled on each property change, so the list records the sequence of statuses.
        file.PropertyChanged += (s, e) => states.Add(file.Statu);

        file.Upload();

        Assert.Equal(new[] { MCFileStatus.UploadIng, MCFileStatus.UploadSucceed }, states);
        string copy = Path.Combine(mRoot, "copy.bin");
        var progress = new System.Collections.Generic.List<int>();
        // The callback returns true to keep going, and its last progress value must be 100.
        Assert.True(HTTP_Download.DownloadFile(file.Url, copy, out long length, HTTP_Download.ProcessStyleEnum.ByCallBack, mProcessDelegate: (p, n) => { progress.Add(p); return true; }));
        Assert.Equal(50000, length);
        Assert.Equal(100, progress[progress.Count - 1]);
        Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(copy));
    }

    [Fact]
    public void DownloadStopsWhenTheDelegateSaysNoAndFailsOnMissingFile()
    {
        // 16 << 20 bytes is 16 MiB, large enough for the progress callback to be reached at least
        // twice.
        var file = new MCFile(LocalFile("big.bin", 16 << 20));
        file.Upload();
        int calls = 0;

        // The delegate returns true on its first call and false on its second, so the download
        // stops after two calls and reports failure.
        Assert.False(HTTP_Download.DownloadFile(file.Url, Path.Combine(mRoot, "stopped.bin"), out _, HTTP_Download.ProcessStyleEnum.ByCallBack, mProcessDelegate: (p, n) => ++calls < 2));
        Assert.Equal(2, calls);
        // The server, still writing to the dropped client, keeps on serving.
        System.Threading.Thread.Sleep(500);
        file.Upload();
        Assert.Equal(MCFileStatus.UploadSucceed, file.Statu);
        Assert.False(HTTP_Download.DownloadFile(mPrefix + "missing/none.bin", Path.Combine(mRoot, "none.bin"), out _, HTTP_Download.ProcessStyleEnum.ByCallBack, mProcessDelegate: (p, n) => true));
    }

    [Fact]
    public void UploadToARefusedServerFailsAndCounts()
    {
        // Points the setting at a just-released port where nothing listens, so the connection is
        // refused.
        UseServer("http://127.0.0.1:" + FreePort() + "/");
        var file = new MCFile(LocalFile("a.txt", 10));

        file.Upload();

        Assert.Equal(MCFileStatus.UploadFailure, file.Statu);
        Assert.Equal(1, file.UploadERR);
        // A failed upload leaves no Url and counts one error.
        Assert.Null(file.Url);
    }

    [Fact]
    public void SaveCopiesIntoTheFolder()
    {
        string local = LocalFile("keep.txt", 100);
        string target = Directory.CreateDirectory(Path.Combine(mRoot, "saved")).FullName;

        new MCFile(local).Save(target);

        Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(Path.Combine(target, "keep.txt")));
        new MCFile(local).Save(mRoot); // its own folder: nothing to copy, no error
    }

    [Fact]
    public void SendLocalPathMakesOneFileMessageAndUploadsIt()
    {
        string local = LocalFile("photo.png", 3000);
        var chat = new MCChatOpen("friend@example.com");

        // SendLocalPath is expected to add the message to the chat and finish the upload before it
        // returns.
        MCMessageFile message = MCInstance.Current.SendLocalPath(local, chat, null);

        Assert.Same(message, chat.Messages.Single());
        Assert.Equal(MCFileStatus.UploadSucceed, message.File.Statu);
        string copy = Path.Combine(mRoot, "back.png");
        Assert.True(HTTP_Download.DownloadFile(message.File.Url, copy, out _, HTTP_Download.ProcessStyleEnum.ByCallBack, mProcessDelegate: (p, n) => true));
        Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(copy));
    }
}
