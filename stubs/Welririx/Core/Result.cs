// Stand-in for the platform's result type (Welririx.Core.Result): every platform and business
// call answers with a Result, and results add up with +.
using System;

namespace Welririx.Core
{
    public enum ResultSeverity
    {
        Success = 0,
        Information = 1,
        Warning = 2,
        Error = 3,
        Critical = 4
    }

    public class Result
    {
        public Result()
        {
            Severity = ResultSeverity.Success;
            Description = string.Empty;
        }

        public Result(object source, long code, ResultSeverity severity, string description)
            : this(source, code, severity, description, null)
        {
        }

        public Result(object source, long code, ResultSeverity severity, string description, Exception exception)
        {
            Source = source == null ? string.Empty : source.GetType().Name;
            Code = code;
            Severity = severity;
            Description = exception == null ? description : description + " " + exception.Message;
            Exception = exception;
        }

        public static Result Success
        {
            get { return new Result(); }
        }

        /// <summary>A successful result that says the record asked for was not found.</summary>
        public static Result NoDataFound
        {
            get { return new Result { IsNoDataFound = true }; }
        }

        public string Source { get; private set; }
        public long Code { get; private set; }
        public ResultSeverity Severity { get; private set; }
        public string Description { get; private set; }
        public Exception Exception { get; private set; }
        public bool IsNoDataFound { get; private set; }

        public bool IsSuccess
        {
            get { return Severity < ResultSeverity.Error; }
        }

        public bool HasFailed
        {
            get { return !IsSuccess; }
        }

        /// <summary>Throws when the result is not a success.</summary>
        public void Assert()
        {
            Assert(Description);
        }

        /// <summary>Throws with the message when the result is not a success.</summary>
        public void Assert(string message)
        {
            if (!IsSuccess)
            {
                throw new InvalidOperationException(message + " " + Description, Exception);
            }
        }

        public static Result operator +(Result left, Result right)
        {
            if (left == null) return right ?? Success;
            if (right == null) return left;
            Result worse = right.Severity > left.Severity ? right : left;
            var sum = new Result
            {
                Source = worse.Source,
                Code = worse.Code,
                Severity = worse.Severity,
                Exception = left.Exception ?? right.Exception,
                IsNoDataFound = left.IsNoDataFound || right.IsNoDataFound
            };
            if (left.Description.Length > 0 && right.Description.Length > 0)
                sum.Description = left.Description + Environment.NewLine + right.Description;
            else
                sum.Description = left.Description + right.Description;
            return sum;
        }

        public override string ToString()
        {
            return Severity + ": " + Description;
        }
    }
}
