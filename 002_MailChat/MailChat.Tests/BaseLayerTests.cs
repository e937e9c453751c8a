/*
 * Checks three helpers: MessageCompareById treating messages with equal Ids as equal,
 * NotifyPropertyClass notifying only on a real change, and ClickGuard refusing a second click
 * within its delay.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MailChat;
using MailChatControl;
using Xunit;

public class BaseLayerTests
{
    [Fact]
    public void MessageCompareByIdComparesIds()
    {
        var comparer = new MessageCompareById();
        var a = new MCMessage { Id = "1" };
        var sameId = new MCMessage { Id = "1" };
        var other = new MCMessage { Id = "2" };

        Assert.True(comparer.Equals(a, sameId));
        Assert.Equal(comparer.GetHashCode(a), comparer.GetHashCode(sameId));
        Assert.False(comparer.Equals(a, other));
        // Distinct keeps the first message of each Id, so the three messages reduce to Ids 1 and
        // 2.
        Assert.Equal(new[] { "1", "2" }, new[] { a, sameId, other }.Distinct(comparer).Select(m => m.Id));
    }

    private class Sample : NotifyPropertyClass
    {
        private int mCount;
        public int Count { get => mCount; set => SetPropertyValue(ref mCount, value); }
    }

    [Fact]
    public void NotifyPropertyClassRaisesOncePerRealChange()
    {
        var sample = new Sample();
        var names = new List<string>();
        sample.PropertyChanged += (s, e) => names.Add(e.PropertyName);

        sample.Count = 1;
        // Setting the same value again must raise no event, so three sets give two notifications.
        sample.Count = 1;
        sample.Count = 2;

        Assert.Equal(new[] { "Count", "Count" }, names);
    }

    [Fact]
    public void ClickGuardRefusesClicksInsideTheDelay()
    {
        var guard = new ClickGuard { ClickDelay = 200 };
        Assert.True(guard.SafeDoInThisFuncDelay());
        Assert.False(guard.SafeDoInThisFuncDelay());
        // 250 ms exceeds the 200 ms delay, so the next click is accepted again.
        Thread.Sleep(250);
        Assert.True(guard.SafeDoInThisFuncDelay());
        Assert.Same(ClickGuard.Of(guard), ClickGuard.Of(guard));
    }
}
