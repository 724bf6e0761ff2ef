namespace Welririx.Billing {
    
    
    /// <summary>
    /// MoveInAccountModifyEnterDate class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class MoveInAccountModifyEnterDate {
        /// <summary>
        /// gaModifyMoveInDate control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupArea gaModifyMoveInDate;
        
        /// <summary>
        /// ebModifyMoveInDate control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.EditBox ebModifyMoveInDate;
        
        /// <summary>
        /// lblModifyMoveInDate control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.Label lblModifyMoveInDate;
    }
}
