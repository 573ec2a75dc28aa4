/*
 * Collection that holds values both by integer key and in insertion order. Add writes to a
 * dictionary and a list together. The indexer and ContainsKey use the dictionary, while Count and
 * enumeration use the list.
 */
#region Using Directives
using System.Collections.Generic;
#endregion



namespace Basis.Windows.Forms.XamlBrowser
{
    internal class KeyList<TValue> : IEnumerable<TValue>
    {
        #region Private Fields


        private readonly Dictionary<int, TValue> _Dictionary = new Dictionary<int, TValue>();
        private readonly List<TValue> _List = new List<TValue>();


        #endregion
        
        #region Implicit


        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _List.GetEnumerator();
        }

        #endregion
        
        #region Public Properties


        public int Count
        {
            get
            {
                return _List.Count;
            }
        }

        public TValue this [int key]
        {
            get
            {
                // A missing key returns default(TValue), which is null for reference types,
                // instead of throwing.
                return _Dictionary.ContainsKey(key) ? _Dictionary[key] : default(TValue);
            }
        }


        #endregion
        
        #region Public Methods


        public void Add(int key, TValue value)
        {
            // The dictionary add runs first, so a duplicate key throws before the list changes and
            // the two stores stay in step.
            _Dictionary.Add(key, value);
            _List.Add(value);
        }

        public bool ContainsKey(int key)
        {
            return _Dictionary.ContainsKey(key);
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            return _List.GetEnumerator();
        }


        #endregion
    }
}
