// Stand-in for WebFaultException<T>, which Mono's System.ServiceModel.Web does not have: compiled into
// the web project, where the compiler prefers it to the reference assembly's type (warning CS0436).
// WebFaultBehavior, named in Web.config, answers the exception's status code with its detail as JSON.
using System.Net;
using System.Runtime.Serialization.Json;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace System.ServiceModel.Web
{
    public class WebFaultException<T> : FaultException<T>
    {
        /// <summary>
        /// The framework's WebFaultException&lt;T&gt; also has a constructor that takes a list of
        /// known types. This stub has only this one, so code built against it cannot pass known
        /// types.
        /// </summary>
        public WebFaultException(T detail, HttpStatusCode statusCode) : base(detail)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; private set; }
    }

    public class WebFaultBehavior : BehaviorExtensionElement, IEndpointBehavior, IErrorHandler
    {
        public override Type BehaviorType { get { return typeof(WebFaultBehavior); } }

        protected override object CreateBehavior() { return new WebFaultBehavior(); }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(this);
        }

        public void Validate(ServiceEndpoint endpoint) { }

        public bool HandleError(Exception error) { return true; }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            Type type = error.GetType();
            if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(WebFaultException<>))
                return;
            object detail = type.GetProperty("Detail").GetValue(error, null);
            fault = Message.CreateMessage(version, null, detail, new DataContractJsonSerializer(detail.GetType()));
            fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
            HttpResponseMessageProperty response = new HttpResponseMessageProperty();
            response.StatusCode = (HttpStatusCode)type.GetProperty("StatusCode").GetValue(error, null);
            response.Headers[HttpResponseHeader.ContentType] = "application/json";
            fault.Properties.Add(HttpResponseMessageProperty.Name, response);
        }
    }
}
