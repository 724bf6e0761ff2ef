// Stand-in for the Work Management module (Welririx.WorkManagement): work orders, activity
// definitions and condition formulas that the move-in screens read, and its work order viewer.
using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;
using Welririx.WorkManagement.Activity;

namespace Welririx.WorkManagement.Activity
{
    public interface IActivityDefinition : IBusinessComponent
    {
        int ActivityDefinitionKey { get; set; }
    }

    [Table("WorkManagement", "ACTIVITYDEFINITION")]
    public class ActivityDefinition : BusinessComponent, IActivityDefinition
    {
        public int ActivityDefinitionKey { get; set; }
        public string Description { get; set; }

        public override string ToString()
        {
            return Description;
        }
    }
}

namespace Welririx.WorkManagement.Condition
{
    /// <summary>A condition that decides whether a work order or request is made; its handler does the deciding.</summary>
    public interface IConditionFormula : IBusinessComponent
    {
        int HandlerKey { get; set; }
    }

    [Table("WorkManagement", "CONDITIONFORMULA")]
    public class ConditionFormula : BusinessComponent, IConditionFormula
    {
        public int ConditionFormulaKey { get; set; }
        public int HandlerKey { get; set; }
    }
}

namespace Welririx.WorkManagement
{
    public interface IWorkOrder : IBusinessComponent
    {
        int WorkOrderNumber { get; set; }
        DateTime ScheduledDateTime { get; set; }
        DateTime CompletedDateTime { get; set; }
        bool IsCompleted { get; }
        bool IsCancelled { get; set; }
        Result Save();
    }

    public class WorkOrder : BusinessComponent, IWorkOrder
    {
        [Key]
        [Column("WORKORDERKEY")]
        public int WorkOrderNumber { get; set; }

        public IAddress Address
        {
            get { return GetReference<IAddress>("Address"); }
            set { SetReference("Address", value); }
        }

        public int Asset { get; set; }

        public IActivityDefinition Activity
        {
            get { return GetReference<IActivityDefinition>("Activity"); }
            set { SetReference("Activity", value); }
        }

        public string AssignedTo { get; set; }
        public DateTime ScheduledDateTime { get; set; }
        public DateTime CompletedDateTime { get; set; }
        public bool IsCancelled { get; set; }

        public bool IsCompleted
        {
            get { return CompletedDateTime != NullDefault.DateTimeDefault; }
        }
    }

    public interface IWorkOrderCollection : IEnumerable
    {
        int Count { get; }
        IWorkOrder this[int index] { get; }
        Result Add(IWorkOrder item);
        Result Clear();
        Result GetWorkOrders(int addressKey, int assetKey, int activityDefinitionKey);
    }

    public class WorkOrderCollection : BusinessCollection<WorkOrder, IWorkOrder>, IWorkOrderCollection
    {
        /// <summary>The work orders of the activity at the address (and asset, when one is given), newest first.</summary>
        public Result GetWorkOrders(int addressKey, int assetKey, int activityDefinitionKey)
        {
            var parameters = new Dictionary<string, object> { { "address", addressKey }, { "activity", activityDefinitionKey }, { "asset", assetKey } };
            SetOrderBy("WORKORDERKEY DESC");
            return LoadWhere("ADDRESS = @address AND ACTIVITY = @activity" + (assetKey > 1 ? " AND ASSET = @asset" : string.Empty), parameters);
        }
    }

    /// <summary>Stand-in for the Work Management module's work order viewer: shows the work order.</summary>
    public class WorkOrderViewerApplet : Welririx.UI.Web.RecordViewerApplet
    {
        protected override string ComponentMoniker
        {
            get { return "Welririx.WorkManagement.WorkOrder"; }
        }
    }
}
