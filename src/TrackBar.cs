/*
 * Places a Thumb control on a thin Line panel and keeps its position in step with Value. Changes
 * to Value, to the range or to the size call PlaceThumb, which maps Value linearly onto the free
 * width. Dragging the thumb works the other way: its pixel position becomes a whole number of
 * steps and is set as Value. Painting goes to the decorator from StyleManager when one is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Basis.Windows.Forms.Renderer;

namespace Basis.Windows.Forms
{
    /// <summary>
    /// A slider: a Thumb dragged along a Line. Value stays between Minimum and Maximum and moves
    /// in StepWidth steps while dragging.
    /// </summary>
    [ToolboxItem(false)]
    public class TrackBar : Control, IDecorated
    {
        private readonly Thumb _Thumb = new Thumb();
        private readonly Panel _Line = new Panel();
        private Decorator _Decorator;
        /// <summary>
        /// _Grip is the x offset inside the thumb where the button went down, so a drag moves the
        /// thumb by the pointer's motion instead of snapping its edge to the pointer.
        /// </summary>
        private int _Minimum, _Maximum = 10, _Value, _StepWidth = 1, _Grip;

        public event EventHandler ValueChanged;

        public TrackBar()
        {
            _Line.BackColor = SystemColors.ControlDark;
            _Thumb.BackColor = SystemColors.ControlDarkDark;
            _Thumb.Size = new Size(8, 16);
            _Thumb.MouseDown += (s, e) => _Grip = e.X;
            _Thumb.MouseMove += Thumb_MouseMove;
            Controls.Add(_Thumb);
            Controls.Add(_Line);
            _Decorator = StyleManager.Decorate(this);
        }

        internal Thumb Thumb
        {
            get { return _Thumb; }
        }

        internal Panel Line
        {
            get { return _Line; }
        }

        [DefaultValue(0)]
        public int Minimum
        {
            get { return _Minimum; }
            // Raising Minimum past Maximum pushes Maximum up with it, and Value = _Value clamps
            // the value again. PlaceThumb is still called, because the Value setter returns early
            // when the value is unchanged.
            set { _Minimum = value; _Maximum = Math.Max(_Maximum, value); Value = _Value; PlaceThumb(); }
        }

        [DefaultValue(10)]
        public int Maximum
        {
            get { return _Maximum; }
            set { _Maximum = value; _Minimum = Math.Min(_Minimum, value); Value = _Value; PlaceThumb(); }
        }

        [DefaultValue(1)]
        public int StepWidth
        {
            get { return _StepWidth; }
            // StepWidth is at least 1, so the drag code never divides by zero.
            set { _StepWidth = Math.Max(1, value); }
        }

        /// <summary>
        /// Values outside Minimum..Maximum are clamped.
        /// </summary>
        [DefaultValue(0)]
        public int Value
        {
            get { return _Value; }
            set
            {
                value = Math.Max(_Minimum, Math.Min(_Maximum, value));
                if (value == _Value)
                    return;
                _Value = value;
                PlaceThumb();
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The line starts half a thumb in from the left and stops half a thumb short of the
            // right edge, so it ends under the thumb's centre at either extreme.
            _Line.Bounds = new Rectangle(_Thumb.Width / 2, Height / 2 - 1, Math.Max(0, Width - _Thumb.Width), 2);
            PlaceThumb();
        }

        private void PlaceThumb()
        {
            var range = _Maximum - _Minimum;
            // Example: Width 108 and thumb width 8 give 100 free pixels; with range 0..10 and
            // Value 3 the thumb's left edge is at 30. An empty range puts the thumb at 0.
            var x = range == 0 ? 0 : (Width - _Thumb.Width) * (_Value - _Minimum) / range;
            _Thumb.Location = new Point(x, (Height - _Thumb.Height) / 2);
        }

        private void Thumb_MouseMove(object sender, MouseEventArgs e)
        {
            var track = Width - _Thumb.Width;
            if (e.Button != MouseButtons.Left || track <= 0)
                return;
            var x = _Thumb.Left + e.X - _Grip;
            // Example: 100 free pixels, range 10, StepWidth 2 and x 47 give 47 * 10 / 100 / 2 =
            // 2.35, which rounds to 2 steps, so Value becomes 4. Results past either end are
            // clamped by the Value setter.
            var steps = (int)Math.Round((double)x * (_Maximum - _Minimum) / track / _StepWidth);
            Value = _Minimum + steps * _StepWidth;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_Decorator == null || !_Decorator.BeforePaint(e))
            {
                base.OnPaint(e);
                if (_Decorator != null)
                    _Decorator.AfterPaint(e);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (_Decorator == null || !_Decorator.BeforePaintBackground(pevent))
            {
                base.OnPaintBackground(pevent);
                if (_Decorator != null)
                    _Decorator.AfterPaintBackground(pevent);
            }
        }

        Decorator IDecorated.Decorator
        {
            get { return _Decorator; }
            set { _Decorator = value; }
        }

        void IDecorated.Invalidate()
        {
            Invalidate();
        }
    }
}
