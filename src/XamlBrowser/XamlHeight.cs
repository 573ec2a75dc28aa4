/*
 * Holds a row height that is either automatic or a fixed number; assigning Value clears Auto,
 * while setting Auto leaves Value unchanged.
 */
namespace Basis.Windows.Forms.XamlBrowser
{
  /// <summary>
  /// Hält die Höhe einer Xaml-Row
  /// </summary>
  public struct XamlHeight
  {
    private bool _Auto;
    private int _Value;

    public bool Auto 
    { 
      get { return this._Auto; } 
      set { this._Auto = value; }
    }

    public int Value
    { 
      get { return this._Value; } 
      set { this._Value = value; this._Auto = false; }
    }
  }
}
