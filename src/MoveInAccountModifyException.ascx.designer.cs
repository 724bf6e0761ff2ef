namespace Welririx.Billing {
    
    
    /// <summary>
    /// MoveInAccountModifyException class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class MoveInAccountModifyException {
        /// <summary>
        /// gaModifyAccountException control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupArea gaModifyAccountException;
    }
}
