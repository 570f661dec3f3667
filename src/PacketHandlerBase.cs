using GameFramework;
using GameFramework.Network;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 协议包处理器基类。
    /// </summary>
    public abstract class PacketHandlerBase : IPacketHandler
    {
        /// <summary>
        /// 初始化协议包处理器基类的新实例。
        /// </summary>
        protected PacketHandlerBase()
        {
        }

        /// <summary>
        /// 获取协议包处理器。
        /// </summary>
        public abstract int Id
        {
            // Each subclass returns the packet id it handles. Handle then receives packets
            // carrying that id.
            get;
        }

        /// <summary>
        /// 处理协议包
        /// </summary>
        public abstract void Handle(object sender, Packet packet);
    }
}
