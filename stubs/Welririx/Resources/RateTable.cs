// Stand-in for the Resources module's rate tables (Welririx.Resources.RateTable): the breakdown
// of how a charge was worked out, line by line (usage, unit, rate, amount), kept with the charge
// that it belongs to.
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources.RateTable
{
    public interface ICalculationDetail : IBusinessComponent
    {
        string Code { get; set; }
        decimal Usage { get; set; }
        string UnitOfMeasure { get; set; }
        decimal Rate { get; set; }
        decimal Amount { get; set; }
    }

    public interface ICalculationDetailCollection : IComponentCollection
    {
        Result AddDetail(string code, decimal usage, string unitOfMeasure, decimal rate, decimal amount);
        Result SaveFor(string chargeTable, int chargeKey);
    }

    [Table("Resources", "CALCULATIONDETAIL")]
    public class CalculationDetail : BusinessComponent, ICalculationDetail
    {
        public int CalculationDetailKey { get; set; }
        public string ChargeTable { get; set; }
        public int ChargeKey { get; set; }
        public string Code { get; set; }
        public decimal Usage { get; set; }
        public string UnitOfMeasure { get; set; }
        public decimal Rate { get; set; }
        public decimal Amount { get; set; }
    }

    public class CalculationDetailCollection : BusinessCollection<CalculationDetail, ICalculationDetail>, ICalculationDetailCollection
    {
        public Result AddDetail(string code, decimal usage, string unitOfMeasure, decimal rate, decimal amount)
        {
            return Add(new CalculationDetail { User = User, Code = code, Usage = usage, UnitOfMeasure = unitOfMeasure, Rate = rate, Amount = amount });
        }

        /// <summary>Writes the lines as the breakdown of the charge (its table and key).</summary>
        public Result SaveFor(string chargeTable, int chargeKey)
        {
            Result result = Result.Success;
            foreach (CalculationDetail detail in this)
            {
                detail.ChargeTable = chargeTable;
                detail.ChargeKey = chargeKey;
                result += detail.Save();
            }
            return result;
        }
    }
}
