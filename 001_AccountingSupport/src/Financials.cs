/*
 * Serves a SQL Server CLR table-valued function: GetTrialBalance builds an in-memory table of six
 * string columns holding one placeholder row and returns its rows, then SQL Server calls
 * SetAccountDetail once per returned row to split it into the six columns declared in
 * TableDefinition.
 */
using System;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;
using System.Collections;
using System.Data;

namespace AccountingSupport {
    public class Financials {

        /// <summary>
        /// FillRowMethodName must name SetAccountDetail exactly, and the TableDefinition column
        /// order must match that method's out parameters.
        /// </summary>
        [Microsoft.SqlServer.Server.SqlFunction(FillRowMethodName = "SetAccountDetail", TableDefinition = "AccountNumber NVARCHAR(50), AccountName NVARCHAR(50), AccountType  NVARCHAR(50), BalanceType  NVARCHAR(50), ReportGroup  NVARCHAR(50), Balance  NVARCHAR(50)", DataAccess = DataAccessKind.Read)]
        public static IEnumerable GetTrialBalance() {
            DataTable dtResults = new DataTable("TrialBalance");

            // "".GetType() is the string type, so every column holds text.
            dtResults.Columns.Add("AccountNumber", "".GetType());
            dtResults.Columns.Add("AccountName", "".GetType());
            dtResults.Columns.Add("AccountType", "".GetType());
            dtResults.Columns.Add("BalanceType", "".GetType());
            dtResults.Columns.Add("ReportGroup", "".GetType());
            dtResults.Columns.Add("Balance", "".GetType());

            // Just add one bogus record for troubleshooting
            DataRow dr = dtResults.NewRow();
            dr[0] = "test";
            dr[1] = "test";
            dr[2] = "test";
            dr[3] = "test";
            dr[4] = "test";
            dr[5] = "test";
            dtResults.Rows.Add(dr);

            // Returning Rows makes each enumerated item a DataRow, which SetAccountDetail casts
            // back.
            return dtResults.Rows;
        }
        public static void SetAccountDetail(object item, out String AccountNumber, out String AccountName, out String AccountType, out String BalanceType, out String ReportGroup, out String Balance) {

            DataRow dataRow = (DataRow)item;

            // Type Convert on Output to fit into Database Output Structure
            AccountNumber = dataRow["AccountNumber"].ToString();
            AccountName = dataRow["AccountName"].ToString();
            AccountType = dataRow["AccountType"].ToString();
            BalanceType = dataRow["BalanceType"].ToString();
            ReportGroup = dataRow["ReportGroup"].ToString();
            Balance = dataRow["Balance"].ToString();
        }
    }
}
