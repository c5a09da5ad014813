/*
 * Checks that the trial balance gives exactly one row and that SetAccountDetail fills each of that
 * row's six out strings with "test".
 */
using System.Linq;
using AccountingSupport;
using Xunit;

public class AccountingSupportTests
{
    [Fact]
    public void TrialBalanceRowsFillTheSixColumns()
    {
        var items = Financials.GetTrialBalance().Cast<object>().ToList();
        // An empty list fails here, before items[0] is read.
        Assert.Single(items);
        Financials.SetAccountDetail(items[0], out string number, out string name, out string type,
            out string balanceType, out string reportGroup, out string balance);
        Assert.Equal(new[] { "test", "test", "test", "test", "test", "test" },
            new[] { number, name, type, balanceType, reportGroup, balance });
    }
}
