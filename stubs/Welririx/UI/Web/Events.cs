// Stand-in for the platform's UI event types (Welririx.UI.Web.Events).
using Welririx.Core;

namespace Welririx.UI.Web.Events
{
    /// <summary>A rule that a closing window or a message box button calls back.</summary>
    public delegate Result EventDelegate(params object[] args);
}
