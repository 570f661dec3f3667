// Stand-in for the Game Framework namespaces the game imports but takes little from (GameFramework.Entity,
// GameFramework.UI, GameFramework.Resource, GameFramework.Sound): the group and status types the components use.
namespace GameFramework.Entity
{
    public interface IEntityGroup
    {
        string Name { get; }
    }
}

namespace GameFramework.UI
{
    public interface IUIGroup
    {
        string Name { get; }
        int Depth { get; }
    }
}

namespace GameFramework.Resource
{
    public enum LoadResourceStatus
    {
        Success = 0,
        NotExist,
        TypeError,
    }
}

namespace GameFramework.Sound
{
    public interface ISoundGroup
    {
        string Name { get; }
        float Volume { get; set; }
        bool Mute { get; set; }
    }
}
