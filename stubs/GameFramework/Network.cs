// Stand-in for Game Framework's network packet types (GameFramework.Network); the game declares packets but sends none.
namespace GameFramework.Network
{
    public abstract class Packet : IReference
    {
        public abstract int Id { get; }
        public abstract void Clear();
    }

    public interface IPacketHandler
    {
    }

    public interface IPacketHeader
    {
    }
}
