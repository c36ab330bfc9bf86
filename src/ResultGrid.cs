/*
 * A read-only grid whose five columns are named after TabResult's properties; users cannot add
 * rows.
 */
using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>
    /// The results grid: a row for each result added.
    /// </summary>
    public class ResultGrid : DataGridView
    {
        public ResultGrid()
        {
            AllowUserToAddRows = false;
            ReadOnly = true;
            // This order must match the value order in AddData, since Rows.Add fills cells by
            // position.
            foreach (var name in new[] { nameof(TabResult.Name), nameof(TabResult.Phone), nameof(TabResult.City), nameof(TabResult.Postal), nameof(TabResult.Address) })
                Columns.Add(name, name);
        }

        public void AddData(TabResult row)
        {
            Rows.Add(row.Name, row.Phone, row.City, row.Postal, row.Address);
        }
    }
}
