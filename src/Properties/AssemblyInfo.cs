[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Basis.Windows.Forms.Tests")]
