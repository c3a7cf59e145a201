/*
 * Wraps a family of unsubscribe operations of a remote SOAP service as client methods on a class
 * derived from SoapHttpClientProtocol. Each operation sends a session value and a string array,
 * and some also send one objectId or an objectId array; none returns a value. Every operation
 * follows one chain: a blocking method hands its name and an argument array to Invoke, a short
 * Async overload forwards with a null user state, and the full Async overload caches a
 * SendOrPostCallback in a per-operation field and starts InvokeAsync. When the call ends, a
 * private handler turns the InvokeCompletedEventArgs into an AsyncCompletedEventArgs and raises
 * that operation's Completed event. The operation-name strings must equal the C# method names that
 * carry the SOAP attributes, because the base class looks up serialization metadata by that name.
 */
namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    
    
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public void unsubscribeAllDecoratorsAsync(sessionId arg0, string[] arg1, object userState) {
            // The completion delegate is created only on the first async call on this instance and
            // then kept in the field, so later calls reuse one SendOrPostCallback instead of
            // allocating a new one each time. If the field is ever null again, the next call
            // simply rebuilds it.
            if ((this.unsubscribeAllDecoratorsOperationCompleted == null)) {
                this.unsubscribeAllDecoratorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllDecoratorsOperationCompleted);
            }
            // InvokeAsync returns at once and does the network work in the background. It finds
            // the SOAP metadata through the method named "unsubscribeAllDecorators" in this class,
            // so this string must stay identical to that method name. The arguments are matched to
            // its parameters by position, so the array order is significant.
            this.InvokeAsync("unsubscribeAllDecorators", new object[] {
                        arg0,
                        arg1}, this.unsubscribeAllDecoratorsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Bridges the base class's completion callback to the public event. The object passed in
        /// is the InvokeCompletedEventArgs built by the base class for this call, which is what
        /// makes the cast below valid. It runs through the callback that InvokeAsync posts when the
        /// call finishes, fails or is cancelled.
        /// </summary>
        private void OnunsubscribeAllDecoratorsOperationCompleted(object arg) {
            // With no handler attached, the completion is dropped without notice, and so is any
            // error it carries. A caller that needs to see server faults or transport failures
            // must subscribe before starting the call.
            if ((this.unsubscribeAllDecoratorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Only Error, Cancelled and UserState are copied, because the operation has no
                // return value and invokeArgs.Results is never read. For example, a call started
                // with userState "a" that the server rejects with a fault reaches handlers with
                // Error set to that exception, Cancelled false and UserState "a".
                this.unsubscribeAllDecoratorsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAllDisplays(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Blocks the calling thread until the server replies, and a SOAP fault or transport
            // failure surfaces as an exception thrown from Invoke. As the attributes say, the
            // request uses RPC style with literal use and an empty SOAPAction, and each string in
            // arg1 is written as an unqualified item element.
            this.Invoke("unsubscribeAllDisplays", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void unsubscribeAllDisplaysAsync(sessionId arg0, string[] arg1) {
            // This convenience overload passes null as userState. Every call made this way shares
            // that same null state, so the Completed handler cannot tell overlapping
            // unsubscribeAllDisplays calls apart by UserState.
            this.unsubscribeAllDisplaysAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void unsubscribeAllDisplaysAsync(sessionId arg0, string[] arg1, object userState) {
            // The cached delegate is bound to this instance's handler, so completions raise the
            // event on this client object and not on any other client.
            if ((this.unsubscribeAllDisplaysOperationCompleted == null)) {
                this.unsubscribeAllDisplaysOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllDisplaysOperationCompleted);
            }
            // Sends arg0 and then arg1, an order that must match the unsubscribeAllDisplays
            // parameters, because the base class serializes the array positionally against that
            // method's signature. The userState given here is returned unchanged in the completion
            // event.
            this.InvokeAsync("unsubscribeAllDisplays", new object[] {
                        arg0,
                        arg1}, this.unsubscribeAllDisplaysOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once for each unsubscribeAllDisplays call when it succeeds, fails or is cancelled.
        /// A cancellation comes from the base class's CancelAsync called with the same userState,
        /// and it shows up here as Cancelled true.
        /// </summary>
        private void OnunsubscribeAllDisplaysOperationCompleted(object arg) {
            if ((this.unsubscribeAllDisplaysCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers receive this client as the sender, so one handler can serve several
                // client instances and still tell them apart.
                this.unsubscribeAllDisplaysCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAllDisplets(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Builds a two-element array of the session and the string array. An empty arg1 is
            // serialized as a wrapper element with no item children, and the request is sent all
            // the same.
            this.Invoke("unsubscribeAllDisplets", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void unsubscribeAllDispletsAsync(sessionId arg0, string[] arg1) {
            // Forwards with a null userState, so a handler for this overload cannot tell which of
            // several pending unsubscribeAllDisplets calls finished.
            this.unsubscribeAllDispletsAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void unsubscribeAllDispletsAsync(sessionId arg0, string[] arg1, object userState) {
            // Lazily creates the callback for unsubscribeAllDisplets on first use. Every later
            // async call of this operation on the same instance reuses that delegate.
            if ((this.unsubscribeAllDispletsOperationCompleted == null)) {
                this.unsubscribeAllDispletsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllDispletsOperationCompleted);
            }
            // The name string selects both the SOAP operation and the local metadata, so it must
            // match the synchronous method above exactly, including its casing.
            this.InvokeAsync("unsubscribeAllDisplets", new object[] {
                        arg0,
                        arg1}, this.unsubscribeAllDispletsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Called through the cached delegate after an unsubscribeAllDisplets call ends. It does
        /// nothing beyond raising the event, so no state on this client changes when the call
        /// completes.
        /// </summary>
        private void OnunsubscribeAllDispletsOperationCompleted(object arg) {
            if ((this.unsubscribeAllDispletsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error is null on success. Otherwise it holds the exception that the synchronous
                // form would have thrown, so handlers should check it before treating the
                // unsubscribe as done.
                this.unsubscribeAllDispletsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAllPerspectives(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Synchronous form: it returns only after the server has answered, and it raises an
            // exception instead of returning a status when the server reports a fault.
            this.Invoke("unsubscribeAllPerspectives", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void unsubscribeAllPerspectivesAsync(sessionId arg0, string[] arg1) {
            // Delegates to the full overload with no user state. It is meant for callers that
            // start at most one unsubscribeAllPerspectives call at a time, or that don't need to
            // match results to calls.
            this.unsubscribeAllPerspectivesAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void unsubscribeAllPerspectivesAsync(sessionId arg0, string[] arg1, object userState) {
            // The cached field keeps one delegate per operation, so unsubscribeAllPerspectives
            // completions never reach the handlers of any other operation.
            if ((this.unsubscribeAllPerspectivesOperationCompleted == null)) {
                this.unsubscribeAllPerspectivesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllPerspectivesOperationCompleted);
            }
            // The call runs in the background and its result arrives only through
            // unsubscribeAllPerspectivesCompleted. Code that must act after the unsubscribe should
            // do so in that handler, not right after this line.
            this.InvokeAsync("unsubscribeAllPerspectives", new object[] {
                        arg0,
                        arg1}, this.unsubscribeAllPerspectivesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Translates the base class's completion into the event. Since the event is read and
        /// raised only at completion, handlers added after the call started still receive it.
        /// </summary>
        private void OnunsubscribeAllPerspectivesOperationCompleted(object arg) {
            if ((this.unsubscribeAllPerspectivesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The new AsyncCompletedEventArgs carries the same three values as invokeArgs,
                // which lets handlers use the standard pattern of checking Cancelled and Error
                // before going on.
                this.unsubscribeAllPerspectivesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAllSnapshots(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Same request shape as the other All methods: the session and an array of unqualified
            // item strings. The call is made in the caller's thread and blocks it until the reply
            // arrives.
            this.Invoke("unsubscribeAllSnapshots", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void unsubscribeAllSnapshotsAsync(sessionId arg0, string[] arg1) {
            // The two-argument form is just a shorthand. It produces the same request as the
            // three-argument form and differs only in that UserState is null in the completion
            // event.
            this.unsubscribeAllSnapshotsAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void unsubscribeAllSnapshotsAsync(sessionId arg0, string[] arg1, object userState) {
            // The delegate is created once, the first time unsubscribeAllSnapshotsAsync starts a
            // call on this instance.
            if ((this.unsubscribeAllSnapshotsOperationCompleted == null)) {
                this.unsubscribeAllSnapshotsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllSnapshotsOperationCompleted);
            }
            // Starts the request and returns right away. If the base class cannot start the call,
            // the failure is reported through the completion event rather than thrown here.
            this.InvokeAsync("unsubscribeAllSnapshots", new object[] {
                        arg0,
                        arg1}, this.unsubscribeAllSnapshotsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs after each unsubscribeAllSnapshots call ends and forwards its outcome to
        /// subscribers, if there are any.
        /// </summary>
        private void OnunsubscribeAllSnapshotsOperationCompleted(object arg) {
            if ((this.unsubscribeAllSnapshotsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results in invokeArgs are discarded, since the operation is declared void and
                // there is nothing to hand back.
                this.unsubscribeAllSnapshotsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAllSources(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Blocks until the server answers. A null arg0 or arg1 is still passed to Invoke, and
            // how it is encoded is left to the serializer.
            this.Invoke("unsubscribeAllSources", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void unsubscribeAllSourcesAsync(sessionId arg0, string[] arg1) {
            // Convenience overload with a null userState. Use the full overload whenever several
            // unsubscribeAllSources calls may be in flight at once.
            this.unsubscribeAllSourcesAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void unsubscribeAllSourcesAsync(sessionId arg0, string[] arg1, object userState) {
            // Same lazy initialization as the other async methods. The delegate targets
            // OnunsubscribeAllSourcesOperationCompleted on this instance.
            if ((this.unsubscribeAllSourcesOperationCompleted == null)) {
                this.unsubscribeAllSourcesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllSourcesOperationCompleted);
            }
            // The argument order must match unsubscribeAllSources, because the base class reads
            // the parameter list of that method to serialize the request.
            this.InvokeAsync("unsubscribeAllSources", new object[] {
                        arg0,
                        arg1}, this.unsubscribeAllSourcesOperationCompleted, userState);
        }
        
        /// <summary>
        /// The handler's only job is to adapt the completion arguments and raise the event, and it
        /// keeps no record of past calls.
        /// </summary>
        private void OnunsubscribeAllSourcesOperationCompleted(object arg) {
            if ((this.unsubscribeAllSourcesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes this client as sender together with the call's error, cancellation flag
                // and user state.
                this.unsubscribeAllSourcesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAllSquidModeConfigurations(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Same two-argument pattern. The method name here, the name string below and the
            // operation name on the server must stay in step, or the call is sent to the wrong
            // operation.
            this.Invoke("unsubscribeAllSquidModeConfigurations", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void unsubscribeAllSquidModeConfigurationsAsync(sessionId arg0, string[] arg1) {
            // Forwards with null state to the full unsubscribeAllSquidModeConfigurations overload.
            this.unsubscribeAllSquidModeConfigurationsAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void unsubscribeAllSquidModeConfigurationsAsync(sessionId arg0, string[] arg1, object userState) {
            // Builds the cached completion delegate only if it has not been created yet.
            if ((this.unsubscribeAllSquidModeConfigurationsOperationCompleted == null)) {
                this.unsubscribeAllSquidModeConfigurationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllSquidModeConfigurationsOperationCompleted);
            }
            // Returns at once, and the outcome is delivered through
            // unsubscribeAllSquidModeConfigurationsCompleted.
            this.InvokeAsync("unsubscribeAllSquidModeConfigurations", new object[] {
                        arg0,
                        arg1}, this.unsubscribeAllSquidModeConfigurationsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Reached through the cached delegate when the background call finishes, whether it
        /// succeeded or not.
        /// </summary>
        private void OnunsubscribeAllSquidModeConfigurationsOperationCompleted(object arg) {
            if ((this.unsubscribeAllSquidModeConfigurationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers should look at Error, because a failed unsubscribe is reported only
                // through the event and never thrown to the code that started it.
                this.unsubscribeAllSquidModeConfigurationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAllSystemProperties(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Synchronous call: it blocks, returns nothing, and reports failure only by throwing.
            this.Invoke("unsubscribeAllSystemProperties", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void unsubscribeAllSystemPropertiesAsync(sessionId arg0, string[] arg1) {
            // Null userState shorthand for unsubscribeAllSystemPropertiesAsync.
            this.unsubscribeAllSystemPropertiesAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void unsubscribeAllSystemPropertiesAsync(sessionId arg0, string[] arg1, object userState) {
            // Creates the delegate once per instance and keeps it for all later
            // unsubscribeAllSystemProperties calls.
            if ((this.unsubscribeAllSystemPropertiesOperationCompleted == null)) {
                this.unsubscribeAllSystemPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllSystemPropertiesOperationCompleted);
            }
            // The name string is the lookup key for the SOAP metadata of
            // unsubscribeAllSystemProperties, so it must change together with that method's name.
            this.InvokeAsync("unsubscribeAllSystemProperties", new object[] {
                        arg0,
                        arg1}, this.unsubscribeAllSystemPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the outcome of each unsubscribeAllSystemProperties call to its event.
        /// </summary>
        private void OnunsubscribeAllSystemPropertiesOperationCompleted(object arg) {
            if ((this.unsubscribeAllSystemPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // UserState is passed through unchanged, so callers can attach any object, such as
                // a request marker, and read it back here.
                this.unsubscribeAllSystemPropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAllSystemVariables(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Blocks until the server acknowledges the call. arg1 is serialized as item elements
            // without a namespace, as the parameter attribute requires.
            this.Invoke("unsubscribeAllSystemVariables", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void unsubscribeAllSystemVariablesAsync(sessionId arg0, string[] arg1) {
            // Forwards to the full overload with null as the user state.
            this.unsubscribeAllSystemVariablesAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void unsubscribeAllSystemVariablesAsync(sessionId arg0, string[] arg1, object userState) {
            // Lazy, one-time creation of the completion callback for
            // unsubscribeAllSystemVariables.
            if ((this.unsubscribeAllSystemVariablesOperationCompleted == null)) {
                this.unsubscribeAllSystemVariablesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllSystemVariablesOperationCompleted);
            }
            // Starts the request in the background, and the caller learns the result only from
            // unsubscribeAllSystemVariablesCompleted.
            this.InvokeAsync("unsubscribeAllSystemVariables", new object[] {
                        arg0,
                        arg1}, this.unsubscribeAllSystemVariablesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once for each completed unsubscribeAllSystemVariables call and does nothing if no
        /// handler is attached.
        /// </summary>
        private void OnunsubscribeAllSystemVariablesOperationCompleted(object arg) {
            if ((this.unsubscribeAllSystemVariablesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The event arguments hold no result, only the outcome flags and the caller's
                // state.
                this.unsubscribeAllSystemVariablesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAllTilers(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Same blocking pattern as the other All methods, with the session and one string
            // array.
            this.Invoke("unsubscribeAllTilers", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void unsubscribeAllTilersAsync(sessionId arg0, string[] arg1) {
            // Convenience overload with null state for unsubscribeAllTilersAsync.
            this.unsubscribeAllTilersAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void unsubscribeAllTilersAsync(sessionId arg0, string[] arg1, object userState) {
            // The callback is created on first use and reused afterwards.
            if ((this.unsubscribeAllTilersOperationCompleted == null)) {
                this.unsubscribeAllTilersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllTilersOperationCompleted);
            }
            // Positional argument array for unsubscribeAllTilers, which must keep arg0 before
            // arg1.
            this.InvokeAsync("unsubscribeAllTilers", new object[] {
                        arg0,
                        arg1}, this.unsubscribeAllTilersOperationCompleted, userState);
        }
        
        /// <summary>
        /// Adapter from the base class's callback to unsubscribeAllTilersCompleted.
        /// </summary>
        private void OnunsubscribeAllTilersOperationCompleted(object arg) {
            if ((this.unsubscribeAllTilersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the event with the error, cancellation flag and user state of the
                // finished call.
                this.unsubscribeAllTilersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAllWindows(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Blocking unsubscribe for windows. The request carries only the session and the
            // string array, with no object identifier.
            this.Invoke("unsubscribeAllWindows", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void unsubscribeAllWindowsAsync(sessionId arg0, string[] arg1) {
            // Shorthand with null userState.
            this.unsubscribeAllWindowsAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void unsubscribeAllWindowsAsync(sessionId arg0, string[] arg1, object userState) {
            // Per-instance lazy creation of the completion delegate for unsubscribeAllWindows.
            if ((this.unsubscribeAllWindowsOperationCompleted == null)) {
                this.unsubscribeAllWindowsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllWindowsOperationCompleted);
            }
            // Non-blocking start, with the result delivered through
            // unsubscribeAllWindowsCompleted.
            this.InvokeAsync("unsubscribeAllWindows", new object[] {
                        arg0,
                        arg1}, this.unsubscribeAllWindowsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handles the end of each unsubscribeAllWindows call.
        /// </summary>
        private void OnunsubscribeAllWindowsOperationCompleted(object arg) {
            if ((this.unsubscribeAllWindowsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers get the sender and an AsyncCompletedEventArgs, and no result object.
                this.unsubscribeAllWindowsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeApplication(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            // Unlike the All methods, this call names a single object. arg1 is one objectId sent
            // between the session and the string array, and the three-element array must keep that
            // order to match the method's parameters.
            this.Invoke("unsubscribeApplication", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void unsubscribeApplicationAsync(sessionId arg0, objectId arg1, string[] arg2) {
            // Forwards all three arguments with a null userState.
            this.unsubscribeApplicationAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void unsubscribeApplicationAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            // Caches the delegate for unsubscribeApplication on the first async call.
            if ((this.unsubscribeApplicationOperationCompleted == null)) {
                this.unsubscribeApplicationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeApplicationOperationCompleted);
            }
            // Sends the session, the objectId and the string array in parameter order, and returns
            // before the server answers.
            this.InvokeAsync("unsubscribeApplication", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeApplicationOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion adapter for unsubscribeApplication calls.
        /// </summary>
        private void OnunsubscribeApplicationOperationCompleted(object arg) {
            if ((this.unsubscribeApplicationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Reports the outcome for the single object named in the call. Handlers that need
                // to know which object it was must pass that information in userState.
                this.unsubscribeApplicationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeApplications(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            // Takes an array of objectId values, each serialized as an unqualified item element
            // like the strings in arg2. Both arrays go in one request, so one call covers several
            // objects, and a fault fails the whole call rather than one entry.
            this.Invoke("unsubscribeApplications", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void unsubscribeApplicationsAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
            // Forwards the objectId array and string array with no user state.
            this.unsubscribeApplicationsAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void unsubscribeApplicationsAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
            // Lazy one-time creation of the completion delegate for unsubscribeApplications.
            if ((this.unsubscribeApplicationsOperationCompleted == null)) {
                this.unsubscribeApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeApplicationsOperationCompleted);
            }
            // Sends both arrays in a single background request in the order session, ids, strings.
            this.InvokeAsync("unsubscribeApplications", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeApplicationsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs after the batched unsubscribeApplications call finishes.
        /// </summary>
        private void OnunsubscribeApplicationsOperationCompleted(object arg) {
            if ((this.unsubscribeApplicationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The one event covers the whole batch, because AsyncCompletedEventArgs has no
                // per-item outcome.
                this.unsubscribeApplicationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeConfiguration(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            // Single-object form: one objectId plus the string array, with a blocking call.
            this.Invoke("unsubscribeConfiguration", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void unsubscribeConfigurationAsync(sessionId arg0, objectId arg1, string[] arg2) {
            // Null userState shorthand for unsubscribeConfigurationAsync.
            this.unsubscribeConfigurationAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void unsubscribeConfigurationAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            // Creates and keeps the unsubscribeConfiguration callback on first use.
            if ((this.unsubscribeConfigurationOperationCompleted == null)) {
                this.unsubscribeConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeConfigurationOperationCompleted);
            }
            // The three arguments are sent positionally, and the call returns immediately.
            this.InvokeAsync("unsubscribeConfiguration", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeConfigurationOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion adapter for unsubscribeConfiguration.
        /// </summary>
        private void OnunsubscribeConfigurationOperationCompleted(object arg) {
            if ((this.unsubscribeConfigurationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the error, cancellation flag and user state to the event.
                this.unsubscribeConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeConfigurationPool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Takes no object identifier, only the session and the string array. It has the shape
            // of the All methods, not of unsubscribeConfiguration.
            this.Invoke("unsubscribeConfigurationPool", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void unsubscribeConfigurationPoolAsync(sessionId arg0, string[] arg1) {
            // Forwards with a null userState.
            this.unsubscribeConfigurationPoolAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void unsubscribeConfigurationPoolAsync(sessionId arg0, string[] arg1, object userState) {
            // Builds the cached delegate for unsubscribeConfigurationPool only once per instance.
            if ((this.unsubscribeConfigurationPoolOperationCompleted == null)) {
                this.unsubscribeConfigurationPoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeConfigurationPoolOperationCompleted);
            }
            // Starts the call without blocking, and the outcome arrives through
            // unsubscribeConfigurationPoolCompleted.
            this.InvokeAsync("unsubscribeConfigurationPool", new object[] {
                        arg0,
                        arg1}, this.unsubscribeConfigurationPoolOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when an unsubscribeConfigurationPool call ends.
        /// </summary>
        private void OnunsubscribeConfigurationPoolOperationCompleted(object arg) {
            if ((this.unsubscribeConfigurationPoolCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the event with no result payload.
                this.unsubscribeConfigurationPoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeConfigurations(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            // Batched form over an objectId array and a string array, both serialized as item
            // elements in one blocking request.
            this.Invoke("unsubscribeConfigurations", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void unsubscribeConfigurationsAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
            // Null-state shorthand for the batched async call.
            this.unsubscribeConfigurationsAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void unsubscribeConfigurationsAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
            // Caches the completion delegate for unsubscribeConfigurations.
            if ((this.unsubscribeConfigurationsOperationCompleted == null)) {
                this.unsubscribeConfigurationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeConfigurationsOperationCompleted);
            }
            // Sends session, id array and string array in parameter order, and returns before the
            // reply arrives.
            this.InvokeAsync("unsubscribeConfigurations", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeConfigurationsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion adapter for the batched unsubscribeConfigurations call.
        /// </summary>
        private void OnunsubscribeConfigurationsOperationCompleted(object arg) {
            if ((this.unsubscribeConfigurationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // One event reports the outcome of the whole batch.
                this.unsubscribeConfigurationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeDecorator(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            // Single-object form for decorators, taking one objectId and the string array.
            this.Invoke("unsubscribeDecorator", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void unsubscribeDecoratorAsync(sessionId arg0, objectId arg1, string[] arg2) {
            // Forwards with no user state.
            this.unsubscribeDecoratorAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void unsubscribeDecoratorAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            // Lazy creation of the unsubscribeDecorator callback.
            if ((this.unsubscribeDecoratorOperationCompleted == null)) {
                this.unsubscribeDecoratorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeDecoratorOperationCompleted);
            }
            // The positional order must match unsubscribeDecorator's parameters.
            this.InvokeAsync("unsubscribeDecorator", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeDecoratorOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handles the end of each unsubscribeDecorator call.
        /// </summary>
        private void OnunsubscribeDecoratorOperationCompleted(object arg) {
            if ((this.unsubscribeDecoratorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Reports the error, cancellation flag and user state to subscribers.
                this.unsubscribeDecoratorCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeDecoratorTemplatePool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Takes only the session and the string array. It blocks until the reply arrives and
            // throws if the server returns a fault.
            this.Invoke("unsubscribeDecoratorTemplatePool", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void unsubscribeDecoratorTemplatePoolAsync(sessionId arg0, string[] arg1) {
            // Forwards to the full overload with null as userState.
            this.unsubscribeDecoratorTemplatePoolAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void unsubscribeDecoratorTemplatePoolAsync(sessionId arg0, string[] arg1, object userState) {
            // Creates the completion delegate on the first async call, pointing it at
            // OnunsubscribeDecoratorTemplatePoolOperationCompleted, and reuses it afterwards.
            if ((this.unsubscribeDecoratorTemplatePoolOperationCompleted == null)) {
                this.unsubscribeDecoratorTemplatePoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeDecoratorTemplatePoolOperationCompleted);
            }
            // Starts the request in the background. The name string must match
            // unsubscribeDecoratorTemplatePool so the base class can find its SOAP metadata.
            this.InvokeAsync("unsubscribeDecoratorTemplatePool", new object[] {
                        arg0,
                        arg1}, this.unsubscribeDecoratorTemplatePoolOperationCompleted, userState);
        }
    }
}
