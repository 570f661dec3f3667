/*
 * Abstract network packet that implements protobuf-net's IExtensible by keeping the extension
 * object in a private field; subclasses supply PacketType.
 */
using GameFramework;
using GameFramework.Network;
using ProtoBuf;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 协议包基类。
    /// </summary>
    public abstract class PacketBase : Packet, IExtensible
    {
        private IExtension m_ExtensionObject;



        /// <summary>
        /// 初始化协议包基类的新实例。
        /// </summary>
        public PacketBase()
        {
            m_ExtensionObject = null;
        }




        /// <summary>
        /// 获取协议包类型。
        /// </summary>
        public abstract PacketType PacketType
        {
            get;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            // Extensible.GetExtensionObject creates the object into m_ExtensionObject on demand
            // when createIfMissing is true.
            return Extensible.GetExtensionObject(ref m_ExtensionObject, createIfMissing);
        }
    }
}
