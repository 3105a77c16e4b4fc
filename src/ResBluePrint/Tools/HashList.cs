/*
 * Hashtable that also records its keys in insertion order, so Keys lists them in the order they
 * were first added, while GetEnumerator still follows the base table's own order.
 */
using System.Collections;

namespace ResBluePrint
{
    public class HashList : Hashtable
    {
        private ArrayList keys = new ArrayList();

        public override void Add(object key, object value)
        {
            // base.Add throws on a duplicate key before the list is touched, which keeps the two
            // collections in step.
            base.Add(key, value);
            this.keys.Add(key);
        }

        public override object this[object key]
        {
            get
            {
                return base[key];
            }
            set
            {
                // Only new keys are appended; overwriting a value keeps the key's original
                // position.
                if (!base.ContainsKey(key))
                {
                    this.keys.Add(key);
                }
                base[key] = value;
            }
        }

        public override System.Collections.ICollection Keys
        {
            get
            {
                return this.keys;
            }
        }

        public override void Clear()
        {
            base.Clear();
            this.keys.Clear();
        }

        public override void Remove(object key)
        {
            base.Remove(key);   
            this.keys.Remove(key);
        }

        public override IDictionaryEnumerator GetEnumerator()
        {
            return base.GetEnumerator();
        }

    }
}
