/*
 * Keeps a slot component's slot list as its stored property and converts that list to and from
 * JSON; the list itself does the writing and reading.
 */
using LitJson;

namespace PelmeLix
{
    public class SlotComponentProperty : SRComponentProperty<PelmeLix.SlotComponent.ISlotComponent>
    {
        private PelmeLix.SlotComponent.SlotList _slotList;

        public PelmeLix.SlotComponent.SlotList SlotInfo
        {
            get
            {
                return _slotList;
            }
            set
            {
                _slotList = value;
            }
        }

        public SlotComponentProperty() : base()
        {
            _slotList = new PelmeLix.SlotComponent.SlotList();
        }

        public override void Serialize(JsonData content)
        {
            // The bound component, when there is one, gets SetPropertyData called before the slot
            // list is written, so any update that call makes is included in the output.
            Component?.SetPropertyData();
            this._slotList.Serialize(content);
        }

        public override void DeSerialize(JsonData content)
        {
            // The list is cleared before the null check, so a null content leaves an empty slot
            // list rather than the slots from an earlier load.
            this._slotList.Reset();
            if (content == null)
            {
                return;
            }

            _slotList.DeSerialize(content);
        }

        public void Reset()
        {
            // The SlotInfo setter can assign null, so Reset checks for that before clearing.
            if (_slotList == null)
            {
                return;
            }

            _slotList.Reset();
        }
    }
}
