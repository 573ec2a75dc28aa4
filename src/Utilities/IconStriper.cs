namespace Basis.Windows.Forms.Utilities
{
    using System;
    using System.Drawing;
    using System.IO;

    /// <summary>Picks one of the images a multi-size icon holds.</summary>
    public class IconStriper
    {
        public enum DisplayType
        {
            Smallest
        }

        private readonly Icon _Icon;

        public IconStriper(Icon icon)
        {
            _Icon = icon;
        }

        /// <summary>Reads the sizes from the icon's directory and returns the image of the smallest.</summary>
        public Icon FindIcon(DisplayType type)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                _Icon.Save(stream);
                byte[] data = stream.ToArray();
                int size = 0;
                for (int i = 0, count = BitConverter.ToInt16(data, 4); i < count; i++)
                {
                    // A width byte of 0 stands for 256.
                    int width = data[6 + i * 16] == 0 ? 256 : data[6 + i * 16];
                    if (size == 0 || width < size)
                        size = width;
                }
                return size == 0 ? _Icon : new Icon(_Icon, size, size);
            }
        }
    }
}
