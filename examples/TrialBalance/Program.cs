using System;
using AccountingSupport;

// Does SQL Server's part for the CLR table-valued function: enumerates what GetTrialBalance
// returns and hands each item to the fill-row method, then prints the six output columns.
class Program
{
    static void Main()
    {
        foreach (object item in Financials.GetTrialBalance())
        {
            Financials.SetAccountDetail(item, out string number, out string name, out string type,
                out string balanceType, out string reportGroup, out string balance);
            Console.WriteLine(string.Join("\t", number, name, type, balanceType, reportGroup, balance));
        }
    }
}
