/*
 * Tests chat behaviour that depends on the static current user. It covers Publish overloads
 * recording text and sender, a group's at-list derived from its member addresses, the view model
 * sending into whichever chat is current, and upload size limits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MailChat;
using MailChatControl;
using Xunit;

// The tests share the program's static state (signed-in user, settings): run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ChatTests
{
    [Fact]
    public void PublishAddsTheMessageWithItsSenderForEachOverload()
    {
        MCUser.Current = new MCUser("me@example.com");
        var other = new MCUser("other@example.com");
        var ats = new Dictionary<string, string> { { "a@example.com", "a" } };
        var chat = new MCChatOpen("friend@example.com");

        chat.Publish("hello");
        chat.Publish("to a", ats);
        chat.Publish("as other", ats, false, other, null);
        chat.Publish(General.MessageJitter, other);
        // Clearing the caller's dictionary after publishing checks that the message's own Ats
        // still holds the entry.
        ats.Clear();

        Assert.Equal(new[] { "hello", "to a", "as other", General.MessageJitter }, chat.Messages.Select(m => m.Text));
        // The overloads given no sender use MCUser.Current; the ones given other use that user.
        Assert.Equal(new[] { MCUser.Current, MCUser.Current, other, other }, chat.Messages.Select(m => m.Sender));
        Assert.Equal("a", chat.Messages[1].Ats["a@example.com"]);
    }

    [Fact]
    public void GroupAtListFollowsItsMembers()
    {
        var group = new GroupBase { Name = "team", GroupMembers = "a@example.com; b@example.com" };
        var changed = new List<string>();
        group.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

        // The test expects members split on semicolons with spaces ignored, each address mapped to
        // its part before the @.
        Assert.Equal(new Dictionary<string, string> { { "a@example.com", "a" }, { "b@example.com", "b" } }, group.AtList);
        group.GroupMembers = "a@example.com;b@example.com;c@example.com";

        // Only GroupMembers is reported, even though AtList changes with it.
        Assert.Equal(new[] { nameof(GroupBase.GroupMembers) }, changed);
        Assert.Equal("c", group.AtList["c@example.com"]);
        Assert.Same(group, new MCChatGroup(group).Info);
    }

    [Fact]
    public void ViewModelSendsIntoTheCurrentChat()
    {
        MCUser.Current = new MCUser("me@example.com");
        var viewModel = new MCViewModel();
        var first = new MCChatOpen("first@example.com");
        var second = new MCChatOpen("second@example.com");
        var reported = new List<string>();
        viewModel.PropertyChanged += (s, e) => reported.Add(e.PropertyName);

        viewModel.Current_Group = first;
        viewModel.SendMessage("enableauthenticate");
        viewModel.Current_Group = second;
        // Changing Current_Group between sends routes each message to the chat that is current at
        // send time, and each change is reported once.
        viewModel.SendMessage("second");

        Assert.Equal(new[] { "enableauthenticate" }, first.Messages.Select(m => m.Text));
        Assert.Equal(MCUser.Current, second.Messages.Single().Sender);
        Assert.Equal(new[] { "Current_Group", "Current_Group" }, reported);
    }

    [Fact]
    public void UploadSizeIsCheckedAgainstTheLimit()
    {
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, new byte[2 * 1024 * 1024]);

        // A 2 MiB file passes a limit of 2 and fails a limit of 1; once the file is deleted, it
        // fails even a limit of 100.
        Assert.True(FileUtils.CheckUploadSize(path));
        Assert.Null(FileUtils.UploadSizeError(path, 2));
        Assert.NotNull(FileUtils.UploadSizeError(path, 1));
        File.Delete(path);
        Assert.NotNull(FileUtils.UploadSizeError(path, 100));
    }
}
