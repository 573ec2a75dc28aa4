using System.Collections;
using System.Collections.Generic;

namespace Basis.Windows.Forms.Browser
{
	/// <summary>
	/// Enumerator zu einer DataGridColumnList.
	/// </summary>
	public class DataGridColumnListEnumerator : IEnumerator<DataGridColumn>
	{
		#region Private Members
		/// <summary>
		/// The list is read live on each call, not copied, so changing it while enumerating shifts
		/// which items are returned.
		/// </summary>
		private readonly IDataGridColumnList _Columns;
		private			 int				 _Current;
		#endregion

		#region Construction
		/// <summary>
		/// Erzeugt eine DataGridColumnListEnumerator-Instanz.
		/// </summary>
		/// <param name="columns"></param>
		internal DataGridColumnListEnumerator(IDataGridColumnList columns)
		{
			_Columns = columns;
			Reset();
		}
		#endregion

		#region Public Members
		/// <summary>
		/// Gibt das aktuelle Element als Referenz zurück.
		/// </summary>
		public DataGridColumn Current
		{
			get
			{
				return _Columns[_Current];
			}
		}

		/// <summary>
		/// Interface-Member, hier nicht unterstützt
		/// </summary>
		public void Dispose()
		{
		}

		object IEnumerator.Current
		{
			get
			{
				return this.Current;
			}
		}

		/// <summary>
		/// bewegt den Enumerator 
		/// </summary>
		/// <returns></returns>
		public bool MoveNext()
		{
			// The index keeps growing past Count on further calls, and each of them returns false.
			_Current++;
			return (_Current < _Columns.Count);
		}
		/// <summary>
		/// bewegt den Enumerator auf den Anfang.
		/// </summary>
		public void Reset()
		{
			// Starts before the first item; Current must not be read until MoveNext has returned
			// true.
			_Current = -1;
		}
		#endregion
	}
}
