using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Basis.Windows.Forms
{
    /// <summary>
    /// Registers message filters with the application and keeps the reusable ones, so that
    /// controls of one kind can share a single filter.
    /// </summary>
    internal sealed class MessageFilterManager
    {
        private static readonly MessageFilterManager _Instance = new MessageFilterManager();
        private readonly List<IMessageFilter> _Filters = new List<IMessageFilter>();

        public static MessageFilterManager Instance
        {
            get { return _Instance; }
        }

        /// <summary>
        /// The reusable filter of exactly that type, or null.
        /// </summary>
        public IMessageFilter GetMessageFilter(Type type)
        {
            return _Filters.Find(delegate(IMessageFilter f) { return f.GetType() == type; });
        }

        /// <summary>
        /// Adds the filter to the application; a reusable one is found later by GetMessageFilter.
        /// </summary>
        public void AddMessageFilter(IMessageFilter filter, bool reusable)
        {
            Application.AddMessageFilter(filter);
            if (reusable)
                _Filters.Add(filter);
        }

        public void RemoveMessageFilter(IMessageFilter filter)
        {
            Application.RemoveMessageFilter(filter);
            _Filters.Remove(filter);
        }
    }
}
