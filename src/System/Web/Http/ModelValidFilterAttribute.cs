/*
 * Stops an action before it runs when model state is invalid, answering with status 200 and the
 * collected errors wrapped by ResultMessage.InvalidResult.
 */
using BRINELIO.Common;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace System.Web.Http
{
    public class ModelValidFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            var modelState = actionContext.ModelState;
            if (!modelState.IsValid)
            {
                // Setting Response here skips the action; an invalid state holds at least one
                // error, so GetErrors returns a list.
                actionContext.Response = actionContext.ControllerContext.Request
                    .CreateErrorResponse(System.Net.HttpStatusCode.OK,ResultMessage.InvalidResult(modelState.GetErrors()).ToApi());
            }
            else
            {
                base.OnActionExecuting(actionContext);
            }
        }
    }
}
