// Stand-in for the platform's signed-in user (Welririx.Core.Security): sign-in is not rebuilt.
// The user is the first employee row of Resources.EMPLOYEE; its licences always answer no.
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.Core.Security
{
    public interface IAccessUser
    {
        IEmployee Employee { get; }
        IAccessUser UserInfo { get; }
        DataProvider GetProvider();
        bool HasLicense(string module);
        bool HasPurchasedServerLicense(string module);
    }

    public class AccessUser : IAccessUser, IReadOnlyComponent
    {
        private static readonly AccessUser current = new AccessUser();
        private IEmployee employee;

        public static AccessUser Current
        {
            get { return current; }
        }

        public IEmployee Employee
        {
            get
            {
                if (employee == null)
                {
                    var employees = (EmployeeCollection)ServerApplication.NewComponent(typeof(EmployeeCollection).FullName, this);
                    employees.MaxRecords = 1;
                    employees.Load().Assert();
                    employee = employees.Count > 0 ? employees[0] : null;
                }
                return employee;
            }
        }

        /// <summary>The user as the platform hands it to components.</summary>
        public IAccessUser UserInfo
        {
            get { return this; }
        }

        public DataProvider GetProvider()
        {
            return new DataProvider();
        }

        /// <summary>The licence service is not rebuilt: no module is licensed.</summary>
        public bool HasLicense(string module)
        {
            return false;
        }

        public bool HasPurchasedServerLicense(string module)
        {
            return false;
        }
    }
}
