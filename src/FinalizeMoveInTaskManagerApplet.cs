/*
 * Applet that points its page at the FinalizeMoveInTaskManager.ascx control under PagePath and
 * reports that control name as its task configuration page, while view setup just forwards the key
 * and id to the base applet.
 */
using System.Text;
using Welririx.Core.BatchProcessing;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public class FinalizeMoveInTaskManagerApplet : ContainedVisualApplet,ITaskApplet
    {
        /// <summary>
        /// Used by both PageUrl and TaskConfigPageName, so renaming it changes both the loaded
        /// control and the reported configuration page.
        /// </summary>
        string m_FINALIZEMOVEINTASKMANAGERAscx = "FinalizeMoveInTaskManager.ascx";

        protected override string PageUrl
        {
            // With PagePath "/Billing" this yields "/Billing/FinalizeMoveInTaskManager.ascx".
            get { return this.PagePath + "/" + m_FINALIZEMOVEINTASKMANAGERAscx; }
        }


        public string TaskConfig
        {
            get
            {
                var builder = new StringBuilder();

                return builder.ToString();
            }
            set
            {

            }
        }
        public string TaskConfigPageName
        {
            get { return m_FINALIZEMOVEINTASKMANAGERAscx; }
        }

        /// <summary>
        /// p_sConfig is not passed on; a failing base result is combined into the starting Success
        /// by +=.
        /// </summary>
        public Result InitViewEx(object p_Key, string p_Id, string p_sConfig)
        {
            Result result = Result.Success;
            result += base.InitViewEx(p_Key, p_Id);
            return result;
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            return result;
        }
    }
}
