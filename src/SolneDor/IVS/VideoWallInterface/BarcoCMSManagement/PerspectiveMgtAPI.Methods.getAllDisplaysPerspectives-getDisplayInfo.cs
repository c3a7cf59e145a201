/*
 * Client-side calls for a SOAP perspective-management service that read details about application
 * windows, applications, audio, border and date-time decorators, configurations, decorators in
 * general and displays. Each operation takes a session identifier and either one object identifier
 * or an array of them. The blocking form passes the operation name and arguments to the base
 * class's Invoke, which serializes them as RPC/literal SOAP, sends the request and returns the
 * response parts; the first part is then cast to the declared result type. The Async forms call
 * InvokeAsync with a SendOrPostCallback that is created on first use and kept in a per-operation
 * field. When the reply arrives, that callback wraps the base class's InvokeCompletedEventArgs in
 * an operation-specific args object and raises the matching Completed event. The result, including
 * any error, reaches the caller only through that event, so a handler must be attached by the time
 * the reply arrives.
 */
namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    
    /// <remarks/>
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public void getAllDisplaysPerspectivesAsync(sessionId arg0, objectId[] arg1, object userState) {
            // The callback delegate is built on the first async getAllDisplaysPerspectives call
            // and kept in this field, so later calls reuse the same instance instead of allocating
            // a new one each time.
            if ((this.getAllDisplaysPerspectivesOperationCompleted == null)) {
                // Binding to the private handler below sends every completion of this operation
                // through OngetAllDisplaysPerspectivesOperationCompleted, which turns the untyped
                // base-class result into the typed event.
                this.getAllDisplaysPerspectivesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetAllDisplaysPerspectivesOperationCompleted);
            }
            // InvokeAsync returns at once. The string names the proxy method whose SOAP metadata
            // the base class looks up, so it must match that method's name exactly, and the array
            // must list arguments in parameter order, arg0 then arg1. userState comes back
            // unchanged in the completion args, which lets a caller tell overlapping calls apart.
            this.InvokeAsync("getAllDisplaysPerspectives", new object[] {
                        arg0,
                        arg1}, this.getAllDisplaysPerspectivesOperationCompleted, userState);
        }
        
        /// <summary>
        /// The base class posts this callback through the synchronization context captured when
        /// InvokeAsync was called, so with a UI context it runs on the UI thread rather than on the
        /// thread that read the response.
        /// </summary>
        private void OngetAllDisplaysPerspectivesOperationCompleted(object arg) {
            // With no subscriber the outcome is discarded, and an exception from the remote call
            // is then never seen by anyone.
            if ((this.getAllDisplaysPerspectivesCompleted != null)) {
                // The base class hands an InvokeCompletedEventArgs to the SendOrPostCallback, so
                // this cast matches. Results holds the response parts, Error the exception if the
                // call failed, Cancelled whether it was aborted.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The proxy itself is the sender. Results is passed on as the whole array rather
                // than unwrapped here.
                this.getAllDisplaysPerspectivesCompleted(this, new getAllDisplaysPerspectivesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public applicationInfo getApplicationInfo(sessionId arg0, objectId arg1) {
            // The request parameters are named arg0 and arg1 on the wire because RPC/literal
            // serialization takes part names from the C# parameter names, and the method name
            // string selects this method's own attributes. Renaming either the method or its
            // parameters without matching changes therefore alters or breaks the request.
            object[] results = this.Invoke("getApplicationInfo", new object[] {
                        arg0,
                        arg1});
            // results[0] holds the part mapped to the "return" element. If the reply carries no
            // value there, the cast gives null instead of throwing, while a part of a different
            // type raises InvalidCastException.
            return ((applicationInfo)(results[0]));
        }
        
        /// <remarks/>
        public void getApplicationInfoAsync(sessionId arg0, objectId arg1) {
            // Passing null as userState leaves the completion args without a caller token. This
            // suits callers that start only one getApplicationInfo at a time.
            this.getApplicationInfoAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getApplicationInfoAsync(sessionId arg0, objectId arg1, object userState) {
            // Checked on every call; only the first async getApplicationInfo creates the delegate.
            if ((this.getApplicationInfoOperationCompleted == null)) {
                this.getApplicationInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetApplicationInfoOperationCompleted);
            }
            // A pending call started here can be cancelled through the base class's CancelAsync
            // with the same userState, and the completion args then report Cancelled.
            this.InvokeAsync("getApplicationInfo", new object[] {
                        arg0,
                        arg1}, this.getApplicationInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises getApplicationInfoCompleted once per finished getApplicationInfoAsync call,
        /// whether it succeeded, failed or was cancelled.
        /// </summary>
        private void OngetApplicationInfoOperationCompleted(object arg) {
            if ((this.getApplicationInfoCompleted != null)) {
                // This is the same InvokeCompletedEventArgs instance the base class built for the
                // finished call.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error and Cancelled are forwarded as they are, so a handler should inspect them
                // before it uses the results.
                this.getApplicationInfoCompleted(this, new getApplicationInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public applicationWindowDetail getApplicationWindowDetail(sessionId arg0, objectId arg1) {
            // The empty first argument of SoapRpcMethodAttribute sends an empty SOAPAction header.
            // Request and response elements are qualified by the service namespace given in the
            // attribute.
            object[] results = this.Invoke("getApplicationWindowDetail", new object[] {
                        arg0,
                        arg1});
            // A single applicationWindowDetail comes back for the one id in arg1. A null reply
            // part gives a null result.
            return ((applicationWindowDetail)(results[0]));
        }
        
        /// <remarks/>
        public void getApplicationWindowDetailAsync(sessionId arg0, objectId arg1) {
            // Forwards to the three-argument overload below with a null userState.
            this.getApplicationWindowDetailAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getApplicationWindowDetailAsync(sessionId arg0, objectId arg1, object userState) {
            // The delegate cached in this field is reused by every later
            // getApplicationWindowDetailAsync call on this proxy instance.
            if ((this.getApplicationWindowDetailOperationCompleted == null)) {
                this.getApplicationWindowDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetApplicationWindowDetailOperationCompleted);
            }
            // Operation name and arguments follow the same order as the blocking
            // getApplicationWindowDetail above, so both forms send the same request.
            this.InvokeAsync("getApplicationWindowDetail", new object[] {
                        arg0,
                        arg1}, this.getApplicationWindowDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured synchronization context, so handlers of
        /// getApplicationWindowDetailCompleted may touch UI state created on that thread.
        /// </summary>
        private void OngetApplicationWindowDetailOperationCompleted(object arg) {
            // If nobody subscribed, the finished call leaves no trace.
            if ((this.getApplicationWindowDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the untyped outcome in the typed args class for this operation.
                this.getApplicationWindowDetailCompleted(this, new getApplicationWindowDetailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public applicationWindowDetail[] getApplicationWindowsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            // Batch form of getApplicationWindowDetail. The XmlArrayItem attribute on arg1 writes
            // each id as an unqualified "item" element, so the whole list travels in one request
            // and one round trip.
            object[] results = this.Invoke("getApplicationWindowsDetail", new object[] {
                        arg0,
                        arg1});
            // The "return" wrapper is read back as an array built from its unqualified "item"
            // children, matching the attributes on the return value.
            return ((applicationWindowDetail[])(results[0]));
        }
        
        /// <remarks/>
        public void getApplicationWindowsDetailAsync(sessionId arg0, objectId[] arg1) {
            // Shorthand for the userState overload, passing null.
            this.getApplicationWindowsDetailAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getApplicationWindowsDetailAsync(sessionId arg0, objectId[] arg1, object userState) {
            // Same cache-on-first-use pattern as the single-id operation, with a field of its own.
            if ((this.getApplicationWindowsDetailOperationCompleted == null)) {
                this.getApplicationWindowsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetApplicationWindowsDetailOperationCompleted);
            }
            // The objectId array is passed by reference in the argument array and serialized when
            // the request is written, so its contents should not be changed before the request
            // goes out.
            this.InvokeAsync("getApplicationWindowsDetail", new object[] {
                        arg0,
                        arg1}, this.getApplicationWindowsDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the batch window-detail call.
        /// </summary>
        private void OngetApplicationWindowsDetailOperationCompleted(object arg) {
            // Skips raising the event when no handler is attached.
            if ((this.getApplicationWindowsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results still holds the array of window details as an untyped part of the
                // response.
                this.getApplicationWindowsDetailCompleted(this, new getApplicationWindowsDetailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] getApplications(sessionId arg0, objectId arg1) {
            // Returns identifiers only. The objectId[] result has the same type as the arg1
            // parameter of getApplicationsInfo, so the listed ids can be resolved into application
            // info in one further batch call.
            object[] results = this.Invoke("getApplications", new object[] {
                        arg0,
                        arg1});
            // Response items are deserialized as objectId elements under "return" and cast to the
            // array type. A null part gives a null array.
            return ((objectId[])(results[0]));
        }
        
        /// <remarks/>
        public void getApplicationsAsync(sessionId arg0, objectId arg1) {
            // Calls the userState overload with null.
            this.getApplicationsAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getApplicationsAsync(sessionId arg0, objectId arg1, object userState) {
            // Creates the callback delegate only if no earlier getApplicationsAsync call has done
            // so.
            if ((this.getApplicationsOperationCompleted == null)) {
                this.getApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetApplicationsOperationCompleted);
            }
            // arg1 is a single objectId here, unlike the batch operations that take arrays.
            this.InvokeAsync("getApplications", new object[] {
                        arg0,
                        arg1}, this.getApplicationsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Translates the base-class completion into getApplicationsCompleted for the id list.
        /// </summary>
        private void OngetApplicationsOperationCompleted(object arg) {
            if ((this.getApplicationsCompleted != null)) {
                // Cast to reach Results, Error, Cancelled and UserState of the finished call.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A handler receives the proxy as sender together with the typed args.
                this.getApplicationsCompleted(this, new getApplicationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public applicationInfo[] getApplicationsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            // Batch form of getApplicationInfo: one request carries all ids in arg1 as "item"
            // elements and returns an applicationInfo array.
            object[] results = this.Invoke("getApplicationsInfo", new object[] {
                        arg0,
                        arg1});
            // The array comes from the "item" children of the "return" element.
            return ((applicationInfo[])(results[0]));
        }
        
        /// <remarks/>
        public void getApplicationsInfoAsync(sessionId arg0, objectId[] arg1) {
            // Null userState variant.
            this.getApplicationsInfoAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getApplicationsInfoAsync(sessionId arg0, objectId[] arg1, object userState) {
            // The field keeps the delegate between getApplicationsInfoAsync calls.
            if ((this.getApplicationsInfoOperationCompleted == null)) {
                this.getApplicationsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetApplicationsInfoOperationCompleted);
            }
            // Sends the array unchanged as the second argument, matching the blocking method's
            // parameter order.
            this.InvokeAsync("getApplicationsInfo", new object[] {
                        arg0,
                        arg1}, this.getApplicationsInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Invoked through the SendOrPostCallback once the getApplicationsInfo reply has been
        /// handled by the base class.
        /// </summary>
        private void OngetApplicationsInfoOperationCompleted(object arg) {
            // No subscriber means no notification and no surfaced error.
            if ((this.getApplicationsInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards all four completion fields into the typed args.
                this.getApplicationsInfoCompleted(this, new getApplicationsInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public audioDecoratorDetail getAudioDecoratorDetail(sessionId arg0, objectId arg1) {
            // Reads one audio decorator's detail for the id in arg1 under the session in arg0,
            // blocking until the reply is parsed or an exception is thrown.
            object[] results = this.Invoke("getAudioDecoratorDetail", new object[] {
                        arg0,
                        arg1});
            // The single returned part is cast to audioDecoratorDetail.
            return ((audioDecoratorDetail)(results[0]));
        }
        
        /// <remarks/>
        public void getAudioDecoratorDetailAsync(sessionId arg0, objectId arg1) {
            // Delegates to the three-argument overload with no caller token.
            this.getAudioDecoratorDetailAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getAudioDecoratorDetailAsync(sessionId arg0, objectId arg1, object userState) {
            // Lazily creates the completion delegate for audio decorator detail.
            if ((this.getAudioDecoratorDetailOperationCompleted == null)) {
                this.getAudioDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetAudioDecoratorDetailOperationCompleted);
            }
            // The completion delegate passed here is the one cached in the field above.
            this.InvokeAsync("getAudioDecoratorDetail", new object[] {
                        arg0,
                        arg1}, this.getAudioDecoratorDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises getAudioDecoratorDetailCompleted from the posted completion.
        /// </summary>
        private void OngetAudioDecoratorDetailOperationCompleted(object arg) {
            // Skipped entirely when no handler is attached.
            if ((this.getAudioDecoratorDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Typed args carry the untyped Results array plus error, cancel flag and user
                // token.
                this.getAudioDecoratorDetailCompleted(this, new getAudioDecoratorDetailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public audioDecoratorDetail[] getAudioDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            // Plural counterpart of getAudioDecoratorDetail. Ids go out as repeated unqualified
            // "item" elements inside arg1 and come back as an array of details.
            object[] results = this.Invoke("getAudioDecoratorsDetail", new object[] {
                        arg0,
                        arg1});
            // The cast targets the array type, so a null part from the service yields a null array
            // rather than an empty one.
            return ((audioDecoratorDetail[])(results[0]));
        }
        
        /// <remarks/>
        public void getAudioDecoratorsDetailAsync(sessionId arg0, objectId[] arg1) {
            // Forwards with a null userState.
            this.getAudioDecoratorsDetailAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getAudioDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, object userState) {
            // Field-cached delegate shared by all batch audio-detail async calls on this proxy.
            if ((this.getAudioDecoratorsDetailOperationCompleted == null)) {
                this.getAudioDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetAudioDecoratorsDetailOperationCompleted);
            }
            // Starts the batch request without blocking the caller.
            this.InvokeAsync("getAudioDecoratorsDetail", new object[] {
                        arg0,
                        arg1}, this.getAudioDecoratorsDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for the batch audio-detail request.
        /// </summary>
        private void OngetAudioDecoratorsDetailOperationCompleted(object arg) {
            if ((this.getAudioDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Builds the operation-specific args from the base-class fields.
                this.getAudioDecoratorsDetailCompleted(this, new getAudioDecoratorsDetailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public borderDecoratorDetail getBorderDecoratorDetail(sessionId arg0, objectId arg1) {
            // Fetches one border decorator's detail. Faults and transport failures throw from
            // Invoke instead of returning a value.
            object[] results = this.Invoke("getBorderDecoratorDetail", new object[] {
                        arg0,
                        arg1});
            // The cast takes the first and only response part.
            return ((borderDecoratorDetail)(results[0]));
        }
        
        /// <remarks/>
        public void getBorderDecoratorDetailAsync(sessionId arg0, objectId arg1) {
            // No-token variant of the async call.
            this.getBorderDecoratorDetailAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getBorderDecoratorDetailAsync(sessionId arg0, objectId arg1, object userState) {
            // The delegate is created once per proxy instance.
            if ((this.getBorderDecoratorDetailOperationCompleted == null)) {
                this.getBorderDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetBorderDecoratorDetailOperationCompleted);
            }
            // The order of the argument array must stay aligned with the sync method's parameters.
            this.InvokeAsync("getBorderDecoratorDetail", new object[] {
                        arg0,
                        arg1}, this.getBorderDecoratorDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted back when the border-detail request finishes.
        /// </summary>
        private void OngetBorderDecoratorDetailOperationCompleted(object arg) {
            // With no listener, the result is dropped.
            if ((this.getBorderDecoratorDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Hands the outcome to subscribers as typed args.
                this.getBorderDecoratorDetailCompleted(this, new getBorderDecoratorDetailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public borderDecoratorDetail[] getBorderDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            // Batch variant for border decorators, sending the array in arg1 as unqualified "item"
            // elements.
            object[] results = this.Invoke("getBorderDecoratorsDetail", new object[] {
                        arg0,
                        arg1});
            // The reply's "return" wrapper deserializes into a borderDecoratorDetail array.
            return ((borderDecoratorDetail[])(results[0]));
        }
        
        /// <remarks/>
        public void getBorderDecoratorsDetailAsync(sessionId arg0, objectId[] arg1) {
            // Calls the userState overload with null.
            this.getBorderDecoratorsDetailAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getBorderDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, object userState) {
            // Reuses the delegate after the first batch border-detail call.
            if ((this.getBorderDecoratorsDetailOperationCompleted == null)) {
                this.getBorderDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetBorderDecoratorsDetailOperationCompleted);
            }
            // Queued asynchronously; completion is reported only through the event.
            this.InvokeAsync("getBorderDecoratorsDetail", new object[] {
                        arg0,
                        arg1}, this.getBorderDecoratorsDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the batch border-detail call.
        /// </summary>
        private void OngetBorderDecoratorsDetailOperationCompleted(object arg) {
            if ((this.getBorderDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies Results, Error, Cancelled and UserState into the typed args.
                this.getBorderDecoratorsDetailCompleted(this, new getBorderDecoratorsDetailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public configurationInfo getConfigurationInfo(sessionId arg0, objectId arg1) {
            // Reads configuration info for one id. The session id in arg0 is sent as the first RPC
            // part, ahead of the configuration id.
            object[] results = this.Invoke("getConfigurationInfo", new object[] {
                        arg0,
                        arg1});
            // A null reply part gives a null configurationInfo.
            return ((configurationInfo)(results[0]));
        }
        
        /// <remarks/>
        public void getConfigurationInfoAsync(sessionId arg0, objectId arg1) {
            // Convenience overload with no user token.
            this.getConfigurationInfoAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getConfigurationInfoAsync(sessionId arg0, objectId arg1, object userState) {
            // Creates the configuration-info callback on first use.
            if ((this.getConfigurationInfoOperationCompleted == null)) {
                this.getConfigurationInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetConfigurationInfoOperationCompleted);
            }
            // Same argument layout as the blocking getConfigurationInfo.
            this.InvokeAsync("getConfigurationInfo", new object[] {
                        arg0,
                        arg1}, this.getConfigurationInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises getConfigurationInfoCompleted when the posted completion arrives.
        /// </summary>
        private void OngetConfigurationInfoOperationCompleted(object arg) {
            // Nothing happens here without a subscriber.
            if ((this.getConfigurationInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Sender is this proxy; the args are built from the base-class result.
                this.getConfigurationInfoCompleted(this, new getConfigurationInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public configurationInfo[] getConfigurationsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            // Batch configuration lookup: every id in arg1 goes out in one request as "item"
            // elements.
            object[] results = this.Invoke("getConfigurationsInfo", new object[] {
                        arg0,
                        arg1});
            // Result items are read from "return" and cast to a configurationInfo array.
            return ((configurationInfo[])(results[0]));
        }
        
        /// <remarks/>
        public void getConfigurationsInfoAsync(sessionId arg0, objectId[] arg1) {
            // Passes null for userState.
            this.getConfigurationsInfoAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getConfigurationsInfoAsync(sessionId arg0, objectId[] arg1, object userState) {
            // Keeps one callback delegate for all batch configuration async calls.
            if ((this.getConfigurationsInfoOperationCompleted == null)) {
                this.getConfigurationsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetConfigurationsInfoOperationCompleted);
            }
            // Starts the request; the caller continues at once.
            this.InvokeAsync("getConfigurationsInfo", new object[] {
                        arg0,
                        arg1}, this.getConfigurationsInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for batch configuration info.
        /// </summary>
        private void OngetConfigurationsInfoOperationCompleted(object arg) {
            if ((this.getConfigurationsInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the outcome in the typed args for this operation.
                this.getConfigurationsInfoCompleted(this, new getConfigurationsInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public dateTimeDecoratorDetail getDateTimeDecoratorDetail(sessionId arg0, objectId arg1) {
            // Reads one date-time decorator's detail, blocking until the reply arrives or Invoke
            // throws.
            object[] results = this.Invoke("getDateTimeDecoratorDetail", new object[] {
                        arg0,
                        arg1});
            // Cast of the single "return" part.
            return ((dateTimeDecoratorDetail)(results[0]));
        }
        
        /// <remarks/>
        public void getDateTimeDecoratorDetailAsync(sessionId arg0, objectId arg1) {
            // Forwards with no caller token.
            this.getDateTimeDecoratorDetailAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getDateTimeDecoratorDetailAsync(sessionId arg0, objectId arg1, object userState) {
            // The delegate is built lazily and cached in the field.
            if ((this.getDateTimeDecoratorDetailOperationCompleted == null)) {
                this.getDateTimeDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDateTimeDecoratorDetailOperationCompleted);
            }
            // The operation name must match the blocking method's name for the base class to find
            // its SOAP metadata.
            this.InvokeAsync("getDateTimeDecoratorDetail", new object[] {
                        arg0,
                        arg1}, this.getDateTimeDecoratorDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the date-time detail request has completed, failed or been cancelled.
        /// </summary>
        private void OngetDateTimeDecoratorDetailOperationCompleted(object arg) {
            // Skipped without a handler.
            if ((this.getDateTimeDecoratorDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Delivers the typed args to subscribers.
                this.getDateTimeDecoratorDetailCompleted(this, new getDateTimeDecoratorDetailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public dateTimeDecoratorDetail[] getDateTimeDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            // Batch date-time decorator lookup with ids serialized as unqualified "item" elements.
            object[] results = this.Invoke("getDateTimeDecoratorsDetail", new object[] {
                        arg0,
                        arg1});
            // Returned items form the dateTimeDecoratorDetail array.
            return ((dateTimeDecoratorDetail[])(results[0]));
        }
        
        /// <remarks/>
        public void getDateTimeDecoratorsDetailAsync(sessionId arg0, objectId[] arg1) {
            // Null-token overload.
            this.getDateTimeDecoratorsDetailAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getDateTimeDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, object userState) {
            // One cached delegate serves every batch date-time call.
            if ((this.getDateTimeDecoratorsDetailOperationCompleted == null)) {
                this.getDateTimeDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDateTimeDecoratorsDetailOperationCompleted);
            }
            // Non-blocking start of the batch request.
            this.InvokeAsync("getDateTimeDecoratorsDetail", new object[] {
                        arg0,
                        arg1}, this.getDateTimeDecoratorsDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted completion for batch date-time details.
        /// </summary>
        private void OngetDateTimeDecoratorsDetailOperationCompleted(object arg) {
            if ((this.getDateTimeDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the typed completion event.
                this.getDateTimeDecoratorsDetailCompleted(this, new getDateTimeDecoratorsDetailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public decoratorInfo getDecoratorInfo(sessionId arg0, objectId arg1) {
            // Returns general decorator info for one id, which may be any of the decorator kinds
            // served by the detail calls above.
            object[] results = this.Invoke("getDecoratorInfo", new object[] {
                        arg0,
                        arg1});
            // The cast is to the general decoratorInfo type, not to a kind-specific detail type.
            return ((decoratorInfo)(results[0]));
        }
        
        /// <remarks/>
        public void getDecoratorInfoAsync(sessionId arg0, objectId arg1) {
            // Forwards with a null userState.
            this.getDecoratorInfoAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getDecoratorInfoAsync(sessionId arg0, objectId arg1, object userState) {
            // Lazy delegate creation for decorator info.
            if ((this.getDecoratorInfoOperationCompleted == null)) {
                this.getDecoratorInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDecoratorInfoOperationCompleted);
            }
            // Same two arguments as the blocking getDecoratorInfo.
            this.InvokeAsync("getDecoratorInfo", new object[] {
                        arg0,
                        arg1}, this.getDecoratorInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises getDecoratorInfoCompleted after the reply.
        /// </summary>
        private void OngetDecoratorInfoOperationCompleted(object arg) {
            // Without a handler, the result is discarded.
            if ((this.getDecoratorInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Builds typed args from the base-class completion.
                this.getDecoratorInfoCompleted(this, new getDecoratorInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] getDecorators(sessionId arg0, objectId arg1) {
            // Lists decorator ids for the object in arg1. The objectId[] result has the same type
            // as the arg1 of getDecoratorsInfo and of the per-kind batch detail calls, so the ids
            // can be resolved in one further request.
            object[] results = this.Invoke("getDecorators", new object[] {
                        arg0,
                        arg1});
            // The id array is read from the "item" elements under "return".
            return ((objectId[])(results[0]));
        }
        
        /// <remarks/>
        public void getDecoratorsAsync(sessionId arg0, objectId arg1) {
            // Calls the userState overload with null.
            this.getDecoratorsAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getDecoratorsAsync(sessionId arg0, objectId arg1, object userState) {
            // Caches the callback for decorator listing.
            if ((this.getDecoratorsOperationCompleted == null)) {
                this.getDecoratorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDecoratorsOperationCompleted);
            }
            // Starts the listing request asynchronously.
            this.InvokeAsync("getDecorators", new object[] {
                        arg0,
                        arg1}, this.getDecoratorsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for the decorator id list.
        /// </summary>
        private void OngetDecoratorsOperationCompleted(object arg) {
            if ((this.getDecoratorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the outcome as typed args.
                this.getDecoratorsCompleted(this, new getDecoratorsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decoratorInfo[] getDecoratorsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            // Batch general-info lookup for decorators, taking the id array that getDecorators
            // returns.
            object[] results = this.Invoke("getDecoratorsInfo", new object[] {
                        arg0,
                        arg1});
            // Cast to a decoratorInfo array built from the response items.
            return ((decoratorInfo[])(results[0]));
        }
        
        /// <remarks/>
        public void getDecoratorsInfoAsync(sessionId arg0, objectId[] arg1) {
            // Null-token forwarding overload.
            this.getDecoratorsInfoAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void getDecoratorsInfoAsync(sessionId arg0, objectId[] arg1, object userState) {
            // Delegate created once per proxy and reused.
            if ((this.getDecoratorsInfoOperationCompleted == null)) {
                this.getDecoratorsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDecoratorsInfoOperationCompleted);
            }
            // Non-blocking start of the request; the result arrives via
            // getDecoratorsInfoCompleted.
            this.InvokeAsync("getDecoratorsInfo", new object[] {
                        arg0,
                        arg1}, this.getDecoratorsInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handles the posted completion for batch decorator info.
        /// </summary>
        private void OngetDecoratorsInfoOperationCompleted(object arg) {
            if ((this.getDecoratorsInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the typed event with all four completion fields.
                this.getDecoratorsInfoCompleted(this, new getDecoratorsInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public displayInfo getDisplayInfo(sessionId arg0, objectId arg1) {
            // Blocking read of one display's info under the given session, using the same
            // RPC/literal request shape as the other single-id calls.
            object[] results = this.Invoke("getDisplayInfo", new object[] {
                        arg0,
                        arg1});
            // A null reply part gives a null displayInfo. A part of another type raises
            // InvalidCastException.
            return ((displayInfo)(results[0]));
        }
    }
}
