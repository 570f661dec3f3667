/*
 * Abstract packet header whose Id and PacketLength are settable, while subclasses fix the packet
 * type.
 */
using GameFramework;
using GameFramework.Network;

namespace DeformedSteelSpider
{
    public abstract class PacketHeaderBase : IPacketHeader, IReference
    {
        public abstract PacketType PacketType { get; }

        public int Id
        {
            get;
            set;
        }

        public int PacketLength
        {
            get;
            set;
        }

        public bool IsValid
        {
            // Valid only for a known type, an Id above 0 and a non-negative length; after Clear
            // the Id is 0, so the header is invalid until Id is set again.
            get { return PacketType != PacketType.Unknown && Id > 0 && PacketLength >= 0; }
        }

        public void Clear()
        {
            Id = 0;
            PacketLength = 0;
        }
    }
}
