// Stand-in for the platform's task manager contract (Welririx.Core.BatchProcessing): an applet
// that a task step shows and configures.
namespace Welririx.Core.BatchProcessing
{
    public interface ITaskApplet
    {
        string TaskConfig { get; set; }
        string TaskConfigPageName { get; }
        Result InitViewEx(object p_Key, string p_Id, string p_sConfig);
    }
}
