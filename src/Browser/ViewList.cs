/*
 * Named collection of saved views, keyed by Name, that also tracks a Current view. Find and
 * FindById return the first matching view or null. LoadExternalView adds a view or updates an
 * existing one from an XML configuration.
 */
namespace Basis.Windows.Forms.Browser
{
    using Basis.Windows.Forms.Utilities;

    public class ViewList : NamedList<ViewObject>
    {
        internal ViewObject Find(string name)
        {
            foreach (ViewObject view in this)
            {
                if (view.Name == name)
                {
                    return view;
                }
            }
            return null;
        }

        /// <summary>
        /// Identity is nullable, so views without one never match. Views loaded through
        /// LoadExternalView match -1.
        /// </summary>
        internal ViewObject FindById(int id)
        {
            foreach (ViewObject view in this)
            {
                if (view.Identity == id)
                {
                    return view;
                }
            }
            return null;
        }

        protected override string GetByNameKey(ViewObject item) => 
            item.Name;

        internal void LoadExternalView(string name, string configuration)
        {
            // A null or empty configuration leaves the list unchanged, which also keeps null away
            // from the Configuration setter.
            if (!string.IsNullOrEmpty(configuration))
            {
                ViewObject view = this.Find(name);
                if (view == null)
                {
                    // If the XML parses, the Configuration setter below replaces this
                    // PersistFilters value with the parsed one.
                    view = new ViewObject {
                        PersistFilters = false,
                        Name = name
                    };
                    this.Add(view);
                }
                // Merges the parsed bands into the view instead of replacing them, and keeps the
                // view's name and owner.
                view.Configuration = configuration;
                // Found or created, the view gets identity -1, so FindById(-1) returns it.
                view.Identity = -1;
            }
        }

        protected override void OnItemAdded(ViewObject item)
        {
            // Only the first qualifying view becomes Current. Later ones, even if named
            // "<Aktuell>", leave Current unchanged.
            if ((this.Current == null) && ((item.Name == "<Aktuell>") || string.IsNullOrEmpty(item.Name)))
            {
                this.Current = item;
            }
        }

        internal ViewObject Current { get; set; }
    }
}
