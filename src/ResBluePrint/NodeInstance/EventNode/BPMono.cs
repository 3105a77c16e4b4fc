/*
 * Turns frame updates, key presses and mouse or touch presses into broadcast messages. Each
 * registering method stores a message name under a key; the name is built from an event label plus
 * the GUID that BPUtils finds for this GameObject. Some keys also store an on/off flag. Update
 * walks the keys every frame and broadcasts the stored name when the matching input occurs.
 * Registering a key again replaces its message instead of adding a second one.
 */
using System.Collections.Generic;
using System.Linq;
using MessageHelper;
using UnityEngine;

namespace ResBluePrint
{
    public class BPMono : MonoBehaviour, IResBluePrintCom, IPermanentCom
    {
        public BPManager BPMgr { get; set; }
        public string Info { get; set; } = "BPOnUpdate";

        public IPermanentProperty data { get; set; }


        /// <summary>
        /// Maps each key to its message name. sendDic holds enable flags only for the onupdate and
        /// OnMouseDown keys.
        /// </summary>
        private Dictionary<string, string> msgDic = new Dictionary<string, string>();
        private Dictionary<string, bool> sendDic = new Dictionary<string, bool>();
        private void Update()
        {
            foreach (var key in msgDic.Keys)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    msgDic.TryGetValue(key, out string val);
                    if (val!=null)
                    {
                        // The checks run in this order and match by substring, so any key
                        // containing "onupdate" is treated as the per-frame event. That branch
                        // broadcasts every frame while its flag is true.
                        if (key.Contains("onupdate")&& sendDic["onupdate"])
                        {
                            MessageHelper.MessageHelper.BroadcastMsg(val);
                        }
                        else if (key.Contains("KEYNAME")&&System.Enum.TryParse(key.Replace("KEYNAME",""), true, out KeyCode keyCode)&&Input.GetKeyDown(keyCode))
                        {
                            MessageHelper.MessageHelper.BroadcastMsg(val);
                        }
                        else if (key.Contains("OnMouseDown"))
                        {
                            // Either the left mouse button or the start of the first touch counts
                            // as a press.
                            if ((Input.GetMouseButtonDown(0)||(Input.touchCount>0&&Input.GetTouch(0).phase==TouchPhase.Began))&&sendDic["OnMouseDown"])
                            {
                                Debug.Log("按下按钮");
                                MessageHelper.MessageHelper.BroadcastMsg(val);
                            }
                        }
                    }
                  
                }
            }
          
        }

        [BluePrint("OnUpdate", "onupdate", CodeComments = "隔固定时间触发")]
        public void OnUpdate(bool bsend = true)
        {
            var guid = "OnUpdate"+BPUtils.FindGuidByGo(gameObject);
            if (msgDic.ContainsKey("onupdate"))
            {
                msgDic["onupdate"] = guid;
                sendDic["onupdate"] = bsend;
            }
            else
            {
                msgDic.Add("onupdate",guid);
                sendDic.Add("onupdate", bsend);
            }
        }


        [BluePrint("OnStart", "onstart", CodeComments = "当启动蓝图时触发")]
        public void OnStart()
        {
            Debug.Log("OnStart");
        }
        [BluePrint("OnExit", "onexit", CodeComments = "当退出蓝图时触发")]
        public void OnExit()
        {
            Debug.Log("OnExit");
        }

        [BluePrint("OnKeyDown", "onkeydown", "事件监听类/OnKeyDown", null, CodeComments = "当按下keyName按钮时触发")]
        public void OnKeyDown(string keyName = "")
        {
            // Example: OnKeyDown("Space") stores "OnKeyDownSpace" plus the GUID under the key
            // "SpaceKEYNAME". Update strips the suffix, parses "Space" case-insensitively to
            // KeyCode.Space, and broadcasts on the frame the key goes down. With the default empty
            // name the key is just "KEYNAME", which parses to no KeyCode, so nothing is sent.
            var guid = "OnKeyDown"+keyName+ BPUtils.FindGuidByGo(gameObject);
            keyName += "KEYNAME";
            if (msgDic.ContainsKey(keyName))
            {
                msgDic[keyName] = guid;
            }
            else
            {
                msgDic.Add(keyName, guid);
            }
            Debug.Log(gameObject + ":OnKeyDown");
        }


        [BluePrint("OnMouseDown", "onmousedown", "事件监听类/OnMouseDown", null, CodeComments = "监听到鼠标左键按下时触发")]
        public void OnMouseDown(bool bsend = true)
        {
            var guid = "OnMouseDown" + BPUtils.FindGuidByGo(gameObject);
            if (msgDic.ContainsKey("OnMouseDown"))
            {
                msgDic["OnMouseDown"] = guid;
                sendDic["OnMouseDown"] = bsend;
            }
            else
            {
                msgDic.Add("OnMouseDown", guid);
                sendDic.Add("OnMouseDown", bsend);
            }
        }

    }
}
