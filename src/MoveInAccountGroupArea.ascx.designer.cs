namespace Welririx.Billing {
    
    
    /// <summary>
    /// MoveInAccountGroupArea class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class MoveInAccountGroupArea {
        /// <summary>
        /// gaMoveInOwner2 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupArea gaMoveInOwner2;
        
        /// <summary>
        /// gaMoveInOwner3 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupArea gaMoveInOwner3;
        
        /// <summary>
        /// gaMoveInOwner4 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupArea gaMoveInOwner4;
        
        /// <summary>
        /// gaMoveInOwner5 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupArea gaMoveInOwner5;
        
        /// <summary>
        /// gaMoveInOwner6 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupArea gaMoveInOwner6;
        
        /// <summary>
        /// gaMoveInOwner7 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Welririx.UI.Web.Controls.GroupArea gaMoveInOwner7;
    }
}
