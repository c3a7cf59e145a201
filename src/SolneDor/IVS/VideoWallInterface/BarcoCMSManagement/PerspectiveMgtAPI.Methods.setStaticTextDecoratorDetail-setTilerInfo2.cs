/*
 * Exposes a set of write operations of a remote SOAP service as methods on a proxy class, each in
 * a blocking form and an event-based asynchronous form. A blocking call packs its arguments in
 * declared order into an object array and hands it to the inherited Invoke, which serializes the
 * request and waits for the reply; none of these operations returns a value. An asynchronous call
 * creates and caches a per-operation SendOrPostCallback on first use, then starts InvokeAsync, and
 * on completion that callback raises the matching Completed event. Every operation takes a
 * sessionId first and a string array last, in a single-object or a parallel-array variant.
 */
namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Completion callback for the asynchronous single-object static text decorator call.
        /// InvokeAsync hands it the finished request's arguments through the synchronization
        /// context that was current when the call started, so a handler attached from a UI thread
        /// runs back on that thread.
        /// </summary>
        private void OnsetStaticTextDecoratorDetailOperationCompleted(object arg) {
            // With no handler attached the outcome is dropped here, including any SOAP fault or
            // transport error held in Error, so subscribe before starting a call whose failure
            // matters.
            if ((this.setStaticTextDecoratorDetailCompleted != null)) {
                // The cast holds because the base class passes an InvokeCompletedEventArgs to
                // callbacks given to InvokeAsync; for a void operation it carries no useful
                // result, only the error, the cancel flag and the user state.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Only Error, Cancelled and UserState are copied into a plain
                // AsyncCompletedEventArgs. No exception reaches the handler on this path, so it
                // must test Error for null and Cancelled for false before treating the change as
                // applied on the server.
                this.setStaticTextDecoratorDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// RPC-style binding with literal use: the empty first argument sends an empty SOAPAction,
        /// and the request and response wrapper elements are put in the service namespace given
        /// here. The XmlArrayItem attributes on the array parameters make each element serialize as
        /// an unqualified item element; changing them changes the XML the service receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setStaticTextDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] staticTextDecoratorDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // Invoke looks up this method's metadata by the name string, so the string must stay
            // equal to the C# method name, and the object array must follow the declared parameter
            // order; swapping arg1 and arg2 would put ids into the detail part. The arrays go out
            // as given, their lengths are not compared here, and two ids with two details give two
            // item elements in each array part.
            this.Invoke("setStaticTextDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Overload with a null userState; use the five-argument form when several calls of this
        /// operation may be in flight and the handler must tell their completions apart.
        /// </summary>
        public void setStaticTextDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, staticTextDecoratorDetail[] arg2, string[] arg3) {
            this.setStaticTextDecoratorsDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// The userState is not sent to the service; it comes back unchanged as UserState in
        /// setStaticTextDecoratorsDetailCompleted, which lets one handler match a completion to the
        /// call that started it.
        /// </summary>
        public void setStaticTextDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, staticTextDecoratorDetail[] arg2, string[] arg3, object userState) {
            // The delegate is created on the first asynchronous call and kept in this field, so
            // later calls reuse the same instance instead of allocating a new one each time.
            if ((this.setStaticTextDecoratorsDetailOperationCompleted == null)) {
                this.setStaticTextDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetStaticTextDecoratorsDetailOperationCompleted);
            }
            // Returns without waiting; a fault or network failure is not thrown to this caller but
            // reported later through the event's Error.
            this.InvokeAsync("setStaticTextDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setStaticTextDecoratorsDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises setStaticTextDecoratorsDetailCompleted for the array form; the callback is only
        /// reached through the delegate cached by setStaticTextDecoratorsDetailAsync.
        /// </summary>
        private void OnsetStaticTextDecoratorsDetailOperationCompleted(object arg) {
            if ((this.setStaticTextDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The handler sees whether the whole batch call failed, not which of the objects
                // in arg1 were affected, since the operation returns nothing that could say so.
                this.setStaticTextDecoratorsDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same RPC/literal binding as the other operations in this class; here only the string
        /// array carries an XmlArrayItem mapping, because arg1 and arg2 are single objects.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setStatusBorderDecoratorDetail(sessionId arg0, objectId arg1, statusBorderDecoratorDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // Blocking single-object update: arg1 names the object and arg2 holds its new status
            // border details. The call throws a SoapException when the service answers with a
            // fault and a WebException when the request cannot be completed.
            this.Invoke("setStatusBorderDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Passes null as userState to the full overload, which does the work.
        /// </summary>
        public void setStatusBorderDecoratorDetailAsync(sessionId arg0, objectId arg1, statusBorderDecoratorDetail arg2, string[] arg3) {
            this.setStatusBorderDecoratorDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// Starting this call from a UI thread is fine: the request runs in the background and the
        /// completion is posted back to that thread.
        /// </summary>
        public void setStatusBorderDecoratorDetailAsync(sessionId arg0, objectId arg1, statusBorderDecoratorDetail arg2, string[] arg3, object userState) {
            // A null field means no asynchronous call of this operation has been started yet on
            // this proxy instance.
            if ((this.setStatusBorderDecoratorDetailOperationCompleted == null)) {
                this.setStatusBorderDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetStatusBorderDecoratorDetailOperationCompleted);
            }
            // The operation name must match the one used by the blocking method so both forms
            // resolve to the same method metadata and send the same request shape.
            this.InvokeAsync("setStatusBorderDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setStatusBorderDecoratorDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the base class's completion arguments into
        /// setStatusBorderDecoratorDetailCompleted; nothing happens if no handler is attached.
        /// </summary>
        private void OnsetStatusBorderDecoratorDetailOperationCompleted(object arg) {
            if ((this.setStatusBorderDecoratorDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // AsyncCompletedEventArgs has a RaiseExceptionIfNecessary helper, but it is
                // protected, so handlers read Error directly.
                this.setStatusBorderDecoratorDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Batch form of the status border update: arg1 and arg2 are parallel arrays, each element
        /// written as an item element in its own array part.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setStatusBorderDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] statusBorderDecoratorDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // One request carries the whole batch, so the blocking call either returns after the
            // service accepts the whole request or throws once; it reports nothing per element.
            this.Invoke("setStatusBorderDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Shorthand for the full overload with no user state.
        /// </summary>
        public void setStatusBorderDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, statusBorderDecoratorDetail[] arg2, string[] arg3) {
            this.setStatusBorderDecoratorsDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// Each operation keeps its own cached callback field, so completions of this batch call
        /// never raise the single-object event, and the other way round.
        /// </summary>
        public void setStatusBorderDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, statusBorderDecoratorDetail[] arg2, string[] arg3, object userState) {
            // Creating the delegate is deferred until the asynchronous form is first used, so
            // proxies that only make blocking calls never create it.
            if ((this.setStatusBorderDecoratorsDetailOperationCompleted == null)) {
                this.setStatusBorderDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetStatusBorderDecoratorsDetailOperationCompleted);
            }
            // The arrays are captured by reference in the argument list before the request is sent
            // in the background, so changing their elements before completion may change what is
            // sent.
            this.InvokeAsync("setStatusBorderDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setStatusBorderDecoratorsDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for the batch status border call; it mirrors the single-object callback
        /// but raises setStatusBorderDecoratorsDetailCompleted.
        /// </summary>
        private void OnsetStatusBorderDecoratorsDetailOperationCompleted(object arg) {
            if ((this.setStatusBorderDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A cancelled call arrives here with Cancelled set, and the handler cannot tell
                // whether the service had already applied the batch.
                this.setStatusBorderDecoratorsDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Binding for the single-object status image decorator update; the service namespace and
        /// literal use must match what the service expects, or it will not recognize the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setStatusImageDecoratorDetail(sessionId arg0, objectId arg1, statusImageDecoratorDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // Blocking call that sends the session, the object id, the new status image details
            // and the string array as four parts of one request; it returns nothing on success.
            this.Invoke("setStatusImageDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Delegates with a null userState, so concurrent calls of this overload are
        /// indistinguishable in the completion event.
        /// </summary>
        public void setStatusImageDecoratorDetailAsync(sessionId arg0, objectId arg1, statusImageDecoratorDetail arg2, string[] arg3) {
            this.setStatusImageDecoratorDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// The userState must be unique among calls still pending, since the base class keys its
        /// pending asynchronous operations by it.
        /// </summary>
        public void setStatusImageDecoratorDetailAsync(sessionId arg0, objectId arg1, statusImageDecoratorDetail arg2, string[] arg3, object userState) {
            // A null check on the cached delegate, not on the event, so the callback exists even
            // when no handler is attached yet.
            if ((this.setStatusImageDecoratorDetailOperationCompleted == null)) {
                this.setStatusImageDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetStatusImageDecoratorDetailOperationCompleted);
            }
            // Queues the request and returns; the cached callback is what later raises
            // setStatusImageDecoratorDetailCompleted.
            this.InvokeAsync("setStatusImageDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setStatusImageDecoratorDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises setStatusImageDecoratorDetailCompleted once per finished asynchronous call,
        /// whether it succeeded, failed or was cancelled.
        /// </summary>
        private void OnsetStatusImageDecoratorDetailOperationCompleted(object arg) {
            if ((this.setStatusImageDecoratorDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The proxy itself is passed as sender, so one handler shared by several proxy
                // instances can tell which one finished.
                this.setStatusImageDecoratorDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Array form of the status image update; the three XmlArrayItem mappings must stay aligned
        /// with the single-object form's types so the same detail class serializes the same way in
        /// both.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setStatusImageDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] statusImageDecoratorDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // The service receives arg1 and arg2 as separate arrays; matching an id to its detail,
            // for example the first id to the first detail, relies only on the order the caller
            // built them in.
            this.Invoke("setStatusImageDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Forwards to the five-argument overload with userState null.
        /// </summary>
        public void setStatusImageDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, statusImageDecoratorDetail[] arg2, string[] arg3) {
            this.setStatusImageDecoratorsDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// The argument types are the same as the blocking method's without the XML attributes;
        /// serialization still follows the attributes, because InvokeAsync looks up the method
        /// metadata by name.
        /// </summary>
        public void setStatusImageDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, statusImageDecoratorDetail[] arg2, string[] arg3, object userState) {
            // First asynchronous batch call on this instance creates the delegate; every later one
            // reuses it.
            if ((this.setStatusImageDecoratorsDetailOperationCompleted == null)) {
                this.setStatusImageDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetStatusImageDecoratorsDetailOperationCompleted);
            }
            // Failures of the background request, including a SOAP fault, surface only as Error in
            // setStatusImageDecoratorsDetailCompleted.
            this.InvokeAsync("setStatusImageDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setStatusImageDecoratorsDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for the batch status image call; with no subscriber it ends silently.
        /// </summary>
        private void OnsetStatusImageDecoratorsDetailOperationCompleted(object arg) {
            if ((this.setStatusImageDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The event is raised after the whole request ends, so a handler cannot observe
                // partial progress through the arrays.
                this.setStatusImageDecoratorsDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Single-object status label decorator update, bound the same way as the border and image
        /// variants.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setStatusLabelDecoratorDetail(sessionId arg0, objectId arg1, statusLabelDecoratorDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // Blocks the calling thread for the whole network round trip; use the Async form on a
            // UI thread to keep it responsive.
            this.Invoke("setStatusLabelDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Null userState variant of setStatusLabelDecoratorDetailAsync.
        /// </summary>
        public void setStatusLabelDecoratorDetailAsync(sessionId arg0, objectId arg1, statusLabelDecoratorDetail arg2, string[] arg3) {
            this.setStatusLabelDecoratorDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// The event-based pattern here has no return value to collect; success is simply a
        /// completion with Error null and Cancelled false.
        /// </summary>
        public void setStatusLabelDecoratorDetailAsync(sessionId arg0, objectId arg1, statusLabelDecoratorDetail arg2, string[] arg3, object userState) {
            // Caches the callback for the status label single-object operation in its own field.
            if ((this.setStatusLabelDecoratorDetailOperationCompleted == null)) {
                this.setStatusLabelDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetStatusLabelDecoratorDetailOperationCompleted);
            }
            // The name string matches the blocking method, so the same XML parts are produced
            // asynchronously as synchronously.
            this.InvokeAsync("setStatusLabelDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setStatusLabelDecoratorDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises setStatusLabelDecoratorDetailCompleted with the error, the cancel flag and the
        /// caller's userState.
        /// </summary>
        private void OnsetStatusLabelDecoratorDetailOperationCompleted(object arg) {
            if ((this.setStatusLabelDecoratorDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The handler runs on the context captured when the call started; on a thread with
                // no synchronization context it runs on a thread-pool thread.
                this.setStatusLabelDecoratorDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Batch status label update with parallel id and detail arrays, each serialized as
        /// unqualified item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setStatusLabelDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] statusLabelDecoratorDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // One blocking round trip for all listed objects; the whole call fails or returns as
            // one, with no per-element result.
            this.Invoke("setStatusLabelDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Shorthand with no userState.
        /// </summary>
        public void setStatusLabelDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, statusLabelDecoratorDetail[] arg2, string[] arg3) {
            this.setStatusLabelDecoratorsDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// Pass a distinct userState per call when several batch updates run at once, so the
        /// completion handler can tell them apart.
        /// </summary>
        public void setStatusLabelDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, statusLabelDecoratorDetail[] arg2, string[] arg3, object userState) {
            // Lazily builds the callback for this batch operation.
            if ((this.setStatusLabelDecoratorsDetailOperationCompleted == null)) {
                this.setStatusLabelDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetStatusLabelDecoratorsDetailOperationCompleted);
            }
            // Sends the four arguments in declared order under the batch operation name, separate
            // from the single-object operation.
            this.InvokeAsync("setStatusLabelDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setStatusLabelDecoratorsDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for the batch status label call.
        /// </summary>
        private void OnsetStatusLabelDecoratorsDetailOperationCompleted(object arg) {
            if ((this.setStatusLabelDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error here covers the whole batch; there is no per-item failure information to
                // inspect.
                this.setStatusLabelDecoratorsDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Batch form for system properties: the method name is plural while the element type is
        /// systemPropertyInfo, the same class used by the single-object form.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSystemPropertiesInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] systemPropertyInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // Sends parallel arrays of ids and property infos in one blocking request; it throws
            // on a fault instead of returning a status.
            this.Invoke("setSystemPropertiesInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void setSystemPropertiesInfoAsync(sessionId arg0, objectId[] arg1, systemPropertyInfo[] arg2, string[] arg3) {
            this.setSystemPropertiesInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// Background version of setSystemPropertiesInfo; the completion comes through
        /// setSystemPropertiesInfoCompleted.
        /// </summary>
        public void setSystemPropertiesInfoAsync(sessionId arg0, objectId[] arg1, systemPropertyInfo[] arg2, string[] arg3, object userState) {
            // Per-operation delegate, created once and reused.
            if ((this.setSystemPropertiesInfoOperationCompleted == null)) {
                this.setSystemPropertiesInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSystemPropertiesInfoOperationCompleted);
            }
            // The array arguments are serialized when the background request is written, not when
            // this method returns.
            this.InvokeAsync("setSystemPropertiesInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSystemPropertiesInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises setSystemPropertiesInfoCompleted when the batch call finishes.
        /// </summary>
        private void OnsetSystemPropertiesInfoOperationCompleted(object arg) {
            if ((this.setSystemPropertiesInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // UserState echoes the object passed to the five-argument overload, or null when
                // the four-argument one was used.
                this.setSystemPropertiesInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Single-object counterpart of setSystemPropertiesInfo, taking one id and one
        /// systemPropertyInfo.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSystemPropertyInfo(sessionId arg0, objectId arg1, systemPropertyInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // Blocking request for one system property; both the sync and async forms use this
            // operation name.
            this.Invoke("setSystemPropertyInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Null userState shorthand.
        /// </summary>
        public void setSystemPropertyInfoAsync(sessionId arg0, objectId arg1, systemPropertyInfo arg2, string[] arg3) {
            this.setSystemPropertyInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// Asynchronous single-object property update; errors are reported, not thrown.
        /// </summary>
        public void setSystemPropertyInfoAsync(sessionId arg0, objectId arg1, systemPropertyInfo arg2, string[] arg3, object userState) {
            // Same lazy caching as every other asynchronous operation in this class.
            if ((this.setSystemPropertyInfoOperationCompleted == null)) {
                this.setSystemPropertyInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSystemPropertyInfoOperationCompleted);
            }
            // Starts the request and returns immediately.
            this.InvokeAsync("setSystemPropertyInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSystemPropertyInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path raising setSystemPropertyInfoCompleted.
        /// </summary>
        private void OnsetSystemPropertyInfoOperationCompleted(object arg) {
            if ((this.setSystemPropertyInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers need to check Error, since a failed property update still raises this
                // event.
                this.setSystemPropertyInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Single-object system variable update; setSystemVariableInfo2 below has the same
        /// parameter types and differs only in the operation name it sends.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSystemVariableInfo(sessionId arg0, objectId arg1, systemVariableInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // Choosing between this and setSystemVariableInfo2 changes only the name sent to the
            // service, not the argument shapes.
            this.Invoke("setSystemVariableInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Forwards with no user state.
        /// </summary>
        public void setSystemVariableInfoAsync(sessionId arg0, objectId arg1, systemVariableInfo arg2, string[] arg3) {
            this.setSystemVariableInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// Asynchronous form; its completion event is separate from setSystemVariableInfo2Completed
        /// even though the arguments match.
        /// </summary>
        public void setSystemVariableInfoAsync(sessionId arg0, objectId arg1, systemVariableInfo arg2, string[] arg3, object userState) {
            // Creates the callback for this operation on first asynchronous use.
            if ((this.setSystemVariableInfoOperationCompleted == null)) {
                this.setSystemVariableInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSystemVariableInfoOperationCompleted);
            }
            // Queues the request under the operation name setSystemVariableInfo.
            this.InvokeAsync("setSystemVariableInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSystemVariableInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises setSystemVariableInfoCompleted for the finished call.
        /// </summary>
        private void OnsetSystemVariableInfoOperationCompleted(object arg) {
            if ((this.setSystemVariableInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Cancelled is true only when the pending call was cancelled through the base
                // class before it completed.
                this.setSystemVariableInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Second operation for updating one system variable, with arguments identical to
        /// setSystemVariableInfo; the serialized arguments match and only the operation name sent
        /// differs.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSystemVariableInfo2(sessionId arg0, objectId arg1, systemVariableInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // The name string ends in 2 and must stay equal to this method's name for Invoke to
            // find the matching metadata.
            this.Invoke("setSystemVariableInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Null userState shorthand for the second variant.
        /// </summary>
        public void setSystemVariableInfo2Async(sessionId arg0, objectId arg1, systemVariableInfo arg2, string[] arg3) {
            this.setSystemVariableInfo2Async(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// Asynchronous second variant, completing through setSystemVariableInfo2Completed.
        /// </summary>
        public void setSystemVariableInfo2Async(sessionId arg0, objectId arg1, systemVariableInfo arg2, string[] arg3, object userState) {
            // Its cached callback field is separate from the first variant's, so the two never
            // share completion handling.
            if ((this.setSystemVariableInfo2OperationCompleted == null)) {
                this.setSystemVariableInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSystemVariableInfo2OperationCompleted);
            }
            // Sends the request under the name setSystemVariableInfo2.
            this.InvokeAsync("setSystemVariableInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSystemVariableInfo2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises setSystemVariableInfo2Completed.
        /// </summary>
        private void OnsetSystemVariableInfo2OperationCompleted(object arg) {
            if ((this.setSystemVariableInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The same three values as every other completion event are passed on; nothing is
                // returned by the operation.
                this.setSystemVariableInfo2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Batch system variable update, taking parallel arrays of ids and systemVariableInfo
        /// values.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSystemVariablesInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] systemVariableInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // One blocking request for all listed variables; with empty arrays the request still
            // goes out with empty array parts.
            this.Invoke("setSystemVariablesInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Forwards to the full overload with userState null.
        /// </summary>
        public void setSystemVariablesInfoAsync(sessionId arg0, objectId[] arg1, systemVariableInfo[] arg2, string[] arg3) {
            this.setSystemVariablesInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// Asynchronous batch variable update; results arrive only through
        /// setSystemVariablesInfoCompleted.
        /// </summary>
        public void setSystemVariablesInfoAsync(sessionId arg0, objectId[] arg1, systemVariableInfo[] arg2, string[] arg3, object userState) {
            // Lazy creation of this operation's callback.
            if ((this.setSystemVariablesInfoOperationCompleted == null)) {
                this.setSystemVariablesInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSystemVariablesInfoOperationCompleted);
            }
            // Background request under the plural operation name.
            this.InvokeAsync("setSystemVariablesInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSystemVariablesInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises setSystemVariablesInfoCompleted when the batch call ends.
        /// </summary>
        private void OnsetSystemVariablesInfoOperationCompleted(object arg) {
            if ((this.setSystemVariablesInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error set here means the whole batch request failed; the handler cannot tell
                // which variables, if any, were changed.
                this.setSystemVariablesInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Single-object tiler update using the tilerInfo type; setTilerInfo2 below takes the
        /// tilerInfo2 type instead.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setTilerInfo(sessionId arg0, objectId arg1, tilerInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // Blocking request; passing a tilerInfo2 would not compile here, so the caller chooses
            // the variant by the detail type it holds.
            this.Invoke("setTilerInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Null userState shorthand.
        /// </summary>
        public void setTilerInfoAsync(sessionId arg0, objectId arg1, tilerInfo arg2, string[] arg3) {
            this.setTilerInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// Asynchronous tiler update completing through setTilerInfoCompleted.
        /// </summary>
        public void setTilerInfoAsync(sessionId arg0, objectId arg1, tilerInfo arg2, string[] arg3, object userState) {
            // Creates and caches the callback on first asynchronous use.
            if ((this.setTilerInfoOperationCompleted == null)) {
                this.setTilerInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetTilerInfoOperationCompleted);
            }
            // Queues the request and returns without waiting.
            this.InvokeAsync("setTilerInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setTilerInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises setTilerInfoCompleted when the tiler call finishes.
        /// </summary>
        private void OnsetTilerInfoOperationCompleted(object arg) {
            if ((this.setTilerInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // As elsewhere, only error, cancel state and userState are passed on.
                this.setTilerInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Tiler update that takes the tilerInfo2 type, sent under its own operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setTilerInfo2(sessionId arg0, objectId arg1, tilerInfo2 arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // Blocking call; the serialized shape of arg2 is whatever tilerInfo2's XML mapping
            // defines.
            this.Invoke("setTilerInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void setTilerInfo2Async(sessionId arg0, objectId arg1, tilerInfo2 arg2, string[] arg3) {
            this.setTilerInfo2Async(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// Asynchronous form completing through setTilerInfo2Completed.
        /// </summary>
        public void setTilerInfo2Async(sessionId arg0, objectId arg1, tilerInfo2 arg2, string[] arg3, object userState) {
            // Separate cached callback from setTilerInfo, so the two tiler variants raise
            // different events.
            if ((this.setTilerInfo2OperationCompleted == null)) {
                this.setTilerInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetTilerInfo2OperationCompleted);
            }
            // Sends the request under setTilerInfo2 and returns at once.
            this.InvokeAsync("setTilerInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setTilerInfo2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises setTilerInfo2Completed when the call finishes.
        /// </summary>
        private void OnsetTilerInfo2OperationCompleted(object arg) {
            if ((this.setTilerInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers must check Error and Cancelled before assuming the tiler was updated.
                this.setTilerInfo2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
