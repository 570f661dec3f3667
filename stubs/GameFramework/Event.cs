// Stand-in for Game Framework's event args base (GameFramework.Event.GameEventArgs). A global-namespace base is
// also declared because some game files name GameEventArgs without importing GameFramework.Event.
public abstract class GameEventArgs : GameFramework.IReference
{
    public abstract int Id { get; }
    public abstract void Clear();
}

namespace GameFramework.Event
{
    public abstract class GameEventArgs : global::GameEventArgs
    {
    }
}
