using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.Resources.RateTable;

namespace Welririx.Billing
{
    /// <summary>A deposit charged to an account: the setup it comes from, the usage it is worked out on and its amount.</summary>
    public interface IDepositCharge : IBusinessComponent
    {
        int DepositChargeKey { get; set; }
        IAccount Account { get; set; }
        ILineItemSetup LineItemSetup { get; set; }
        IEmployee ChargedBy { get; set; }
        DateTime ChargedDateTime { get; set; }
        double Quantity { get; set; }
        double Value { get; set; }
        string UnitOfMeasure { get; set; }
        decimal Subtotal { get; set; }
        decimal Amount { get; set; }
    }

    public interface IDepositChargeCollection : IComponentCollection
    {
        IDepositCharge this[int index] { get; }
        Result Add(IDepositCharge charge);
        Result LoadDepositCharges(int accountKey);
        Result ManageDepositCharge(bool waived, string waiverMessage, Hashtable details);
    }

    public class DepositCharge : BusinessComponent, IDepositCharge
    {
        public int DepositChargeKey { get; set; }

        public IAccount Account
        {
            get { return GetReference<IAccount>("Account"); }
            set { SetReference("Account", value); }
        }

        public ILineItemSetup LineItemSetup
        {
            get { return GetReference<ILineItemSetup>("LineItemSetup"); }
            set { SetReference("LineItemSetup", value); }
        }

        public IEmployee ChargedBy
        {
            get { return GetReference<IEmployee>("ChargedBy"); }
            set { SetReference("ChargedBy", value); }
        }

        public DateTime ChargedDateTime { get; set; }
        public double Quantity { get; set; }
        public double Value { get; set; }
        public string UnitOfMeasure { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Amount { get; set; }

        /// <summary>A charge waived (by a surety bond) keeps why, and asks for nothing.</summary>
        public bool IsWaived { get; set; }
        public string WaiverMessage { get; set; }
    }

    public class DepositChargeCollection : BusinessCollection<DepositCharge, IDepositCharge>, IDepositChargeCollection
    {
        public Result LoadDepositCharges(int accountKey)
        {
            return accountKey <= 1 ? Result.NoDataFound : LoadWhere("ACCOUNT = @account", new Dictionary<string, object> { { "account", accountKey } });
        }

        /// <summary>
        /// Saves the charges that were worked out (their keys so far only number them on the
        /// screen) with the calculation details kept under those numbers; waived, each keeps the
        /// message and asks for nothing, else the account's deposit demand is their total.
        /// </summary>
        public Result ManageDepositCharge(bool waived, string waiverMessage, Hashtable details)
        {
            Result result = Result.Success;
            decimal demand = 0;
            int accountKey = 0;
            foreach (DepositCharge charge in this)
            {
                if (IsStored(charge)) continue;
                var lines = details == null ? null : details[charge.DepositChargeKey] as ICalculationDetailCollection;
                charge.DepositChargeKey = NullDefault.IntDefault;
                charge.IsWaived = waived;
                charge.WaiverMessage = waived ? waiverMessage : NullDefault.StringDefault;
                result += charge.Save();
                if (result.IsSuccess && lines != null) result += lines.SaveFor("DepositCharge", charge.DepositChargeKey);
                if (!result.IsSuccess) return result;
                demand += waived ? 0 : charge.Amount;
                accountKey = charge.Account.AccountKey;
            }
            if (accountKey > 1)
            {
                var account = ServerApplication.NewComponent<IAccount>(User);
                account.AccountKey = accountKey;
                result += account.LoadByKey();
                account.DepositDemand = demand;
                if (result.IsSuccess) result += ((BusinessComponent)account).Save();
            }
            return result;
        }

        /// <summary>Whether the charge is already a row of its account.</summary>
        private bool IsStored(DepositCharge charge)
        {
            return Converter.CastToInt(Provider.Scalar("SELECT COUNT(*) FROM Billing.DEPOSITCHARGE WHERE DEPOSITCHARGEKEY = @key AND ACCOUNT = @account",
                new Dictionary<string, object> { { "key", charge.DepositChargeKey }, { "account", charge.Account.AccountKey } })) > 0;
        }
    }

    /// <summary>
    /// A charge that Billing can raise, here an initial deposit for a business type: its rate per
    /// unit of usage, the usage it assumes when the address has no earlier account, its default
    /// quantity, its tax and how its amount is rounded.
    /// </summary>
    public interface ILineItemSetup : IBusinessComponent
    {
        int LineItemSetupKey { get; set; }
        string Code { get; set; }
        decimal DefaultQuantity { get; set; }
        Result CalculateInitialDepositCharge(IAccount account, IAccount previousAccount, ref double value, ref string unitOfMeasure,
            ref decimal subtotal, ref ICalculationDetailCollection details);
        Result ReCalculateInitialDepositCharge(IAccount account, IAccount previousAccount, double value, string unitOfMeasure,
            ref decimal subtotal, ref ICalculationDetailCollection details);
        Result RoundedAmount(double amount, ref double rounded);
    }

    public interface ILineItemSetupCollection : IComponentCollection
    {
        Result LoadInitialDepositCharges(int businessTypeKey);
    }

