/*
 * Client-side proxy operations that send SOAP RPC requests to a remote perspective management
 * service for subscribing to tilers, windows and default settings, unbinding objects and system
 * values, unsharing applications or perspectives from a display, and unsubscribing. Each operation
 * follows one pattern: a blocking method that calls the base class Invoke with the operation name
 * and an argument array, an async overload that passes a null userState, a full async overload
 * that lazily creates one SendOrPostCallback stored in a per-operation field and calls
 * InvokeAsync, and a completion handler that turns the base class result into an event. The only
 * state shared across calls is those cached callback fields and the events they raise. A caller
 * using the async form must attach to the matching Completed event before the call finishes, or
 * the outcome, including any error, is dropped.
 */
namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// An empty SOAP action, RPC style and literal use mean the request body is one wrapper
        /// element named after the operation, in the given request namespace, whose child elements
        /// are the parameters in declaration order; the response is read from a wrapper in the
        /// response namespace. The XmlArrayItem attribute on arg2 writes each string as its own
        /// unqualified item element, so an array of two strings becomes two item children.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeTiler(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            // Invoke looks up the operation by name, serializes the array by position against the
            // method's parameters, and blocks until the reply arrives; a SOAP fault or transport
            // failure is thrown here. The returned array is not read because the operation has no
            // return value, so success is simply the absence of an exception.
            object[] results = this.Invoke("subscribeTiler", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }

        /// <summary>
        /// Passing a null userState means the completion event gives the handler no token to tell
        /// this call apart from other pending subscribeTiler calls.
        /// </summary>
        public void subscribeTilerAsync(sessionId arg0, objectId arg1, string[] arg2) {
            this.subscribeTilerAsync(arg0, arg1, arg2, null);
        }

        /// <summary>
        /// The callback delegate is built on the first async call and kept in the field, so later
        /// calls reuse the same instance instead of allocating a new one each time.
        /// </summary>
        public void subscribeTilerAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            if ((this.subscribeTilerOperationCompleted == null)) {
                this.subscribeTilerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeTilerOperationCompleted);
            }
            // InvokeAsync returns at once; when the exchange ends, the base class posts the cached
            // callback with an InvokeCompletedEventArgs built from the outcome and the userState
            // passed here.
            this.InvokeAsync("subscribeTiler", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.subscribeTilerOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the async subscribeTiler exchange ends, on whatever context the base class
        /// posts to; with no subscribers nothing happens and any error from the call is lost.
        /// </summary>
        private void OnsubscribeTilerOperationCompleted(object arg) {
            if ((this.subscribeTilerCompleted != null)) {
                // The cast only holds because InvokeAsync always hands its callback an
                // InvokeCompletedEventArgs; a callback wired to another source would fail here.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Plain AsyncCompletedEventArgs is enough because there are no results to return:
                // handlers check Error and Cancelled and read back UserState.
                this.subscribeTilerCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same binding as subscribeTiler, but with no object identifier: the request carries only
        /// the session and a list of strings, each written as an unqualified item element.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeTilerPool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Two positional arguments, matching the two declared parameters; changing their order
            // would put the session where the list is expected in the request.
            object[] results = this.Invoke("subscribeTilerPool", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <summary>
        /// Forwards with a null userState, so a caller cannot match this result to a specific
        /// request if several run at once.
        /// </summary>
        public void subscribeTilerPoolAsync(sessionId arg0, string[] arg1) {
            this.subscribeTilerPoolAsync(arg0, arg1, null);
        }
        
        /// <summary>
        /// The callback field for this operation is separate from subscribeTiler's, so each
        /// operation's completion goes to its own handler and event.
        /// </summary>
        public void subscribeTilerPoolAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.subscribeTilerPoolOperationCompleted == null)) {
                this.subscribeTilerPoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeTilerPoolOperationCompleted);
            }
            // Non-blocking; faults are not thrown here but come back through Error on the
            // completion event.
            this.InvokeAsync("subscribeTilerPool", new object[] {
                        arg0,
                        arg1}, this.subscribeTilerPoolOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises subscribeTilerPoolCompleted only when it has subscribers; otherwise the outcome
        /// is discarded.
        /// </summary>
        private void OnsubscribeTilerPoolOperationCompleted(object arg) {
            if ((this.subscribeTilerPoolCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeTilerPoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes two arrays, each serialized independently as unqualified item elements; the server
        /// receives them as separate lists, so for example three identifiers and two strings give
        /// three items under one parameter and two under the other.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeTilers(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            // Blocking call whose argument order must match the signature: session, identifier
            // array, string array.
            object[] results = this.Invoke("subscribeTilers", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <summary>
        /// Convenience overload with no userState, forwarding to the four-argument form.
        /// </summary>
        public void subscribeTilersAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
            this.subscribeTilersAsync(arg0, arg1, arg2, null);
        }
        
        /// <summary>
        /// Lazily sets the completion callback for this operation on its first asynchronous use.
        /// </summary>
        public void subscribeTilersAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
            if ((this.subscribeTilersOperationCompleted == null)) {
                this.subscribeTilersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeTilersOperationCompleted);
            }
            // Arrays are passed by reference into the argument array; serialization happens later,
            // when the base class sends the request.
            this.InvokeAsync("subscribeTilers", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.subscribeTilersOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the async outcome into subscribeTilersCompleted, carrying only Error, Cancelled
        /// and UserState.
        /// </summary>
        private void OnsubscribeTilersOperationCompleted(object arg) {
            if ((this.subscribeTilersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeTilersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Binding identical to the other list-only subscriptions: a session plus a string array
        /// written as item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeVideoAudioDefaultSetting(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Blocks until the reply; the empty results array is ignored and faults surface as
            // exceptions.
            object[] results = this.Invoke("subscribeVideoAudioDefaultSetting", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <summary>
        /// Forwards with a null userState token.
        /// </summary>
        public void subscribeVideoAudioDefaultSettingAsync(sessionId arg0, string[] arg1) {
            this.subscribeVideoAudioDefaultSettingAsync(arg0, arg1, null);
        }
        
        /// <summary>
        /// Creates and caches the completion callback on the first asynchronous request for this
        /// operation.
        /// </summary>
        public void subscribeVideoAudioDefaultSettingAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.subscribeVideoAudioDefaultSettingOperationCompleted == null)) {
                this.subscribeVideoAudioDefaultSettingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeVideoAudioDefaultSettingOperationCompleted);
            }
            // Starts the request without blocking; the outcome arrives through
            // OnsubscribeVideoAudioDefaultSettingOperationCompleted.
            this.InvokeAsync("subscribeVideoAudioDefaultSetting", new object[] {
                        arg0,
                        arg1}, this.subscribeVideoAudioDefaultSettingOperationCompleted, userState);
        }
        
        /// <summary>
        /// Without a subscriber to subscribeVideoAudioDefaultSettingCompleted, a failed async call
        /// goes unnoticed.
        /// </summary>
        private void OnsubscribeVideoAudioDefaultSettingOperationCompleted(object arg) {
            if ((this.subscribeVideoAudioDefaultSettingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeVideoAudioDefaultSettingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Single-object form of subscribeWindows: one identifier plus a string array of item
        /// elements, in that order.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeWindow(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            // Synchronous send; the positional array mirrors the three declared parameters.
            object[] results = this.Invoke("subscribeWindow", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <summary>
        /// Null userState overload for subscribeWindow.
        /// </summary>
        public void subscribeWindowAsync(sessionId arg0, objectId arg1, string[] arg2) {
            this.subscribeWindowAsync(arg0, arg1, arg2, null);
        }
        
        /// <summary>
        /// Callback field is filled once and reused by every later subscribeWindowAsync call.
        /// </summary>
        public void subscribeWindowAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            if ((this.subscribeWindowOperationCompleted == null)) {
                this.subscribeWindowOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeWindowOperationCompleted);
            }
            // Hands the three arguments and the cached callback to the base class and returns
            // immediately.
            this.InvokeAsync("subscribeWindow", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.subscribeWindowOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises subscribeWindowCompleted with the error, cancel flag and caller token from the
        /// finished call.
        /// </summary>
        private void OnsubscribeWindowOperationCompleted(object arg) {
            if ((this.subscribeWindowCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeWindowCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Batch form taking an identifier array and a string array, each serialized as its own
        /// list of unqualified item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeWindows(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            // Blocks for the batch request; a fault for any part of it arrives as a single
            // exception from Invoke.
            object[] results = this.Invoke("subscribeWindows", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <summary>
        /// Forwards to the full overload with no caller token.
        /// </summary>
        public void subscribeWindowsAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
            this.subscribeWindowsAsync(arg0, arg1, arg2, null);
        }
        
        /// <summary>
        /// Ensures the subscribeWindows completion callback exists before the first asynchronous
        /// request uses it.
        /// </summary>
        public void subscribeWindowsAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
            if ((this.subscribeWindowsOperationCompleted == null)) {
                this.subscribeWindowsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeWindowsOperationCompleted);
            }
            // Sends the batch asynchronously; the arrays are read when the base class serializes
            // the request.
            this.InvokeAsync("subscribeWindows", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.subscribeWindowsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Reports completion of the batch call through subscribeWindowsCompleted; no per-item
        /// result is available.
        /// </summary>
        private void OnsubscribeWindowsOperationCompleted(object arg) {
            if ((this.subscribeWindowsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeWindowsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Five scalar parameters with no array attributes: a session, then two identifier and
        /// string pairs; the order decides which pair is sent as which part of the binding to
        /// remove.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unbind(sessionId arg0, objectId arg1, string arg2, objectId arg3, string arg4) {
            // All five arguments go in declaration order; swapping arg1 and arg3 would compile but
            // send the identifiers in each other's positions.
            object[] results = this.Invoke("unbind", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4});
        }
        
        /// <summary>
        /// Null userState overload for unbind.
        /// </summary>
        public void unbindAsync(sessionId arg0, objectId arg1, string arg2, objectId arg3, string arg4) {
            this.unbindAsync(arg0, arg1, arg2, arg3, arg4, null);
        }
        
        /// <summary>
        /// Lazily creates the unbind completion callback, then reuses it for every later call.
        /// </summary>
        public void unbindAsync(sessionId arg0, objectId arg1, string arg2, objectId arg3, string arg4, object userState) {
            if ((this.unbindOperationCompleted == null)) {
                this.unbindOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunbindOperationCompleted);
            }
            // Starts the unbind without blocking; errors are reported only through the completion
            // event.
            this.InvokeAsync("unbind", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4}, this.unbindOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the finished unbind into unbindCompleted when a handler is attached.
        /// </summary>
        private void OnunbindOperationCompleted(object arg) {
            if ((this.unbindCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unbindCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Here the string comes before the identifier, unlike unbind; the final parameter is an
        /// array of structured entries, each serialized by XmlSerializer as an unqualified item
        /// element with its own child fields.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unbindAllSystemProperties(sessionId arg0, string arg1, objectId arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectSystemPropertiesInfo[] arg3) {
            // Blocking call carrying the session, string, identifier and entry array in
            // declaration order.
            object[] results = this.Invoke("unbindAllSystemProperties", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Forwards with no caller token.
        /// </summary>
        public void unbindAllSystemPropertiesAsync(sessionId arg0, string arg1, objectId arg2, objectSystemPropertiesInfo[] arg3) {
            this.unbindAllSystemPropertiesAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// Fills the callback field for this operation on first use.
        /// </summary>
        public void unbindAllSystemPropertiesAsync(sessionId arg0, string arg1, objectId arg2, objectSystemPropertiesInfo[] arg3, object userState) {
            if ((this.unbindAllSystemPropertiesOperationCompleted == null)) {
                this.unbindAllSystemPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunbindAllSystemPropertiesOperationCompleted);
            }
            // Asynchronous form; the entry array is serialized only when the request is sent, so
            // changing it before then changes what is sent.
            this.InvokeAsync("unbindAllSystemProperties", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.unbindAllSystemPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises unbindAllSystemPropertiesCompleted with status only; the operation returns no
        /// data.
        /// </summary>
        private void OnunbindAllSystemPropertiesOperationCompleted(object arg) {
            if ((this.unbindAllSystemPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unbindAllSystemPropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same shape as unbindAllSystemProperties, but the array holds system variable entries,
        /// written as unqualified item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unbindAllSystemVariables(sessionId arg0, string arg1, objectId arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectSystemVariablesInfo[] arg3) {
            // Synchronous request with four positional arguments; a fault is thrown from Invoke.
            object[] results = this.Invoke("unbindAllSystemVariables", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void unbindAllSystemVariablesAsync(sessionId arg0, string arg1, objectId arg2, objectSystemVariablesInfo[] arg3) {
            this.unbindAllSystemVariablesAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// The callback is created once per proxy instance for this operation and kept for reuse.
        /// </summary>
        public void unbindAllSystemVariablesAsync(sessionId arg0, string arg1, objectId arg2, objectSystemVariablesInfo[] arg3, object userState) {
            if ((this.unbindAllSystemVariablesOperationCompleted == null)) {
                this.unbindAllSystemVariablesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunbindAllSystemVariablesOperationCompleted);
            }
            // Queues the request and returns; completion goes through
            // OnunbindAllSystemVariablesOperationCompleted.
            this.InvokeAsync("unbindAllSystemVariables", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.unbindAllSystemVariablesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Reports the finished call through unbindAllSystemVariablesCompleted when it has
        /// subscribers.
        /// </summary>
        private void OnunbindAllSystemVariablesOperationCompleted(object arg) {
            if ((this.unbindAllSystemVariablesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unbindAllSystemVariablesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Parameter layout matches unbind: session, then two identifier and string pairs in a
        /// fixed order.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unbindSystemProperty(sessionId arg0, objectId arg1, string arg2, objectId arg3, string arg4) {
            // Blocking call; the positional array must keep the five-argument order of the
            // signature.
            object[] results = this.Invoke("unbindSystemProperty", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4});
        }
        
        /// <summary>
        /// Forwards with a null userState token.
        /// </summary>
        public void unbindSystemPropertyAsync(sessionId arg0, objectId arg1, string arg2, objectId arg3, string arg4) {
            this.unbindSystemPropertyAsync(arg0, arg1, arg2, arg3, arg4, null);
        }
        
        /// <summary>
        /// Lazily creates and caches the completion callback for unbindSystemProperty.
        /// </summary>
        public void unbindSystemPropertyAsync(sessionId arg0, objectId arg1, string arg2, objectId arg3, string arg4, object userState) {
            if ((this.unbindSystemPropertyOperationCompleted == null)) {
                this.unbindSystemPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunbindSystemPropertyOperationCompleted);
            }
            // Sends the request asynchronously with the cached callback and caller token.
            this.InvokeAsync("unbindSystemProperty", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4}, this.unbindSystemPropertyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises unbindSystemPropertyCompleted with error, cancel and token data only.
        /// </summary>
        private void OnunbindSystemPropertyOperationCompleted(object arg) {
            if ((this.unbindSystemPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unbindSystemPropertyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes just a session and one identifier; no array or return value is involved.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unshareAllApplicationsFromDisplay(sessionId arg0, objectId arg1) {
            // Blocks until the server replies; success means no exception was thrown.
            object[] results = this.Invoke("unshareAllApplicationsFromDisplay", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void unshareAllApplicationsFromDisplayAsync(sessionId arg0, objectId arg1) {
            this.unshareAllApplicationsFromDisplayAsync(arg0, arg1, null);
        }
        
        /// <summary>
        /// Callback field for this operation is set on the first asynchronous call.
        /// </summary>
        public void unshareAllApplicationsFromDisplayAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.unshareAllApplicationsFromDisplayOperationCompleted == null)) {
                this.unshareAllApplicationsFromDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunshareAllApplicationsFromDisplayOperationCompleted);
            }
            // Starts the request without waiting for the reply.
            this.InvokeAsync("unshareAllApplicationsFromDisplay", new object[] {
                        arg0,
                        arg1}, this.unshareAllApplicationsFromDisplayOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises unshareAllApplicationsFromDisplayCompleted if anything is attached.
        /// </summary>
        private void OnunshareAllApplicationsFromDisplayOperationCompleted(object arg) {
            if ((this.unshareAllApplicationsFromDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unshareAllApplicationsFromDisplayCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same two-argument shape as unshareAllApplicationsFromDisplay, under a different
        /// operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unshareAllPerspectivesFromDisplay(sessionId arg0, objectId arg1) {
            // Synchronous send of the session and identifier.
            object[] results = this.Invoke("unshareAllPerspectivesFromDisplay", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <summary>
        /// Forwards with no caller token.
        /// </summary>
        public void unshareAllPerspectivesFromDisplayAsync(sessionId arg0, objectId arg1) {
            this.unshareAllPerspectivesFromDisplayAsync(arg0, arg1, null);
        }
        
        /// <summary>
        /// Creates the completion callback for this operation once and reuses it.
        /// </summary>
        public void unshareAllPerspectivesFromDisplayAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.unshareAllPerspectivesFromDisplayOperationCompleted == null)) {
                this.unshareAllPerspectivesFromDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunshareAllPerspectivesFromDisplayOperationCompleted);
            }
            // Asynchronous request; failures show up in Error on the completion event.
            this.InvokeAsync("unshareAllPerspectivesFromDisplay", new object[] {
                        arg0,
                        arg1}, this.unshareAllPerspectivesFromDisplayOperationCompleted, userState);
        }
        
        /// <summary>
        /// Reports the outcome through unshareAllPerspectivesFromDisplayCompleted.
        /// </summary>
        private void OnunshareAllPerspectivesFromDisplayOperationCompleted(object arg) {
            if ((this.unshareAllPerspectivesFromDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unshareAllPerspectivesFromDisplayCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Unlike the void operations, the reply carries a value: the return attribute tells the
        /// serializer to read it from a response child element named return and convert it to bool.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool unshareApplicationFromDisplay(sessionId arg0, objectId arg1, objectId arg2) {
            // Invoke returns the deserialized out values in order; this operation has only the
            // return value.
            object[] results = this.Invoke("unshareApplicationFromDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2});
            // Slot 0 holds the boolean from the return element; the cast is the only conversion
            // applied to it.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload for the bool-returning operation.
        /// </summary>
        public void unshareApplicationFromDisplayAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.unshareApplicationFromDisplayAsync(arg0, arg1, arg2, null);
        }
        
        /// <summary>
        /// Lazily sets up the completion callback for unshareApplicationFromDisplay.
        /// </summary>
        public void unshareApplicationFromDisplayAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.unshareApplicationFromDisplayOperationCompleted == null)) {
                this.unshareApplicationFromDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunshareApplicationFromDisplayOperationCompleted);
            }
            // Starts the request; the boolean result is delivered later through the completion
            // event, not returned here.
            this.InvokeAsync("unshareApplicationFromDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unshareApplicationFromDisplayOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs after the async call ends and passes the outcome on only if a handler is attached.
        /// </summary>
        private void OnunshareApplicationFromDisplayOperationCompleted(object arg) {
            if ((this.unshareApplicationFromDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Unlike the void operations, this passes invokeArgs.Results into a dedicated
                // event args type, so handlers can reach the returned boolean as well as the error
                // and token.
                this.unshareApplicationFromDisplayCompleted(this, new unshareApplicationFromDisplayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same binding as unshareApplicationFromDisplay: session and two identifiers in, one
        /// boolean read from the return element.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool unsharePerspectiveFromDisplay(sessionId arg0, objectId arg1, objectId arg2) {
            // Blocking call; a SOAP fault is thrown instead of returning false.
            object[] results = this.Invoke("unsharePerspectiveFromDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2});
            // The single result slot is cast to bool and returned to the caller.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void unsharePerspectiveFromDisplayAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.unsharePerspectiveFromDisplayAsync(arg0, arg1, arg2, null);
        }
        
        /// <summary>
        /// Creates and caches the completion callback on the first asynchronous call.
        /// </summary>
        public void unsharePerspectiveFromDisplayAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.unsharePerspectiveFromDisplayOperationCompleted == null)) {
                this.unsharePerspectiveFromDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsharePerspectiveFromDisplayOperationCompleted);
            }
            // Non-blocking; the boolean arrives through unsharePerspectiveFromDisplayCompleted.
            this.InvokeAsync("unsharePerspectiveFromDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsharePerspectiveFromDisplayOperationCompleted, userState);
        }
        
        /// <summary>
        /// Delivers the outcome only when a subscriber is attached.
        /// </summary>
        private void OnunsharePerspectiveFromDisplayOperationCompleted(object arg) {
            if ((this.unsharePerspectiveFromDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the raw Results array into a dedicated event args type so the boolean
                // from the reply reaches handlers.
                this.unsharePerspectiveFromDisplayCompleted(this, new unsharePerspectiveFromDisplayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The smallest request in this group: only the session is sent, with no filter list.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAll(sessionId arg0) {
            // Single-element argument array; blocks until the reply or a thrown fault.
            object[] results = this.Invoke("unsubscribeAll", new object[] {
                        arg0});
        }
        
        /// <summary>
        /// Forwards with no caller token.
        /// </summary>
        public void unsubscribeAllAsync(sessionId arg0) {
            this.unsubscribeAllAsync(arg0, null);
        }
        
        /// <summary>
        /// Creates the unsubscribeAll completion callback once per proxy instance.
        /// </summary>
        public void unsubscribeAllAsync(sessionId arg0, object userState) {
            if ((this.unsubscribeAllOperationCompleted == null)) {
                this.unsubscribeAllOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllOperationCompleted);
            }
            // Queues the one-argument request and returns immediately.
            this.InvokeAsync("unsubscribeAll", new object[] {
                        arg0}, this.unsubscribeAllOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises unsubscribeAllCompleted with status and token only.
        /// </summary>
        private void OnunsubscribeAllOperationCompleted(object arg) {
            if ((this.unsubscribeAllCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeAllCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Session plus a string array written as unqualified item elements, the same shape as
        /// subscribeTilerPool.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAllApplications(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Synchronous request; the result array is ignored because nothing is returned.
            object[] results = this.Invoke("unsubscribeAllApplications", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void unsubscribeAllApplicationsAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeAllApplicationsAsync(arg0, arg1, null);
        }
        
        /// <summary>
        /// Lazily creates the completion callback for this operation.
        /// </summary>
        public void unsubscribeAllApplicationsAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribeAllApplicationsOperationCompleted == null)) {
                this.unsubscribeAllApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllApplicationsOperationCompleted);
            }
            // Sends the request without blocking, reusing the cached callback.
            this.InvokeAsync("unsubscribeAllApplications", new object[] {
                        arg0,
                        arg1}, this.unsubscribeAllApplicationsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Reports completion through unsubscribeAllApplicationsCompleted when subscribed.
        /// </summary>
        private void OnunsubscribeAllApplicationsOperationCompleted(object arg) {
            if ((this.unsubscribeAllApplicationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeAllApplicationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same session and item-list shape as unsubscribeAllApplications, under its own operation
        /// name.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAllConfigurations(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Blocks until the server answers; faults are thrown.
            object[] results = this.Invoke("unsubscribeAllConfigurations", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <summary>
        /// Forwards with a null userState token.
        /// </summary>
        public void unsubscribeAllConfigurationsAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeAllConfigurationsAsync(arg0, arg1, null);
        }
        
        /// <summary>
        /// Callback field for this operation is set on first asynchronous use.
        /// </summary>
        public void unsubscribeAllConfigurationsAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribeAllConfigurationsOperationCompleted == null)) {
                this.unsubscribeAllConfigurationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeAllConfigurationsOperationCompleted);
            }
            // Asynchronous send; errors are reported only through the completion event.
            this.InvokeAsync("unsubscribeAllConfigurations", new object[] {
                        arg0,
                        arg1}, this.unsubscribeAllConfigurationsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises unsubscribeAllConfigurationsCompleted with error, cancel flag and token.
        /// </summary>
        private void OnunsubscribeAllConfigurationsOperationCompleted(object arg) {
            if ((this.unsubscribeAllConfigurationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeAllConfigurationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Session plus a string array of unqualified item elements, following the other
        /// unsubscribe-all operations.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeAllDecorators(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            // Synchronous call; success means Invoke returned without throwing.
            object[] results = this.Invoke("unsubscribeAllDecorators", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <summary>
        /// Forwards to the three-argument overload with a null userState, so a completion cannot be
        /// matched to this specific call.
        /// </summary>
        public void unsubscribeAllDecoratorsAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeAllDecoratorsAsync(arg0, arg1, null);
        }
    }
}
