/*
 * Both PersistError overloads build a text dump, take the SQL login from the context's connection
 * string and add one ErrorLog row. The row holds the exception's full ToString and the local time.
 * Everything, including connection and save failures, runs inside a catch-all, so logging never
 * throws and a failed write leaves no trace.
 */
namespace WellaVo.Data.DatabaseUtilities
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Text;
    using WellaVo.Data.Models;

    /// <summary>
    /// Writes error records to the ErrorLog table through a fresh WellaVoDbContext, so a logging
    /// call never joins the caller's pending changes.
    /// </summary>
    public class ErrorLogger
    {
        /// <summary>
        /// Writes each entity's GetValueAsString on its own line. A null list or entity throws
        /// inside the try, and nothing is logged.
        /// </summary>
        public static void PersistError(Exception e, List<EntityBase> entities)
        {
            try
            {
                using (var context = new WellaVoDbContext())
                {
                    var sb = new StringBuilder();
                    // Only the connection string's User ID is recorded, not the process account.
                    var sqlConnectinStringBuilder = new SqlConnectionStringBuilder(context.Database.Connection.ConnectionString);
                    foreach (var entityBase in entities)
                    {
                        sb.Append(entityBase.GetValueAsString());
                        sb.Append(Environment.NewLine);
                    }

                    var errorLog = new ErrorLog
                    {
                        DataObjectContent = sb.ToString(),
                        UserName = sqlConnectinStringBuilder.UserID,
                        ExceptionToString = e.ToString(),
                        ErrorTime = DateTime.Now
                    };
                    context.ErrorLog.Add(errorLog);
                    context.SaveChanges();
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The dump starts with additionalInfo, then adds each exception in the InnerException
        /// chain with a 15-dash line after it. With one inner exception this gives info, outer
        /// text, dashes, inner text, dashes; the outer ToString already embeds the inner, so that
        /// text appears twice.
        /// </summary>
        public static void PersistError(Exception e, string additionalInfo)
        {
            try
            {
                using (var context = new WellaVoDbContext())
                {
                    var sb = new StringBuilder();
                    var sqlConnectinStringBuilder = new SqlConnectionStringBuilder(context.Database.Connection.ConnectionString);

                    sb.AppendLine(additionalInfo);
                    var currentException = e;
                    // do-while ensures the outer exception is written; a null e throws here and is
                    // swallowed.
                    do
                    {
                        sb.AppendLine(currentException.ToString());
                        sb.AppendLine(new string('-', 15));
                        currentException = currentException.InnerException;
                    } while (currentException != null);

                    var errorLog = new ErrorLog
                    {
                        DataObjectContent = sb.ToString(),
                        UserName = sqlConnectinStringBuilder.UserID,
                        ExceptionToString = e.ToString(),
                        ErrorTime = DateTime.Now
                    };
                    context.ErrorLog.Add(errorLog);
                    context.SaveChanges();
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
