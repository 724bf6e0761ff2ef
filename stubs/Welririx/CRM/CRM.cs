// Stand-in for the CRM module (Welririx.CRM): service requests, request types and the
// knowledge base that the move-in screens read, and its service request viewer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;

namespace Welririx.CRM
{
    /// <summary>What a knowledge base entry holds: a link, a file or a text.</summary>
    public enum Type
    {
        None,
        HTTP,
        URL,
        File,
        FilePath,
        Attachment,
        MemoText,
        RichText,
        BrowserWindow = URL,
        Document = FilePath,
        InformationWindow = MemoText
    }

    public interface IKnowledgeBase : IBusinessComponent
    {
        int KnowledgeBaseKey { get; set; }
        Type Type { get; set; }
        string AttachedData { get; set; }
        string Text { get; set; }
        string GetFilteredText();
    }

    public class KnowledgeBase : BusinessComponent, IKnowledgeBase
    {
        public int KnowledgeBaseKey { get; set; }
        public Type Type { get; set; }
        public string AttachedData { get; set; }
        public string Text { get; set; }

        /// <summary>The text without its markup.</summary>
        public string GetFilteredText()
        {
            return Regex.Replace(Text ?? string.Empty, "<[^>]*>", string.Empty);
        }
    }

    public interface IRequestType : IBusinessComponent
    {
        int RequestTypeKey { get; set; }
    }

    public class RequestType : BusinessComponent, IRequestType
    {
        public int RequestTypeKey { get; set; }
        public string Description { get; set; }

        public override string ToString()
        {
            return Description;
        }
    }

    public interface IServiceRequest : IBusinessComponent
    {
        int ServiceRequestNumber { get; set; }
        DateTime ScheduledStartDateTime { get; set; }
        DateTime ResolvedDateTime { get; set; }
        bool IsResolved { get; }
        bool IsCancelled { get; set; }
        Result Save();
    }

    public class ServiceRequest : BusinessComponent, IServiceRequest
    {
        [Key]
        [Column("SERVICEREQUESTKEY")]
        public int ServiceRequestNumber { get; set; }

        /// <summary>The key of the account the request is for.</summary>
        public int Account { get; set; }

        public IAddress Address
        {
            get { return GetReference<IAddress>("Address"); }
            set { SetReference("Address", value); }
        }

        public int Asset { get; set; }

        public IRequestType RequestType
        {
            get { return GetReference<IRequestType>("RequestType"); }
            set { SetReference("RequestType", value); }
        }

        public string AssignedTo { get; set; }
        public DateTime ScheduledStartDateTime { get; set; }
        public DateTime ResolvedDateTime { get; set; }
        public bool IsCancelled { get; set; }

        public bool IsResolved
        {
            get { return ResolvedDateTime != NullDefault.DateTimeDefault; }
        }
    }

    public interface IServiceRequestCollection : IEnumerable
    {
        int Count { get; }
        IServiceRequest this[int index] { get; }
        Result Add(IServiceRequest item);
        Result Clear();
        Result GetAllServiceRequests(int accountKey, int addressKey, int assetKey, int requestTypeKey);
    }

    public class ServiceRequestCollection : BusinessCollection<ServiceRequest, IServiceRequest>, IServiceRequestCollection
    {
        /// <summary>The account's requests of the type at the address (and asset, when one is given), newest first.</summary>
        public Result GetAllServiceRequests(int accountKey, int addressKey, int assetKey, int requestTypeKey)
        {
            var parameters = new Dictionary<string, object> { { "account", accountKey }, { "address", addressKey }, { "type", requestTypeKey }, { "asset", assetKey } };
            SetOrderBy("SERVICEREQUESTKEY DESC");
            return LoadWhere("ACCOUNT = @account AND ADDRESS = @address AND REQUESTTYPE = @type" + (assetKey > 1 ? " AND ASSET = @asset" : string.Empty), parameters);
        }
    }

    /// <summary>Stand-in for the CRM module's service request viewer: shows the request.</summary>
    public class SRInfoViewerChildApplet : Welririx.UI.Web.RecordViewerApplet
    {
        protected override string ComponentMoniker
        {
            get { return "Welririx.CRM.ServiceRequest"; }
        }
    }
}
