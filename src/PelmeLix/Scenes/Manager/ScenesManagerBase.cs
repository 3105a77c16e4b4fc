/*
 * Base for scene managers that keeps the raw JSON text or parsed JsonData handed to Init and hands
 * out unique GUID strings. Subclasses provide Serialize and DeSerialize.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    public abstract class ScenesManagerBase : IScenesManager
    {

        /// <summary>
        /// Maps a running counter to each GUID issued; Destroy clears neither this pool nor the
        /// counter.
        /// </summary>
        protected Dictionary<int, string> guidPool = new Dictionary<int, string>();

        protected string jsonContent;

        protected JsonData jsonData;

        private int index;

        protected bool _isEditor;

        public bool isEditor => _isEditor;

        public abstract string Serialize();

        public abstract void DeSerialize(JsonData data);

        public virtual void Init(string content)
        {
            jsonContent = content;
        }

        public virtual void Init(JsonData json)
        {
            jsonData = json;
        }

        public virtual void Destroy()
        {
            jsonContent = null;
            jsonData = null;
            _isEditor = false;
        }

        /// <summary>
        /// Sets the editor flag, then retries recursively until the new GUID is absent from the
        /// pool, so the returned string is unique among all issued since construction.
        /// </summary>
        public string GenerateGuid()
        {
            _isEditor = true;

            string content = System.Guid.NewGuid().ToString();

            if (!guidPool.ContainsValue(content))
            {
                guidPool.Add(index, content);
                index++;
            }
            else
            {
                content = GenerateGuid();
            }

            return content;
        }
    }
}
