/*
 * Checks that GameMessenger broadcasts reach every listener for a message type, with and without
 * an int argument, and that removing a listener stops only that one.
 */
using System.Collections.Generic;
using Xunit;

public class GameMessengerTests
{
    [Fact]
    public void Broadcast_ReachesEveryListener_WithAndWithoutInt()
    {
        List<string> heard = new List<string>();
        System.Action a = () => heard.Add("a");
        System.Action b = () => heard.Add("b");
        System.Action<int> metres = m => heard.Add("m" + m);
        GameMessenger.AddListener(GameMessageType.checkpoint, a);
        GameMessenger.AddListener(GameMessageType.checkpoint, b);
        GameMessenger.AddListener(GameMessageType.distancemts, metres);
        // GameMessenger is static, so the finally block removes the remaining listeners to keep
        // them out of other tests.
        try
        {
            GameMessenger.Broadcast(GameMessageType.checkpoint);
            GameMessenger.Broadcast(GameMessageType.distancemts, 10);
            GameMessenger.RemoveListener(GameMessageType.checkpoint, a);
            GameMessenger.Broadcast(GameMessageType.checkpoint);
        }
        finally
        {
            GameMessenger.RemoveListener(GameMessageType.checkpoint, b);
            GameMessenger.RemoveListener(GameMessageType.distancemts, metres);
        }
        // Both listeners hear the first checkpoint, the int arrives as "m10", and after a is
        // removed only b hears.
        Assert.Equal(new[] { "a", "b", "m10", "b" }, heard);
    }
}
