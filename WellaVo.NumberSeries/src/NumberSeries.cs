/*
 * Exposes the calculator as a SQL Server CLR stored procedure: a NULL last number starts the
 * pattern's series at 1 with today's date, otherwise the main counter advances by incrementBy and
 * the result comes back through the output parameter.
 */
namespace WellaVo.NumberSeries
{
    using Microsoft.SqlServer.Server;
    using System.Data.SqlTypes;

    public class NumberSeries
    {
        [SqlProcedure]
        public static void GetNextNumber(SqlString pattern, SqlString lastNoUsed, SqlInt32 incrementBy, out SqlString nextNumber)
        {
            NumberSeriesCalculator calculator = new NumberSeriesCalculator(pattern.Value);
            nextNumber = lastNoUsed.IsNull ? calculator.StartNumberSequence() : calculator.GetNextNumber(lastNoUsed.Value, incrementBy.Value, true);
        }
    }
}
