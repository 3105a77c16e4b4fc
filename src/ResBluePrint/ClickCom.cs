/*
 * Component that sends both pointer clicks and touch clicks to the one OnClick delegate, ignoring
 * the event data; with no handler attached nothing happens.
 */
using SRDevice.VLEventSystems;
using SRInputEventSystemLib;
using System;

namespace ResBluePrint
{
    //点击如下点发送bp事件
    public class ClickCom : SREventComponent, ISRVLPointerClickHandler, ISRTouchClickHandler
    {
        public Action OnClick;

        public void OnPointerClick(SRVLCustomEventData eventData)
        {
            OnClick?.Invoke();
        }

        public void OnTouchClick(SRVLCustomEventData eventData)
        {
            OnClick?.Invoke();
        }
    }
}
