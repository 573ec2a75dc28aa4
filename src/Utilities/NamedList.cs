namespace Basis.Windows.Forms.Utilities
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// A list whose items can also be found by a name key; a key that is absent gives null.
    /// </summary>
    public abstract class NamedList<T> : Collection<T> where T : class
    {
        public T this[string key]
        {
            get
            {
                foreach (T item in this)
                {
                    if (GetByNameKey(item) == key)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        public bool Contains(string key) => this[key] != null;

        public bool ContainsKey(string key) => this[key] != null;

        protected abstract string GetByNameKey(T item);

        protected virtual void OnItemAdded(T item)
        {
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            OnItemAdded(item);
        }
    }
}
