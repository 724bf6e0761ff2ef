namespace Welririx.Billing {
    
    
    /// <summary>
    /// MoveInAccountInitialDepositConfirmation class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class MoveInAccountInitialDepositConfirmation {
    }
}
