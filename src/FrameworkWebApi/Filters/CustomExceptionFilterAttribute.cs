/*
 * Turns a CustomException thrown by a Web API action into a 400 Bad Request whose body is the
 * exception's Validations. Other exceptions pass through unchanged.
 */
using FrameworkWebApi.Exceptions;
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Filters;

namespace FrameworkWebApi.Filters
{
    public class CustomExceptionFilterAttribute : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext actionExecutedContext)
        {
            base.OnException(actionExecutedContext);

            if (actionExecutedContext.Exception is CustomException)
            {
                CustomException exception = actionExecutedContext.Exception as CustomException;

                // Throwing HttpResponseException from the filter makes Web API send this response
                // in place of the default error.
                throw new HttpResponseException(actionExecutedContext.Request.CreateResponse(HttpStatusCode.BadRequest, exception.Validations));
            }
        }
    }
}
