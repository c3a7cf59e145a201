/*
 * Wraps a set of remote SOAP operations that each create one object on the server, such as a
 * decorator template, display, displet, group, message, perspective, perspective window, role or
 * screen-scrape source, and return its objectId. Every operation has four parts that work
 * together: a blocking method that packs its arguments into an ordered array for Invoke and casts
 * the first result; an Async overload that supplies a null user state; an Async method that
 * creates a SendOrPostCallback once, caches it and calls InvokeAsync; and a private handler that
 * turns the base class's InvokeCompletedEventArgs into the operation's own typed event args. The
 * only state shared between calls is the cached callback fields and the event subscriptions. A
 * Completed event therefore has to have a subscriber by the time the asynchronous call finishes,
 * or its result is lost.
 */
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    /// <summary>
    /// Starts createBorderDecoratorTemplate without blocking. The three arguments keep the
    /// operation's parameter order, and userState is carried through unchanged to the completed
    /// event args, so a caller running several calls can tell which one finished.
    /// </summary>
    public void createBorderDecoratorTemplateAsync(sessionId arg0, decoratorInfo arg1, borderDecoratorDetail arg2, object userState) {
        // Builds the callback delegate only on the first asynchronous call on this proxy instance
        // and reuses it for later calls. The null check saves a new allocation on each call; it
        // does not change which handler runs.
        if ((this.createBorderDecoratorTemplateOperationCompleted == null)) {
            this.createBorderDecoratorTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateBorderDecoratorTemplateOperationCompleted);
        }
        // InvokeAsync returns at once. The base class later posts the cached callback through the
        // synchronization context that was current when the call began, so in a UI application the
        // handler runs on the thread that started the call.
        this.InvokeAsync("createBorderDecoratorTemplate", new object[] {
                    arg0,
                    arg1,
                    arg2}, this.createBorderDecoratorTemplateOperationCompleted, userState);
    }

    /// <summary>
    /// Relays a finished createBorderDecoratorTemplate call to the subscribers of its Completed
    /// event. It is reached only through the callback cached above.
    /// </summary>
    private void OncreateBorderDecoratorTemplateOperationCompleted(object arg) {
        // If nothing is subscribed, the outcome is dropped without notice, including any error or
        // cancellation. Nothing else in this class records it.
        if ((this.createBorderDecoratorTemplateCompleted != null)) {
            // The cast relies on InvokeAsync always handing this callback an
            // InvokeCompletedEventArgs, which it does for calls started by the method above.
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            // Copies Results, Error, Cancelled and UserState into the typed args in that order.
            // Subscribers should check Error and Cancelled before they read the result.
            this.createBorderDecoratorTemplateCompleted(this, new createBorderDecoratorTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Blocking call to the createDateTimeDecoratorTemplate operation. The RPC attribute sends it
    /// with an empty SOAPAction and literal use under the given request and response namespaces.
    /// The return attribute means the answer is read from an element named return.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createDateTimeDecoratorTemplate(sessionId arg0, decoratorInfo arg1, labelDecoratorDetail arg2, dateTimeDecoratorDetail arg3) {
        // Invoke finds this method's SOAP metadata by the name string, so the string must match
        // the method name exactly. The array must also follow the parameter list, because
        // arguments are serialized by position.
        object[] results = this.Invoke("createDateTimeDecoratorTemplate", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3});
        // The single return element arrives as the first entry of results. A SOAP fault from the
        // server is thrown as an exception by Invoke and never reaches this line.
        return ((objectId)(results[0]));
    }
    
    /// <summary>
    /// Overload that behaves like the five-argument form with a null userState.
    /// </summary>
    public void createDateTimeDecoratorTemplateAsync(sessionId arg0, decoratorInfo arg1, labelDecoratorDetail arg2, dateTimeDecoratorDetail arg3) {
        this.createDateTimeDecoratorTemplateAsync(arg0, arg1, arg2, arg3, null);
    }
    
    /// <summary>
    /// Follows the same pattern as the border template call but sends four parts. The label detail
    /// and the date-time detail go as separate parts, in that order, after the shared
    /// decoratorInfo.
    /// </summary>
    public void createDateTimeDecoratorTemplateAsync(sessionId arg0, decoratorInfo arg1, labelDecoratorDetail arg2, dateTimeDecoratorDetail arg3, object userState) {
        if ((this.createDateTimeDecoratorTemplateOperationCompleted == null)) {
            this.createDateTimeDecoratorTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateDateTimeDecoratorTemplateOperationCompleted);
        }
        this.InvokeAsync("createDateTimeDecoratorTemplate", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3}, this.createDateTimeDecoratorTemplateOperationCompleted, userState);
    }

    /// <summary>
    /// Raises createDateTimeDecoratorTemplateCompleted when it has a subscriber, and passes this
    /// proxy as the sender.
    /// </summary>
    private void OncreateDateTimeDecoratorTemplateOperationCompleted(object arg) {
        if ((this.createDateTimeDecoratorTemplateCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createDateTimeDecoratorTemplateCompleted(this, new createDateTimeDecoratorTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Blocking createDisplay call taking a session, two strings and a flag. Its fourth argument is
    /// a bool, while createDisplay2 takes a string there. The two are separate operations on the
    /// wire, and the only thing that selects between them is the name string passed to Invoke.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createDisplay(sessionId arg0, string arg1, string arg2, bool arg3) {
        // Example: createDisplay(s, "a", "b", true) sends the array [s, "a", "b", true] as arg0 to
        // arg3 and blocks until the server replies.
        object[] results = this.Invoke("createDisplay", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3});
        // The cast only restates the type the serializer already produced from this method's
        // declared return type.
        return ((objectId)(results[0]));
    }
    
    /// <summary>
    /// Passes null as userState. Completions of overlapping calls made through this overload
    /// therefore cannot be told apart by their UserState.
    /// </summary>
    public void createDisplayAsync(sessionId arg0, string arg1, string arg2, bool arg3) {
        this.createDisplayAsync(arg0, arg1, arg2, arg3, null);
    }
    
    public void createDisplayAsync(sessionId arg0, string arg1, string arg2, bool arg3, object userState) {
        if ((this.createDisplayOperationCompleted == null)) {
            this.createDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateDisplayOperationCompleted);
        }
        this.InvokeAsync("createDisplay", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3}, this.createDisplayOperationCompleted, userState);
    }

    /// <summary>
    /// Raises createDisplayCompleted for calls started by either createDisplayAsync overload.
    /// </summary>
    private void OncreateDisplayOperationCompleted(object arg) {
        if ((this.createDisplayCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createDisplayCompleted(this, new createDisplayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// createDisplay2 takes a string as its last argument where createDisplay takes a bool. Nothing
    /// here converts between the two, so callers must choose the operation whose signature the
    /// server expects.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createDisplay2(sessionId arg0, string arg1, string arg2, string arg3) {
        // No argument is validated on this side. Any rejection comes back from the server as a
        // fault, which Invoke throws.
        object[] results = this.Invoke("createDisplay2", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3});
        return ((objectId)(results[0]));
    }
    
    /// <summary>
    /// Overload that forwards to the five-argument form with a null userState.
    /// </summary>
    public void createDisplay2Async(sessionId arg0, string arg1, string arg2, string arg3) {
        this.createDisplay2Async(arg0, arg1, arg2, arg3, null);
    }
    
    public void createDisplay2Async(sessionId arg0, string arg1, string arg2, string arg3, object userState) {
        if ((this.createDisplay2OperationCompleted == null)) {
            this.createDisplay2OperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateDisplay2OperationCompleted);
        }
        this.InvokeAsync("createDisplay2", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3}, this.createDisplay2OperationCompleted, userState);
    }

    /// <summary>
    /// Builds the typed args for createDisplay2 from the base class results. It does not inspect
    /// Error itself and leaves that to subscribers.
    /// </summary>
    private void OncreateDisplay2OperationCompleted(object arg) {
        if ((this.createDisplay2Completed != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createDisplay2Completed(this, new createDisplay2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Blocking createDisplet call. Its arg1 is an objectId, the same type the other create methods
    /// here return, so an id from an earlier call can be passed straight back in.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createDisplet(sessionId arg0, objectId arg1, displetInfo arg2, bool arg3) {
        // Sends the displetInfo as the third part and the bool as the fourth; the array keeps that
        // order.
        object[] results = this.Invoke("createDisplet", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3});
        return ((objectId)(results[0]));
    }
    
    /// <summary>
    /// Overload that passes a null userState.
    /// </summary>
    public void createDispletAsync(sessionId arg0, objectId arg1, displetInfo arg2, bool arg3) {
        this.createDispletAsync(arg0, arg1, arg2, arg3, null);
    }
    
    public void createDispletAsync(sessionId arg0, objectId arg1, displetInfo arg2, bool arg3, object userState) {
        if ((this.createDispletOperationCompleted == null)) {
            this.createDispletOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateDispletOperationCompleted);
        }
        this.InvokeAsync("createDisplet", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3}, this.createDispletOperationCompleted, userState);
    }

    /// <summary>
    /// Raises createDispletCompleted, handing over whatever Results, Error and Cancelled the base
    /// class reported.
    /// </summary>
    private void OncreateDispletOperationCompleted(object arg) {
        if ((this.createDispletCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createDispletCompleted(this, new createDispletCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// createDisplet2 differs from createDisplet only in taking a displetInfo2 and in the operation
    /// name it sends.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createDisplet2(sessionId arg0, objectId arg1, displetInfo2 arg2, bool arg3) {
        // Uses the same four-slot layout as createDisplet, with the displetInfo2 in slot 2.
        object[] results = this.Invoke("createDisplet2", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3});
        return ((objectId)(results[0]));
    }
    
    public void createDisplet2Async(sessionId arg0, objectId arg1, displetInfo2 arg2, bool arg3) {
        this.createDisplet2Async(arg0, arg1, arg2, arg3, null);
    }
    
    public void createDisplet2Async(sessionId arg0, objectId arg1, displetInfo2 arg2, bool arg3, object userState) {
        if ((this.createDisplet2OperationCompleted == null)) {
            this.createDisplet2OperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateDisplet2OperationCompleted);
        }
        this.InvokeAsync("createDisplet2", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3}, this.createDisplet2OperationCompleted, userState);
    }

    /// <summary>
    /// Raises createDisplet2Completed, which is a separate event from createDispletCompleted even
    /// though the two calls look alike.
    /// </summary>
    private void OncreateDisplet2OperationCompleted(object arg) {
        if ((this.createDisplet2Completed != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createDisplet2Completed(this, new createDisplet2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Blocking createGroup call with a session and one string. It has the shortest argument list
    /// in this group of operations.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createGroup(sessionId arg0, string arg1) {
        // Two-element array: the session in slot 0 and the string in slot 1.
        object[] results = this.Invoke("createGroup", new object[] {
                    arg0,
                    arg1});
        return ((objectId)(results[0]));
    }
    
    /// <summary>
    /// Overload that passes a null userState.
    /// </summary>
    public void createGroupAsync(sessionId arg0, string arg1) {
        this.createGroupAsync(arg0, arg1, null);
    }
    
    public void createGroupAsync(sessionId arg0, string arg1, object userState) {
        if ((this.createGroupOperationCompleted == null)) {
            this.createGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateGroupOperationCompleted);
        }
        // Sends the same two values as the blocking form, plus the cached callback and the
        // caller's state.
        this.InvokeAsync("createGroup", new object[] {
                    arg0,
                    arg1}, this.createGroupOperationCompleted, userState);
    }

    /// <summary>
    /// Raises createGroupCompleted when it has a subscriber.
    /// </summary>
    private void OncreateGroupOperationCompleted(object arg) {
        if ((this.createGroupCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createGroupCompleted(this, new createGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Blocking createLogoDecoratorTemplate call. The image detail and the logo detail go as arg2
    /// and arg3, after the shared decoratorInfo.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createLogoDecoratorTemplate(sessionId arg0, decoratorInfo arg1, imageDecoratorDetail arg2, logoDecoratorDetail arg3) {
        // The order is session, decoratorInfo, image detail, logo detail. Swapping the two detail
        // types would not compile, because they are different types.
        object[] results = this.Invoke("createLogoDecoratorTemplate", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3});
        return ((objectId)(results[0]));
    }
    
    public void createLogoDecoratorTemplateAsync(sessionId arg0, decoratorInfo arg1, imageDecoratorDetail arg2, logoDecoratorDetail arg3) {
        this.createLogoDecoratorTemplateAsync(arg0, arg1, arg2, arg3, null);
    }
    
    public void createLogoDecoratorTemplateAsync(sessionId arg0, decoratorInfo arg1, imageDecoratorDetail arg2, logoDecoratorDetail arg3, object userState) {
        if ((this.createLogoDecoratorTemplateOperationCompleted == null)) {
            this.createLogoDecoratorTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateLogoDecoratorTemplateOperationCompleted);
        }
        this.InvokeAsync("createLogoDecoratorTemplate", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3}, this.createLogoDecoratorTemplateOperationCompleted, userState);
    }

    private void OncreateLogoDecoratorTemplateOperationCompleted(object arg) {
        if ((this.createLogoDecoratorTemplateCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createLogoDecoratorTemplateCompleted(this, new createLogoDecoratorTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// The "2" variant replaces imageDecoratorDetail with imageDecoratorDetail2 and keeps the same
    /// logoDecoratorDetail. It returns its objectId the same way.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createLogoDecoratorTemplate2(sessionId arg0, decoratorInfo arg1, imageDecoratorDetail2 arg2, logoDecoratorDetail arg3) {
        // Sends the newer image detail type under a different operation name; the rest of the
        // layout matches createLogoDecoratorTemplate.
        object[] results = this.Invoke("createLogoDecoratorTemplate2", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3});
        return ((objectId)(results[0]));
    }
    
    public void createLogoDecoratorTemplate2Async(sessionId arg0, decoratorInfo arg1, imageDecoratorDetail2 arg2, logoDecoratorDetail arg3) {
        this.createLogoDecoratorTemplate2Async(arg0, arg1, arg2, arg3, null);
    }
    
    public void createLogoDecoratorTemplate2Async(sessionId arg0, decoratorInfo arg1, imageDecoratorDetail2 arg2, logoDecoratorDetail arg3, object userState) {
        if ((this.createLogoDecoratorTemplate2OperationCompleted == null)) {
            this.createLogoDecoratorTemplate2OperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateLogoDecoratorTemplate2OperationCompleted);
        }
        this.InvokeAsync("createLogoDecoratorTemplate2", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3}, this.createLogoDecoratorTemplate2OperationCompleted, userState);
    }

    private void OncreateLogoDecoratorTemplate2OperationCompleted(object arg) {
        if ((this.createLogoDecoratorTemplate2Completed != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createLogoDecoratorTemplate2Completed(this, new createLogoDecoratorTemplate2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// createMessage takes four strings after the session. They are positional, so swapping two of
    /// them still compiles but sends each value in the wrong part.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createMessage(sessionId arg0, string arg1, string arg2, string arg3, string arg4) {
        // Five-element array holding arg0 to arg4.
        object[] results = this.Invoke("createMessage", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3,
                    arg4});
        return ((objectId)(results[0]));
    }
    
    /// <summary>
    /// Overload that forwards all five arguments with a null userState.
    /// </summary>
    public void createMessageAsync(sessionId arg0, string arg1, string arg2, string arg3, string arg4) {
        this.createMessageAsync(arg0, arg1, arg2, arg3, arg4, null);
    }
    
    /// <summary>
    /// The userState given here is also the key that HttpWebClientProtocol.CancelAsync uses to
    /// cancel this pending call. A cancelled call still reaches the handler, with Cancelled set.
    /// </summary>
    public void createMessageAsync(sessionId arg0, string arg1, string arg2, string arg3, string arg4, object userState) {
        if ((this.createMessageOperationCompleted == null)) {
            this.createMessageOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateMessageOperationCompleted);
        }
        this.InvokeAsync("createMessage", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3,
                    arg4}, this.createMessageOperationCompleted, userState);
    }

    /// <summary>
    /// Raises createMessageCompleted when it has a subscriber.
    /// </summary>
    private void OncreateMessageOperationCompleted(object arg) {
        if ((this.createMessageCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createMessageCompleted(this, new createMessageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// createPerspective takes two ints after the name, while createPerspective2 takes doubles.
    /// Fractional values can only be sent through the "2" variant.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createPerspective(sessionId arg0, string arg1, int arg2, int arg3) {
        // Example: createPerspective(s, "p", 3, 2) sends [s, "p", 3, 2]. The two ints are boxed
        // into the object array.
        object[] results = this.Invoke("createPerspective", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3});
        return ((objectId)(results[0]));
    }
    
    /// <summary>
    /// Overload that forwards with a null userState.
    /// </summary>
    public void createPerspectiveAsync(sessionId arg0, string arg1, int arg2, int arg3) {
        this.createPerspectiveAsync(arg0, arg1, arg2, arg3, null);
    }
    
    /// <summary>
    /// The cached callback field for this operation is separate from the one used by
    /// createPerspective2.
    /// </summary>
    public void createPerspectiveAsync(sessionId arg0, string arg1, int arg2, int arg3, object userState) {
        if ((this.createPerspectiveOperationCompleted == null)) {
            this.createPerspectiveOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreatePerspectiveOperationCompleted);
        }
        this.InvokeAsync("createPerspective", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3}, this.createPerspectiveOperationCompleted, userState);
    }

    private void OncreatePerspectiveOperationCompleted(object arg) {
        if ((this.createPerspectiveCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createPerspectiveCompleted(this, new createPerspectiveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Double-valued counterpart of createPerspective, sent under its own operation name.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createPerspective2(sessionId arg0, string arg1, double arg2, double arg3) {
        // Example: createPerspective2(s, "p", 2.5, 1.0) sends 2.5 and 1.0 as arg2 and arg3.
        object[] results = this.Invoke("createPerspective2", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3});
        return ((objectId)(results[0]));
    }
    
    public void createPerspective2Async(sessionId arg0, string arg1, double arg2, double arg3) {
        this.createPerspective2Async(arg0, arg1, arg2, arg3, null);
    }
    
    public void createPerspective2Async(sessionId arg0, string arg1, double arg2, double arg3, object userState) {
        if ((this.createPerspective2OperationCompleted == null)) {
            this.createPerspective2OperationCompleted = new System.Threading.SendOrPostCallback(this.OncreatePerspective2OperationCompleted);
        }
        this.InvokeAsync("createPerspective2", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3}, this.createPerspective2OperationCompleted, userState);
    }

    private void OncreatePerspective2OperationCompleted(object arg) {
        if ((this.createPerspective2Completed != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createPerspective2Completed(this, new createPerspective2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Blocking createPerspectiveWindow call taking two objectIds and then four ints, seven parts
    /// in all. The server decides what the ints mean.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createPerspectiveWindow(sessionId arg0, objectId arg1, objectId arg2, int arg3, int arg4, int arg5, int arg6) {
        // Seven-element array. The four int arguments share one type, so the compiler cannot catch
        // them being passed in the wrong order.
        object[] results = this.Invoke("createPerspectiveWindow", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3,
                    arg4,
                    arg5,
                    arg6});
        return ((objectId)(results[0]));
    }
    
    /// <summary>
    /// Overload that forwards all seven arguments with a null userState.
    /// </summary>
    public void createPerspectiveWindowAsync(sessionId arg0, objectId arg1, objectId arg2, int arg3, int arg4, int arg5, int arg6) {
        this.createPerspectiveWindowAsync(arg0, arg1, arg2, arg3, arg4, arg5, arg6, null);
    }
    
    public void createPerspectiveWindowAsync(sessionId arg0, objectId arg1, objectId arg2, int arg3, int arg4, int arg5, int arg6, object userState) {
        // Each operation has its own cached callback field, so pending calls to different
        // operations never share a completion path.
        if ((this.createPerspectiveWindowOperationCompleted == null)) {
            this.createPerspectiveWindowOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreatePerspectiveWindowOperationCompleted);
        }
        // Sends the same seven values as the blocking form, followed by the cached callback and
        // the caller's state.
        this.InvokeAsync("createPerspectiveWindow", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3,
                    arg4,
                    arg5,
                    arg6}, this.createPerspectiveWindowOperationCompleted, userState);
    }

    private void OncreatePerspectiveWindowOperationCompleted(object arg) {
        if ((this.createPerspectiveWindowCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createPerspectiveWindowCompleted(this, new createPerspectiveWindowCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Double-valued counterpart of createPerspectiveWindow. It sends the same two objectIds
    /// followed by four doubles.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createPerspectiveWindow2(sessionId arg0, objectId arg1, objectId arg2, double arg3, double arg4, double arg5, double arg6) {
        // Uses the same layout as createPerspectiveWindow, with doubles in slots 3 to 6.
        object[] results = this.Invoke("createPerspectiveWindow2", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3,
                    arg4,
                    arg5,
                    arg6});
        return ((objectId)(results[0]));
    }
    
    public void createPerspectiveWindow2Async(sessionId arg0, objectId arg1, objectId arg2, double arg3, double arg4, double arg5, double arg6) {
        this.createPerspectiveWindow2Async(arg0, arg1, arg2, arg3, arg4, arg5, arg6, null);
    }
    
    public void createPerspectiveWindow2Async(sessionId arg0, objectId arg1, objectId arg2, double arg3, double arg4, double arg5, double arg6, object userState) {
        if ((this.createPerspectiveWindow2OperationCompleted == null)) {
            this.createPerspectiveWindow2OperationCompleted = new System.Threading.SendOrPostCallback(this.OncreatePerspectiveWindow2OperationCompleted);
        }
        this.InvokeAsync("createPerspectiveWindow2", new object[] {
                    arg0,
                    arg1,
                    arg2,
                    arg3,
                    arg4,
                    arg5,
                    arg6}, this.createPerspectiveWindow2OperationCompleted, userState);
    }

    private void OncreatePerspectiveWindow2OperationCompleted(object arg) {
        if ((this.createPerspectiveWindow2Completed != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createPerspectiveWindow2Completed(this, new createPerspectiveWindow2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// createRole has the same shape as createGroup, a session and one string, but sends a
    /// different operation name.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createRole(sessionId arg0, string arg1) {
        // Two-element array: the session in slot 0 and the string in slot 1.
        object[] results = this.Invoke("createRole", new object[] {
                    arg0,
                    arg1});
        return ((objectId)(results[0]));
    }
    
    public void createRoleAsync(sessionId arg0, string arg1) {
        this.createRoleAsync(arg0, arg1, null);
    }
    
    /// <summary>
    /// Starts createRole without blocking. The caller's userState comes back in the event args.
    /// </summary>
    public void createRoleAsync(sessionId arg0, string arg1, object userState) {
        if ((this.createRoleOperationCompleted == null)) {
            this.createRoleOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateRoleOperationCompleted);
        }
        this.InvokeAsync("createRole", new object[] {
                    arg0,
                    arg1}, this.createRoleOperationCompleted, userState);
    }

    /// <summary>
    /// Raises createRoleCompleted when it has a subscriber.
    /// </summary>
    private void OncreateRoleOperationCompleted(object arg) {
        if ((this.createRoleCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createRoleCompleted(this, new createRoleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Blocking createScreenScrapeSource call. It sends the sourceInfo as arg1 and the
    /// screen-scrape detail as arg2.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createScreenScrapeSource(sessionId arg0, sourceInfo arg1, screenScrapeSourceDetail arg2) {
        // Three-element array in parameter order.
        object[] results = this.Invoke("createScreenScrapeSource", new object[] {
                    arg0,
                    arg1,
                    arg2});
        return ((objectId)(results[0]));
    }
    
    public void createScreenScrapeSourceAsync(sessionId arg0, sourceInfo arg1, screenScrapeSourceDetail arg2) {
        this.createScreenScrapeSourceAsync(arg0, arg1, arg2, null);
    }
    
    /// <summary>
    /// Same asynchronous pattern as the other operations, with three parts.
    /// </summary>
    public void createScreenScrapeSourceAsync(sessionId arg0, sourceInfo arg1, screenScrapeSourceDetail arg2, object userState) {
        if ((this.createScreenScrapeSourceOperationCompleted == null)) {
            this.createScreenScrapeSourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateScreenScrapeSourceOperationCompleted);
        }
        this.InvokeAsync("createScreenScrapeSource", new object[] {
                    arg0,
                    arg1,
                    arg2}, this.createScreenScrapeSourceOperationCompleted, userState);
    }

    /// <summary>
    /// Raises createScreenScrapeSourceCompleted when it has a subscriber.
    /// </summary>
    private void OncreateScreenScrapeSourceOperationCompleted(object arg) {
        if ((this.createScreenScrapeSourceCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createScreenScrapeSourceCompleted(this, new createScreenScrapeSourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// The "2" variant needs both sourceInfo2 and screenScrapeSourceDetail2. The older and newer
    /// types cannot be mixed between the two operations, because each signature accepts only its
    /// own pair.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    [return: System.Xml.Serialization.XmlElementAttribute("return")]
    public objectId createScreenScrapeSource2(sessionId arg0, sourceInfo2 arg1, screenScrapeSourceDetail2 arg2) {
        // Three-element array for the "2" operation, in parameter order.
        object[] results = this.Invoke("createScreenScrapeSource2", new object[] {
                    arg0,
                    arg1,
                    arg2});
        return ((objectId)(results[0]));
    }
    
    public void createScreenScrapeSource2Async(sessionId arg0, sourceInfo2 arg1, screenScrapeSourceDetail2 arg2) {
        this.createScreenScrapeSource2Async(arg0, arg1, arg2, null);
    }
    
    /// <summary>
    /// Starts createScreenScrapeSource2 without blocking, using its own cached callback field.
    /// </summary>
    public void createScreenScrapeSource2Async(sessionId arg0, sourceInfo2 arg1, screenScrapeSourceDetail2 arg2, object userState) {
        if ((this.createScreenScrapeSource2OperationCompleted == null)) {
            this.createScreenScrapeSource2OperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateScreenScrapeSource2OperationCompleted);
        }
        this.InvokeAsync("createScreenScrapeSource2", new object[] {
                    arg0,
                    arg1,
                    arg2}, this.createScreenScrapeSource2OperationCompleted, userState);
    }

    /// <summary>
    /// Raises createScreenScrapeSource2Completed with this proxy as the sender. Like every relay
    /// here, it drops the result if nothing is subscribed.
    /// </summary>
    private void OncreateScreenScrapeSource2OperationCompleted(object arg) {
        if ((this.createScreenScrapeSource2Completed != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.createScreenScrapeSource2Completed(this, new createScreenScrapeSource2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
}
}
