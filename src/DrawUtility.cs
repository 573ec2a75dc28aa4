/*
 * Static drawing helpers that swap a size's dimensions, turn a bitmap's non-transparent pixels
 * into a GraphicsPath, and hand out Graphics objects for measuring. The Graphics cache is per
 * thread and reference counted: BeginGraphicsCaching raises the count, GetCachedGraphics keeps the
 * first Graphics it makes while the count is positive, ReleaseCachedGraphics disposes everything
 * except that kept instance, and EndGraphicsCaching disposes it once the count falls to zero. When
 * a control has no window handle, a hidden reference Form is created for each thread and shared
 * through a dictionary guarded by a lock on the type.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using System.Threading;

namespace Basis.Windows.Forms
{
	public class DrawUtility
	{
        /// <summary>
        /// ThreadStatic gives each thread its own cache; the initializers match the defaults, so
        /// every thread starts with null and zero.
        /// </summary>
        [ThreadStatic]
        private static Graphics _CachedGraphics = null;
        [ThreadStatic]
        private static int _CachedGraphicsRefCount = 0;
		/// <summary>
		/// Thread-to-form map shared by all threads, read and written only under the type lock in
		/// ReferenceForm.
		/// </summary>
		private static HybridDictionary _ThreadReferenceForms = new HybridDictionary();
        private static Form _LastReferenceForm = null;
		private static Thread _LastReferenceFormThread = null;

		public static Size FlipSize(Size size)
		{
			// Example: a 100x30 size becomes 30x100.
			int w = size.Width;
			size.Width = size.Height;
			size.Height = w;
			return size;
		}

		public static System.Drawing.Drawing2D.GraphicsPath CalculateGraphicsPathFromBitmap(System.Drawing.Bitmap bitmap)
		{
			return CalculateGraphicsPathFromBitmap(bitmap, Color.Empty);
		}

		/// <summary>
		/// Passing Color.Empty makes the top-left pixel the transparent color. Each row's runs of
		/// other pixels become 1-pixel-high rectangles: with opaque pixels at x=3..5 in row 2,
		/// Rectangle(3, 2, 3, 1) is added. Comparison is by full ARGB, so alpha differences count.
		/// </summary>
		public static System.Drawing.Drawing2D.GraphicsPath CalculateGraphicsPathFromBitmap(System.Drawing.Bitmap bitmap, Color colorTransparent)
		{
			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
			if (colorTransparent == Color.Empty)
			{
				colorTransparent = bitmap.GetPixel(0, 0);
			}
			int transparentArgb = colorTransparent.ToArgb();
			for (int y = 0; y < bitmap.Height; y++)
				for (int x = 0; x < bitmap.Width; x++)
				{
					// ignore transparent color
					if (bitmap.GetPixel(x, y).ToArgb() != transparentArgb)
					{
						// for every non-transparent pixel, find out if there are successive non-transparent pixels and save them in a rectangle
						int start = x;
						int end = start;
						for (; end < bitmap.Width; end++)
						{
							if (bitmap.GetPixel(end, y).ToArgb() == transparentArgb)
								break;
						}
						gp.AddRectangle(new Rectangle(start, y, end - start, 1));
						// end is either a transparent pixel or the width, and the loop's x++ then
						// moves past it; that pixel is already known to be transparent.
						x = end;
					}
				}
			return gp;
		}

        /// <summary>
        /// Calls pair with EndGraphicsCaching; with nested pairs the cached Graphics survives until
        /// the outermost End.
        /// </summary>
        public static void BeginGraphicsCaching()
        {
            _CachedGraphicsRefCount++;
        }

        public static void EndGraphicsCaching()
        {
            // The count never goes below zero, so an unmatched End only disposes any cached
            // instance.
            if (_CachedGraphicsRefCount > 0)
                _CachedGraphicsRefCount--;
            if (_CachedGraphicsRefCount < 1)
            {
                if (_CachedGraphics != null)
                {
                    try
                    {
                        _CachedGraphics.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                    _CachedGraphics = null;
                }
            }
        }

		/// <summary>
		/// Inside a Begin/End pair every call on a thread returns the same instance; outside one,
		/// each call creates a new Graphics that ReleaseCachedGraphics will dispose.
		/// </summary>
		public static Graphics GetCachedGraphics(Control control)
		{
            if (_CachedGraphics != null)
                return _CachedGraphics;
            Graphics g = CreateReferenceGraphicsNoWarn(control);
            if (_CachedGraphicsRefCount > 0)
                _CachedGraphics = g;
            return g;
		}

		public static void ReleaseCachedGraphics(Graphics g)
		{
            // The cached instance is left alive while caching is active; End disposes it.
            if (_CachedGraphicsRefCount > 0 && ReferenceEquals(_CachedGraphics, g))
                return;
			g.Dispose();
		}

        /// <summary>
        /// Fallbacks in order: the control's own handle, this thread's reference form, the desktop
        /// handle, the control's form, then control.CreateGraphics. Exceptions in the middle steps
        /// are swallowed, and null is returned when control is null and those steps fail.
        /// </summary>
        private static Graphics CreateReferenceGraphicsNoWarn(Control control)
        {
            if (control != null && control.Created && control.IsHandleCreated)
                return control.CreateGraphics();

            Graphics g = null;
            try
            {
                Form form = ReferenceForm;
                if (form != null)
                {
                    g = form.CreateGraphics();
                }
                else
                {
                    g = Graphics.FromHwnd(IntPtr.Zero);
                }
            }
            catch (Exception)
            { }
            try
            {
                if (g == null && control != null)
                {
                    g = control.FindForm().CreateGraphics();
                }
            }
            catch (Exception)
            { }
            if (g == null && control != null)
                g = control.CreateGraphics();
            return g;
        }

        /// <summary>
        /// The last caller's thread and form are shared static fields, so they are read and written
        /// together under the lock.
        /// </summary>
        private static Form ReferenceForm
        {
            get
            {
                Thread t = Thread.CurrentThread;

                System.Threading.Monitor.Enter(typeof(DrawUtility));
                try
                {
                    // Fast path when the same thread asks again.
                    if (ReferenceEquals(t, _LastReferenceFormThread))
                        return _LastReferenceForm;

                    _LastReferenceFormThread = t;
                    if (_ThreadReferenceForms.Contains(t))
                    {
                        _LastReferenceForm = _ThreadReferenceForms[t] as Form;
                        return _LastReferenceForm;
                    }
                    if (_ThreadReferenceForms.Count > 0)
                    {
                        // Keys are copied to an array first, because removing entries while
                        // enumerating the live Keys collection would break the enumeration.
                        System.Collections.ICollection keys = _ThreadReferenceForms.Keys;
                        object[] arr = new object[keys.Count];
                        keys.CopyTo(arr, 0);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            Thread key = arr[i] as Thread;
                            // Forms of dead threads are dropped before a new one is added, so the
                            // map does not grow with every thread ever used.
                            if (key != null && (!key.IsAlive))
                            {
                                _ThreadReferenceForms.Remove(key);
                            }
                        }
                    }
                    try
                    {
                        _LastReferenceForm = new Form();
                        // CreateControl gives the form a handle on the calling thread, which lets
                        // CreateGraphics work on it later.
                        _LastReferenceForm.CreateControl();
                        _ThreadReferenceForms.Add(_LastReferenceFormThread, _LastReferenceForm);
                        return _LastReferenceForm;
                    }
                    catch (Exception)
                    {
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(typeof(DrawUtility));
                }

                return _LastReferenceForm;
            }
        }
	}
}
