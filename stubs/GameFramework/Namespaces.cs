// Stand-in for the Game Framework namespaces the game imports but takes little from (GameFramework.Entity,
// GameFramework.UI, GameFramework.Resource, GameFramework.Sound): the sound group type the sound component uses;
// IEntityGroup, IUIGroup and LoadResourceStatus only make their namespaces exist.
namespace GameFramework.Entity
{
    public interface IEntityGroup { }
}

namespace GameFramework.UI
{
    public interface IUIGroup { }
}

namespace GameFramework.Resource
{
    public enum LoadResourceStatus
    {
        Success = 0,
    }
}

namespace GameFramework.Sound
{
    public interface ISoundGroup
    {
        float Volume { get; set; }
    }
}
