// Stand-in for the Resources module's employee (Welririx.Resources.Employee): the staff member
// who uses the screens, one row of Resources.EMPLOYEE.
using Welririx.Core.Business;

namespace Welririx.Resources
{
    public interface IEmployee : IBusinessComponent
    {
        int EmployeeKey { get; set; }
        int EmployeeID { get; set; }
        string Name { get; set; }
    }

    public class Employee : BusinessComponent, IEmployee
    {
        public int EmployeeKey { get; set; }
        public string Name { get; set; }

        /// <summary>The employee's id: its key.</summary>
        [NotStored]
        public int EmployeeID
        {
            get { return EmployeeKey; }
            set { EmployeeKey = value; }
        }
    }

    public class EmployeeCollection : BusinessCollection<Employee, IEmployee>
    {
    }
}
