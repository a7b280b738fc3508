/// <summary>
/// Wraps the string-keyed Messenger so callers work with GameMessageType values. Each method turns
/// the enum into its name with ToString, so a broadcast reaches listeners added with the same
/// value, and int-argument and no-argument listeners go through separate Messenger classes.
/// </summary>
public static class GameMessenger {
    public static void AddListener(GameMessageType type, System.Action<int> action) {
        Messenger<int>.AddListener(type.ToString(), action);
    }

    public static void AddListener(GameMessageType type, System.Action action) {
        Messenger.AddListener(type.ToString(), action);
    }

    public static void RemoveListener(GameMessageType type, System.Action<int> action) {
        Messenger<int>.RemoveListener(type.ToString(), action);
    }

    public static void RemoveListener(GameMessageType type, System.Action action) {
        Messenger.RemoveListener(type.ToString(), action);
    }

    public static void Broadcast(GameMessageType type, int i) {
        Messenger<int>.Broadcast(type.ToString(), i);
    }
    
    public static void Broadcast(GameMessageType type) {
        Messenger.Broadcast(type.ToString());
    }
}
