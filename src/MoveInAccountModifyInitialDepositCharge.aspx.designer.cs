namespace Welririx.Billing {
    
    
    /// <summary>
    /// MoveInAccountModifyInitialDepositCharge class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class MoveInAccountModifyInitialDepositCharge {
    }
}
