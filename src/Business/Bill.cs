/*
 * Holds an account's bills, each flagged as paid or final, and a collection that loads every bill
 * belonging to one account by that account's key.
 */
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
    public interface IBill : IBusinessComponent
    {
        bool IsPaid { get; set; }
        bool IsFinal { get; set; }
    }

    public interface IBillCollection : IEnumerable
    {
        int Count { get; }
        Result LoadBills(int accountKey);
    }

    public class Bill : BusinessComponent, IBill
    {
        public int BillKey { get; set; }
        /// <summary>
        /// The owning account's key, which LoadBills matches against.
        /// </summary>
        public int Account { get; set; }
        public bool IsPaid { get; set; }

        /// <summary>The account's last bill, raised when it moved out.</summary>
        public bool IsFinal { get; set; }
    }

    public class BillCollection : BusinessCollection<Bill, IBill>, IBillCollection
    {
        /// <summary>
        /// Passes the key as a query parameter rather than joining it into the filter text.
        /// </summary>
        public Result LoadBills(int accountKey)
        {
            return LoadWhere("ACCOUNT = @account", new Dictionary<string, object> { { "account", accountKey } });
        }
    }
}