    public class LineItemSetup : BusinessComponent, ILineItemSetup
    {
        public int LineItemSetupKey { get; set; }
        public string Code { get; set; }
        public int BusinessType { get; set; }
        public bool IsInitialDepositCharge { get; set; }
        public decimal DefaultQuantity { get; set; }
        public decimal Rate { get; set; }
        public double DefaultValue { get; set; }
        public string UnitOfMeasure { get; set; }
        public decimal TaxPercentage { get; set; }
        public int RoundingDecimals { get; set; }

        /// <summary>
        /// Works out the deposit: the usage is the earlier account's average usage at the address
        /// (or the setup's default usage), and the subtotal is that usage times the rate.
        /// </summary>
        public Result CalculateInitialDepositCharge(IAccount account, IAccount previousAccount, ref double value, ref string unitOfMeasure,
            ref decimal subtotal, ref ICalculationDetailCollection details)
        {
            bool earlier = previousAccount != null && previousAccount.AccountKey > 1 && previousAccount.AverageUsage > 0;
            value = earlier ? previousAccount.AverageUsage : DefaultValue;
            unitOfMeasure = UnitOfMeasure;
            return ReCalculateInitialDepositCharge(account, previousAccount, value, unitOfMeasure, ref subtotal, ref details);
        }

        /// <summary>The subtotal for a usage given in a unit of measure: the usage in the setup's unit times the rate.</summary>
        public Result ReCalculateInitialDepositCharge(IAccount account, IAccount previousAccount, double value, string unitOfMeasure,
            ref decimal subtotal, ref ICalculationDetailCollection details)
        {
            double factor = 1;
            if (!string.IsNullOrEmpty(unitOfMeasure) && unitOfMeasure != UnitOfMeasure)
            {
                var units = ServerApplication.NewComponent<ILineItemSetupServiceDefinitions>(User);
                Result converted = units.GetConversionFactor(unitOfMeasure, UnitOfMeasure, out factor);
                if (!converted.IsSuccess) return converted;
            }
            decimal usage = (decimal)(value * factor);
            subtotal = Math.Round(usage * Rate, 2);
            details.Clear();
            return details.AddDetail(Code, usage, UnitOfMeasure, Rate, subtotal);
        }

        /// <summary>The amount with the setup's tax added, rounded to its decimals.</summary>
        public Result RoundedAmount(double amount, ref double rounded)
        {
            decimal taxed = (decimal)amount * (1 + TaxPercentage / 100);
            rounded = (double)Math.Round(taxed, RoundingDecimals, MidpointRounding.AwayFromZero);
            return Result.Success;
        }
    }

    public class LineItemSetupCollection : BusinessCollection<LineItemSetup, ILineItemSetup>, ILineItemSetupCollection
    {
        /// <summary>The initial deposit charges of the business type.</summary>
        public Result LoadInitialDepositCharges(int businessTypeKey)
        {
            Clear();
            return LoadWhere("ISINITIALDEPOSITCHARGE AND BUSINESSTYPE = @type", new Dictionary<string, object> { { "type", businessTypeKey } });
        }
    }

    /// <summary>The units of measure that the services' usage is given in, and how they convert.</summary>
    public interface ILineItemSetupServiceDefinitions : IBusinessComponent
    {
        Result GetUnitOFMeasurementList(ref DataTable units);
        Result GetConversionFactor(string from, string to, out double factor);
    }

    public class LineItemSetupServiceDefinitions : BusinessComponent, ILineItemSetupServiceDefinitions
    {
        public int LineItemSetupServiceDefinitionsKey { get; set; }

        /// <summary>The names of the units, one row each.</summary>
        public Result GetUnitOFMeasurementList(ref DataTable units)
        {
            try
            {
                units = Provider.Query("SELECT NAME FROM Billing.UNITOFMEASURE ORDER BY NAME", null);
                return Result.Success;
            }
            catch (Exception ex)
            {
                return new Result(this, 1, ResultSeverity.Error, "Could not load the units of measure.", ex);
            }
        }

        /// <summary>How many of the second unit one of the first makes, through each unit's size in its base unit.</summary>
        public Result GetConversionFactor(string from, string to, out double factor)
        {
            factor = 1;
            try
            {
                DataTable sizes = Provider.Query("SELECT NAME, BASEFACTOR FROM Billing.UNITOFMEASURE WHERE NAME IN (@from, @to)",
                    new Dictionary<string, object> { { "from", from }, { "to", to } });
                var size = sizes.Rows.Cast<DataRow>().ToDictionary(r => Convert.ToString(r["NAME"]), r => Convert.ToDouble(r["BASEFACTOR"]));
                if (!size.ContainsKey(from) || !size.ContainsKey(to) || size[to] == 0)
                {
                    return new Result(this, 2, ResultSeverity.Error, "The unit " + from + " does not convert to " + to + ".");
                }
                factor = size[from] / size[to];
                return Result.Success;
            }
            catch (Exception ex)
            {
                return new Result(this, 3, ResultSeverity.Error, "Could not convert " + from + " to " + to + ".", ex);
            }
        }
    }
}
