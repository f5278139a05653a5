/*
 * Turns any exception thrown from a filtered action or controller into a status 200 response whose
 * body is ResultMessage.FailureResult built from that exception.
 */
using BRINELIO.Common;
using System;
using System.Net.Http;
using System.Web.Http.Filters;

namespace System.Web.Http
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public class UnHandleExceptionAttribute : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext actionExecutedContext)
        {
            actionExecutedContext.Response = actionExecutedContext.Request.CreateErrorResponse(System.Net.HttpStatusCode.OK,ResultMessage.FailureResult(actionExecutedContext.Exception));
        }
    }
}
