/*
 * Event naming a store item to put on or take off; Clear does not reset its values.
 */
namespace DeformedSteelSpider
{
    public class PlayerDressingEvent : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(PlayerDressingEvent).GetHashCode();

        public override void Clear()
        {
        }
        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public int StoreItemId { get; private set; }
        public StoreItemType StoreItemType { get; private set; }
        public bool IsDressup { get; private set; }

        /// <summary>
        /// When only the id is passed, the item is treated as Finery and as being put on.
        /// </summary>
        public void Fill(int storeItemId, StoreItemType storeItemType = StoreItemType.Finery, bool isDressup = true)
        {
            StoreItemId = storeItemId;
            StoreItemType = storeItemType;
            IsDressup = isDressup;
        }
    }
}
