using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Basis.Windows.Forms.Renderer.Blue;
using Basis.Windows.Forms.Renderer.Default;

namespace Basis.Windows.Forms.Renderer
{
    /// <summary>
    /// A decoration manager.
    /// </summary>
    public static class StyleManager
    {
        // private variables.
        private static IDecoratorFactory _Provider;
        /// <summary>
        /// Registry of decorated controls. The control lister form shares this same list, so any
        /// replacement of it must also be handed to the form.
        /// </summary>
        private static List<IDecorated> _Controls;
        private static Styles _Style;
        private static ControlInfoForm _Form;
        /// <summary>
        /// Stays null until first read, so the environment variable is read once per process.
        /// </summary>
        private static bool? _IsDevelopment;

        /// <summary>
        /// _Style has not been set yet here, so the Default provider is chosen.
        /// </summary>
        static StyleManager()
        {
            // Initializes provider using default ControlStyle value.
            _Provider = GetProvider();
            _Controls = new List<IDecorated>();
            // Shows control lister.
            ShowForm();
        }

        // public implementations.
        internal static Decorator Decorate(IDecorated control)
        {
            // A null decorator means the provider does not handle this control; it is registered
            // all the same, so a later style switch reaches it.
            Decorator decorator = _Provider.GetDecorator(control as Control);
            if (!_Controls.Contains(control))
            {
                _Controls.Add(control);
                if (control is Control)
                {
                    // Make sure to release _Control when destroyed.
                    ((Control)control).Disposed += new EventHandler(OnInstanceDisposed);
                }
                ResetForm();
            }
            return decorator;
        }

        private static void OnInstanceHandleDestroyed(object sender, EventArgs e)
        {
            IDecorated instance = sender as IDecorated;
            if (instance == null || !_Controls.Contains(instance))
                return;

            instance.Decorator.Dispose();
            ReleaseControl(instance);
            ResetForm();
        }

        // private implementations.
        private static bool IsDevelopment
        {
            get
            {
                if (!_IsDevelopment.HasValue)
                    _IsDevelopment = Environment.GetEnvironmentVariable("ShowControlLister") == "True";
                return _IsDevelopment.Value;
            }
        }

        private static void ReleaseControl(IDecorated instance)
        {
            // Release control when destroyed.
            if (instance is Control)
                ((Control)instance).Disposed -= new EventHandler(OnInstanceDisposed);
            _Controls.Remove(instance);
        }

        private static void ShowForm()
        {
            if (!IsDevelopment) return;
            if (_Form == null)
            {
                _Form = new ControlInfoForm()
                {
                    Decoratees = _Controls
                };
                _Form.Show();
            }
            ResetForm();
        }

        private static void ResetForm()
        {
            if (_Form == null) return;
            _Form.Reset();
        }

        private static void OnInstanceDisposed(object sender, EventArgs e)
        {
            IDecorated instance = sender as IDecorated;
            if (instance == null || !_Controls.Contains(instance))
                return;

            instance.Decorator?.Dispose();
            ReleaseControl(instance);
            ResetForm();
        }

        // public properties
        public static Styles Style
        {
            get { return _Style; }
            set
            {
                // Embedded style only when run from an entry assembly.
                if (Assembly.GetEntryAssembly() == null)
                    value = Styles.Default;

                // Setting the current style again does nothing, so decorations are not rebuilt.
                if (_Style != value)
                {
                    _Style = value;
                    // Gets a decorator provider based on a user preference
                    _Provider = GetProvider();
                    InvalidateDecorations();
                }
            }
        }

        private static IDecoratorFactory GetProvider()
        {
            // Any style other than Blue falls back to the Default provider.
            return _Style == Styles.Blue ? new Blue.Provider() : new Default.Provider() as IDecoratorFactory;
        }

        private static void InvalidateDecorations()
        {
            // The registry is snapshotted because Decorate adds controls back into _Controls
            // during the loop. Iterating the live list would modify it mid-enumeration.
            var decoratees= _Controls.ToArray();
            _Controls = new List<IDecorated>();
            // Tell the form about changes
            if (_Form != null)
                _Form.Decoratees = _Controls;
            foreach (var decoratee in decoratees)
            {
                // The old decorator is disposed before its replacement is attached, so it can
                // detach its own handlers.
                if (decoratee.Decorator != null)
                    decoratee.Decorator.Dispose();
                decoratee.Decorator = Decorate(decoratee);
                decoratee.Invalidate();
            }
        }

        // public subtypes.
        /// <summary>
        /// Enumerates the styles.
        /// </summary>
        public enum Styles
        {
            /// <summary>
            /// The default style.
            /// </summary>
            Default = 0,

            /// <summary>
            /// The Blue style.
            /// </summary>
            Blue = 1,
        }
    }
}
