/*
 * Finalizes a move-in that is on hold. It checks that all three arguments are given and that the
 * account is inactive with its move-in on hold. It then makes the account and its move-in active,
 * clears its exception and saves it. Only after that save succeeds does it record this run with
 * the account and the server's current time.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Billing
{
    public interface IFinalizeMoveInRun : IBusinessComponent
    {
        IEmployee StartBy { get; set; }
        Result FinalizeMoveIn(IAccount account, IMoveInSetup moveInSetup, IMoveOutSetup moveOutSetup);
    }

    /// <summary>One finalizing of a move-in: who started it, when, and for which account.</summary>
    public class FinalizeMoveInRun : BusinessComponent, IFinalizeMoveInRun
    {
        public int FinalizeMoveInRunKey { get; set; }
        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// FinalizeMoveIn never sets this, so it keeps whatever the caller assigned before the
        /// call.
        /// </summary>
        public IEmployee StartBy
        {
            get { return GetReference<IEmployee>("StartBy"); }
            set { SetReference("StartBy", value); }
        }

        public IAccount Account
        {
            get { return GetReference<IAccount>("Account"); }
            set { SetReference("Account", value); }
        }

        /// <summary>
        /// Completes the move-in of an account that waits on hold: the account becomes active, its
        /// move-in active and its exception cleared; the run is written down.
        /// </summary>
        public Result FinalizeMoveIn(IAccount account, IMoveInSetup moveInSetup, IMoveOutSetup moveOutSetup)
        {
            // Beyond this null check, neither setup is read here.
            if (account == null || moveInSetup == null || moveOutSetup == null)
            {
                return new Result(this, 1, ResultSeverity.Error, "FinalizeMoveIn needs the account, the move-in setup and the move-out setup.");
            }
            // Any other status or move-in status returns code 2 before the account is changed.
            if (account.Status != AccountStatus.Inactive || account.MoveInStatus != MoveInStatus.OnHold)
            {
                return new Result(this, 2, ResultSeverity.Error, "Account " + account.AccountNumber + " has no move-in waiting to be finalized.");
            }
            account.Status = AccountStatus.Active;
            account.MoveInStatus = MoveInStatus.Active;
            account.MoveInException = MoveInExceptionType.None;
            Result result = ((BusinessComponent)account).Save();
            // The run row is written only after the account saves. A failed run save is added to
            // the returned result, but the account has already been saved.
            if (result.IsSuccess)
            {
                Account = account;
                StartDateTime = ServerApplication.GetDateNow();
                result += Save();
            }
            return result;
        }
    }
}
