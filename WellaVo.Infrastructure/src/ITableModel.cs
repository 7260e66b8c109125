/*
 * Contract for a table form model whose selected line view model type must derive from Line.
 */
using WellaVo.Data.Models;

namespace WellaVo.Infrastructure
{
    public interface ITableModel<Line, LineVM>
        where Line : class
        where LineVM : Line
    {
        LineVM SelectedItem { get; set; }

        string AddToolTip { get; set; }

        WellaVoDbContext DbContext { get; set; }
    }
}
