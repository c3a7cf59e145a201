/*
 * Wraps seventeen remote SOAP operations as client calls that each send a session identifier, then
 * either nothing, one objectId or an objectId array, and finally a string array, and return
 * nothing. Each operation has a blocking method that calls Invoke and waits, an async overload
 * that forwards with a null user state, and an async method that calls InvokeAsync with a
 * completion delegate. That delegate is built on the first async call, kept in a per-operation
 * field and reused; when a call finishes, the base class runs it and it raises the matching
 * Completed event with the error, cancellation flag and user state. Every member uses the same
 * base-class settings (Url, Credentials, Timeout), so configuring one instance applies to all
 * operations.
 */
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
    /// <summary>
    /// The empty string sends an empty SOAPAction header, the request and response wrappers use the
    /// given namespace, and parameters are written literally rather than SOAP-encoded. The
    /// XmlArrayItem attribute on arg1 writes each string as an unqualified item element, so an
    /// array of three strings becomes three item children. Changing these attributes changes the
    /// wire format the server receives.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeMiscellaneousDefaultSetting(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
        // Invoke looks the operation up by this string, which must equal the method name,
        // serializes the array positionally against the parameters and blocks until the reply
        // arrives. A SOAP fault surfaces as a SoapException and a transport failure as a
        // WebException; the returned results are ignored because the operation is void.
        this.Invoke("subscribeMiscellaneousDefaultSetting", new object[] {
                    arg0,
                    arg1});
    }
    
    /// <summary>
    /// Forwards with a null user state, so UserState in the Completed event is null and cannot tell
    /// overlapping calls apart.
    /// </summary>
    public void subscribeMiscellaneousDefaultSettingAsync(sessionId arg0, string[] arg1) {
        this.subscribeMiscellaneousDefaultSettingAsync(arg0, arg1, null);
    }
    
    /// <summary>
    /// Returns at once without waiting; the outcome arrives only through
    /// subscribeMiscellaneousDefaultSettingCompleted, and userState is passed back unchanged in
    /// that event so a caller can match a result to its request.
    /// </summary>
    public void subscribeMiscellaneousDefaultSettingAsync(sessionId arg0, string[] arg1, object userState) {
        // The delegate is created only on the first async call and cached in the field, so later
        // calls reuse one instance instead of allocating a new one each time.
        if ((this.subscribeMiscellaneousDefaultSettingOperationCompleted == null)) {
            this.subscribeMiscellaneousDefaultSettingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeMiscellaneousDefaultSettingOperationCompleted);
        }
        // InvokeAsync serializes the same positional arguments as the blocking form and, when the
        // reply or an error comes back, passes an InvokeCompletedEventArgs to the cached delegate
        // through the synchronization context current at call time, so a call started on a UI
        // thread completes on that thread.
        this.InvokeAsync("subscribeMiscellaneousDefaultSetting", new object[] {
                    arg0,
                    arg1}, this.subscribeMiscellaneousDefaultSettingOperationCompleted, userState);
    }
    
    /// <summary>
    /// Completion handler the base class runs for every async call of this operation; it turns the
    /// proxy's internal result into the public event.
    /// </summary>
    private void OnsubscribeMiscellaneousDefaultSettingOperationCompleted(object arg) {
        // With no subscriber nothing is raised, and the outcome, including any Error, is not
        // reported anywhere.
        if ((this.subscribeMiscellaneousDefaultSettingCompleted != null)) {
            // The cast holds because InvokeAsync hands this callback an InvokeCompletedEventArgs.
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            // The operation returns nothing, so Results are dropped and only Error, Cancelled and
            // UserState are forwarded; a handler must check Error before treating the call as
            // done.
            this.subscribeMiscellaneousDefaultSettingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Same RPC binding as the other operations; here only arg2 carries the item-element rule,
    /// while the single objectId in arg1 is serialized as one element using that type's own XML
    /// mapping.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribePerspective(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
        // The array must follow the parameter order arg0, arg1, arg2, because values are matched
        // to parameters by position, not by name.
        this.Invoke("subscribePerspective", new object[] {
                    arg0,
                    arg1,
                    arg2});
    }
    
    /// <summary>
    /// Forwards to the four-argument form with a null user state.
    /// </summary>
    public void subscribePerspectiveAsync(sessionId arg0, objectId arg1, string[] arg2) {
        this.subscribePerspectiveAsync(arg0, arg1, arg2, null);
    }
    
    /// <summary>
    /// Non-blocking; the result reaches callers only through subscribePerspectiveCompleted, with
    /// userState carried back unchanged.
    /// </summary>
    public void subscribePerspectiveAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
        // Lazily builds and caches the completion delegate, as for every operation in this class.
        if ((this.subscribePerspectiveOperationCompleted == null)) {
            this.subscribePerspectiveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribePerspectiveOperationCompleted);
        }
        // Passing the cached delegate ties every async call of this operation to the single
        // handler below.
        this.InvokeAsync("subscribePerspective", new object[] {
                    arg0,
                    arg1,
                    arg2}, this.subscribePerspectiveOperationCompleted, userState);
    }
    
    /// <summary>
    /// Raises subscribePerspectiveCompleted only if a handler is attached, forwarding error,
    /// cancellation flag and user state.
    /// </summary>
    private void OnsubscribePerspectiveOperationCompleted(object arg) {
        if ((this.subscribePerspectiveCompleted != null)) {
            // The base class supplies InvokeCompletedEventArgs here; the cast recovers its Error,
            // Cancelled and UserState.
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribePerspectiveCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Two-part request of session and string array, with no object identifier, unlike
    /// subscribePerspective.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribePerspectivePool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
        // The operation name string must stay identical to the method name, or Invoke cannot find
        // the operation.
        this.Invoke("subscribePerspectivePool", new object[] {
                    arg0,
                    arg1});
    }
    
    /// <summary>
    /// Null user state overload; the Completed event then carries UserState as null.
    /// </summary>
    public void subscribePerspectivePoolAsync(sessionId arg0, string[] arg1) {
        this.subscribePerspectivePoolAsync(arg0, arg1, null);
    }
    
    /// <summary>
    /// Starts the call and returns immediately; completion is reported through
    /// subscribePerspectivePoolCompleted.
    /// </summary>
    public void subscribePerspectivePoolAsync(sessionId arg0, string[] arg1, object userState) {
        // One delegate per proxy instance for this operation, created on first use.
        if ((this.subscribePerspectivePoolOperationCompleted == null)) {
            this.subscribePerspectivePoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribePerspectivePoolOperationCompleted);
        }
        // Sends session and string array in parameter order and routes completion to the cached
        // delegate.
        this.InvokeAsync("subscribePerspectivePool", new object[] {
                    arg0,
                    arg1}, this.subscribePerspectivePoolOperationCompleted, userState);
    }
    
    /// <summary>
    /// Without a subscriber to subscribePerspectivePoolCompleted, the completion, including a
    /// failure, is dropped.
    /// </summary>
    private void OnsubscribePerspectivePoolOperationCompleted(object arg) {
        if ((this.subscribePerspectivePoolCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribePerspectivePoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Both arrays use the item rule: an objectId array of two identifiers and a string array of
    /// one become two item children under arg1 and one under arg2. The method does not check or
    /// pair the entries of the two arrays; it only serializes them.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribePerspectives(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
        // The blocking call returns only after the server replies or the request fails or times
        // out under the proxy's Timeout.
        this.Invoke("subscribePerspectives", new object[] {
                    arg0,
                    arg1,
                    arg2});
    }
    
    /// <summary>
    /// Forwards with a null user state to the overload below.
    /// </summary>
    public void subscribePerspectivesAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
        this.subscribePerspectivesAsync(arg0, arg1, arg2, null);
    }
    
    /// <summary>
    /// Non-blocking variant of subscribePerspectives; the caller learns the outcome from
    /// subscribePerspectivesCompleted.
    /// </summary>
    public void subscribePerspectivesAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
        // Cached so repeated async calls share the same callback instance.
        if ((this.subscribePerspectivesOperationCompleted == null)) {
            this.subscribePerspectivesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribePerspectivesOperationCompleted);
        }
        // Arguments go in the order session, identifier array, string array, matching the
        // parameters of subscribePerspectives.
        this.InvokeAsync("subscribePerspectives", new object[] {
                    arg0,
                    arg1,
                    arg2}, this.subscribePerspectivesOperationCompleted, userState);
    }
    
    /// <summary>
    /// Translates the base class's completion data into the subscribePerspectivesCompleted event.
    /// </summary>
    private void OnsubscribePerspectivesOperationCompleted(object arg) {
        if ((this.subscribePerspectivesCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            // Only the error, cancellation flag and user state are passed on because this
            // operation returns no data.
            this.subscribePerspectivesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Session plus string array; each string is sent as an unqualified item element under arg1.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeProVNCDefaultSetting(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
        // Synchronous send; a fault from the server is thrown to the caller rather than returned.
        this.Invoke("subscribeProVNCDefaultSetting", new object[] {
                    arg0,
                    arg1});
    }
    
    /// <summary>
    /// Convenience overload with a null user state.
    /// </summary>
    public void subscribeProVNCDefaultSettingAsync(sessionId arg0, string[] arg1) {
        this.subscribeProVNCDefaultSettingAsync(arg0, arg1, null);
    }
    
    /// <summary>
    /// Returns at once; subscribeProVNCDefaultSettingCompleted reports the outcome and echoes
    /// userState.
    /// </summary>
    public void subscribeProVNCDefaultSettingAsync(sessionId arg0, string[] arg1, object userState) {
        // The completion delegate is created once and then reused.
        if ((this.subscribeProVNCDefaultSettingOperationCompleted == null)) {
            this.subscribeProVNCDefaultSettingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeProVNCDefaultSettingOperationCompleted);
        }
        // Queues the request and attaches the cached completion delegate.
        this.InvokeAsync("subscribeProVNCDefaultSetting", new object[] {
                    arg0,
                    arg1}, this.subscribeProVNCDefaultSettingOperationCompleted, userState);
    }
    
    /// <summary>
    /// Raises subscribeProVNCDefaultSettingCompleted when it has subscribers, otherwise the outcome
    /// is dropped.
    /// </summary>
    private void OnsubscribeProVNCDefaultSettingOperationCompleted(object arg) {
        if ((this.subscribeProVNCDefaultSettingCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribeProVNCDefaultSettingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Session plus string array, with the same literal RPC binding as the other operations.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeSidebarDefaultSetting(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
        // Blocks until the reply; the void result means any returned values are ignored.
        this.Invoke("subscribeSidebarDefaultSetting", new object[] {
                    arg0,
                    arg1});
    }
    
    /// <summary>
    /// Delegates to the user-state overload with null.
    /// </summary>
    public void subscribeSidebarDefaultSettingAsync(sessionId arg0, string[] arg1) {
        this.subscribeSidebarDefaultSettingAsync(arg0, arg1, null);
    }
    
    /// <summary>
    /// Non-blocking; the outcome arrives via subscribeSidebarDefaultSettingCompleted with userState
    /// echoed back.
    /// </summary>
    public void subscribeSidebarDefaultSettingAsync(sessionId arg0, string[] arg1, object userState) {
        // Lazy creation keeps one delegate per operation and instance.
        if ((this.subscribeSidebarDefaultSettingOperationCompleted == null)) {
            this.subscribeSidebarDefaultSettingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeSidebarDefaultSettingOperationCompleted);
        }
        // Sends session and string array positionally and registers the cached callback.
        this.InvokeAsync("subscribeSidebarDefaultSetting", new object[] {
                    arg0,
                    arg1}, this.subscribeSidebarDefaultSettingOperationCompleted, userState);
    }
    
    /// <summary>
    /// Converts the completion data into subscribeSidebarDefaultSettingCompleted, and does nothing
    /// if no handler is attached.
    /// </summary>
    private void OnsubscribeSidebarDefaultSettingOperationCompleted(object arg) {
        if ((this.subscribeSidebarDefaultSettingCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribeSidebarDefaultSettingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Session, one objectId and a string array; only arg2 is written as item elements.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeSource(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
        // The positional order session, identifier, strings must match the parameters for correct
        // serialization.
        this.Invoke("subscribeSource", new object[] {
                    arg0,
                    arg1,
                    arg2});
    }
    
    /// <summary>
    /// Passes a null user state on to the four-argument form.
    /// </summary>
    public void subscribeSourceAsync(sessionId arg0, objectId arg1, string[] arg2) {
        this.subscribeSourceAsync(arg0, arg1, arg2, null);
    }
    
    /// <summary>
    /// Async form of subscribeSource; completion is reported through subscribeSourceCompleted.
    /// </summary>
    public void subscribeSourceAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
        // Builds the callback on first use and keeps it for later calls.
        if ((this.subscribeSourceOperationCompleted == null)) {
            this.subscribeSourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeSourceOperationCompleted);
        }
        // Starts the request with the cached delegate as the completion target.
        this.InvokeAsync("subscribeSource", new object[] {
                    arg0,
                    arg1,
                    arg2}, this.subscribeSourceOperationCompleted, userState);
    }
    
    /// <summary>
    /// Raises subscribeSourceCompleted with error, cancellation and user state; a missing handler
    /// means the outcome is not seen.
    /// </summary>
    private void OnsubscribeSourceOperationCompleted(object arg) {
        if ((this.subscribeSourceCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribeSourceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Session plus string array, with no identifier, unlike subscribeSource.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeSourcePool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
        // The name string here must match subscribeSourcePool exactly for Invoke to resolve the
        // operation.
        this.Invoke("subscribeSourcePool", new object[] {
                    arg0,
                    arg1});
    }
    
    /// <summary>
    /// Null user state overload.
    /// </summary>
    public void subscribeSourcePoolAsync(sessionId arg0, string[] arg1) {
        this.subscribeSourcePoolAsync(arg0, arg1, null);
    }
    
    /// <summary>
    /// Returns immediately; subscribeSourcePoolCompleted delivers the result and the given
    /// userState.
    /// </summary>
    public void subscribeSourcePoolAsync(sessionId arg0, string[] arg1, object userState) {
        // One cached delegate serves every async call of this operation.
        if ((this.subscribeSourcePoolOperationCompleted == null)) {
            this.subscribeSourcePoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeSourcePoolOperationCompleted);
        }
        // Serializes session and string array and attaches the cached completion delegate.
        this.InvokeAsync("subscribeSourcePool", new object[] {
                    arg0,
                    arg1}, this.subscribeSourcePoolOperationCompleted, userState);
    }
    
    /// <summary>
    /// Forwards completion to subscribeSourcePoolCompleted only when someone has subscribed.
    /// </summary>
    private void OnsubscribeSourcePoolOperationCompleted(object arg) {
        if ((this.subscribeSourcePoolCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribeSourcePoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Two item-element arrays: objectIds under arg1 and strings under arg2. The method does not
    /// compare their lengths.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeSources(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
        // Blocks until the service replies; faults are thrown as SoapException.
        this.Invoke("subscribeSources", new object[] {
                    arg0,
                    arg1,
                    arg2});
    }
    
    /// <summary>
    /// Forwards with null user state.
    /// </summary>
    public void subscribeSourcesAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
        this.subscribeSourcesAsync(arg0, arg1, arg2, null);
    }
    
    /// <summary>
    /// Async form; subscribeSourcesCompleted reports the outcome.
    /// </summary>
    public void subscribeSourcesAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
        // Delegate created lazily and cached.
        if ((this.subscribeSourcesOperationCompleted == null)) {
            this.subscribeSourcesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeSourcesOperationCompleted);
        }
        // Arguments are passed in the order session, identifier array, string array.
        this.InvokeAsync("subscribeSources", new object[] {
                    arg0,
                    arg1,
                    arg2}, this.subscribeSourcesOperationCompleted, userState);
    }
    
    /// <summary>
    /// Raises subscribeSourcesCompleted with the error, cancellation flag and echoed user state.
    /// </summary>
    private void OnsubscribeSourcesOperationCompleted(object arg) {
        if ((this.subscribeSourcesCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribeSourcesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Session, one objectId and a string array; the string array alone uses item elements.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeSquidModeConfiguration(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
        // Synchronous call; returns nothing and throws on a SOAP fault or transport error.
        this.Invoke("subscribeSquidModeConfiguration", new object[] {
                    arg0,
                    arg1,
                    arg2});
    }
    
    /// <summary>
    /// Null user state overload.
    /// </summary>
    public void subscribeSquidModeConfigurationAsync(sessionId arg0, objectId arg1, string[] arg2) {
        this.subscribeSquidModeConfigurationAsync(arg0, arg1, arg2, null);
    }
    
    /// <summary>
    /// Returns immediately; the outcome comes through subscribeSquidModeConfigurationCompleted.
    /// </summary>
    public void subscribeSquidModeConfigurationAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
        // Reuses one delegate for all async calls of this operation.
        if ((this.subscribeSquidModeConfigurationOperationCompleted == null)) {
            this.subscribeSquidModeConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeSquidModeConfigurationOperationCompleted);
        }
        // Queues the call with the three arguments in parameter order.
        this.InvokeAsync("subscribeSquidModeConfiguration", new object[] {
                    arg0,
                    arg1,
                    arg2}, this.subscribeSquidModeConfigurationOperationCompleted, userState);
    }
    
    /// <summary>
    /// Raises subscribeSquidModeConfigurationCompleted only when a handler is attached.
    /// </summary>
    private void OnsubscribeSquidModeConfigurationOperationCompleted(object arg) {
        if ((this.subscribeSquidModeConfigurationCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribeSquidModeConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Plural form: an objectId array and a string array, each written as item elements.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeSquidModeConfigurations(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
        // Position in this array decides which parameter each value is serialized as.
        this.Invoke("subscribeSquidModeConfigurations", new object[] {
                    arg0,
                    arg1,
                    arg2});
    }
    
    /// <summary>
    /// Forwards with null user state.
    /// </summary>
    public void subscribeSquidModeConfigurationsAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
        this.subscribeSquidModeConfigurationsAsync(arg0, arg1, arg2, null);
    }
    
    /// <summary>
    /// Non-blocking; completion is reported via subscribeSquidModeConfigurationsCompleted.
    /// </summary>
    public void subscribeSquidModeConfigurationsAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
        // Created once, then cached.
        if ((this.subscribeSquidModeConfigurationsOperationCompleted == null)) {
            this.subscribeSquidModeConfigurationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeSquidModeConfigurationsOperationCompleted);
        }
        // Starts the call with the cached completion delegate.
        this.InvokeAsync("subscribeSquidModeConfigurations", new object[] {
                    arg0,
                    arg1,
                    arg2}, this.subscribeSquidModeConfigurationsOperationCompleted, userState);
    }
    
    /// <summary>
    /// Forwards error, cancellation flag and user state to
    /// subscribeSquidModeConfigurationsCompleted.
    /// </summary>
    private void OnsubscribeSquidModeConfigurationsOperationCompleted(object arg) {
        if ((this.subscribeSquidModeConfigurationsCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribeSquidModeConfigurationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Session plus string array, with no object identifier.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeSystem(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
        // Blocks until the service answers; nothing is returned.
        this.Invoke("subscribeSystem", new object[] {
                    arg0,
                    arg1});
    }
    
    /// <summary>
    /// Null user state overload.
    /// </summary>
    public void subscribeSystemAsync(sessionId arg0, string[] arg1) {
        this.subscribeSystemAsync(arg0, arg1, null);
    }
    
    /// <summary>
    /// Returns at once; subscribeSystemCompleted carries the outcome and userState.
    /// </summary>
    public void subscribeSystemAsync(sessionId arg0, string[] arg1, object userState) {
        // Lazily created completion delegate, reused afterwards.
        if ((this.subscribeSystemOperationCompleted == null)) {
            this.subscribeSystemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeSystemOperationCompleted);
        }
        // Sends session and string array and attaches the cached callback.
        this.InvokeAsync("subscribeSystem", new object[] {
                    arg0,
                    arg1}, this.subscribeSystemOperationCompleted, userState);
    }
    
    /// <summary>
    /// Raises subscribeSystemCompleted when subscribed; otherwise the completion, errors included,
    /// goes unreported.
    /// </summary>
    private void OnsubscribeSystemOperationCompleted(object arg) {
        if ((this.subscribeSystemCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribeSystemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Session, one objectId and a string array under the shared literal RPC binding.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeSystemProperty(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
        // The argument order must match the parameter list for positional serialization.
        this.Invoke("subscribeSystemProperty", new object[] {
                    arg0,
                    arg1,
                    arg2});
    }
    
    /// <summary>
    /// Forwards with null user state.
    /// </summary>
    public void subscribeSystemPropertyAsync(sessionId arg0, objectId arg1, string[] arg2) {
        this.subscribeSystemPropertyAsync(arg0, arg1, arg2, null);
    }
    
    /// <summary>
    /// Async form; the outcome arrives via subscribeSystemPropertyCompleted.
    /// </summary>
    public void subscribeSystemPropertyAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
        // Builds the delegate on first use only.
        if ((this.subscribeSystemPropertyOperationCompleted == null)) {
            this.subscribeSystemPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeSystemPropertyOperationCompleted);
        }
        // Starts the request and links it to the cached delegate.
        this.InvokeAsync("subscribeSystemProperty", new object[] {
                    arg0,
                    arg1,
                    arg2}, this.subscribeSystemPropertyOperationCompleted, userState);
    }
    
    /// <summary>
    /// Forwards completion data to subscribeSystemPropertyCompleted if it has subscribers.
    /// </summary>
    private void OnsubscribeSystemPropertyOperationCompleted(object arg) {
        if ((this.subscribeSystemPropertyCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribeSystemPropertyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Session plus string array; no identifier is sent.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeSystemPropertyPool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
        // The name string must match the method name for Invoke to find the operation.
        this.Invoke("subscribeSystemPropertyPool", new object[] {
                    arg0,
                    arg1});
    }
    
    /// <summary>
    /// Null user state overload.
    /// </summary>
    public void subscribeSystemPropertyPoolAsync(sessionId arg0, string[] arg1) {
        this.subscribeSystemPropertyPoolAsync(arg0, arg1, null);
    }
    
    /// <summary>
    /// Returns at once; subscribeSystemPropertyPoolCompleted reports the result.
    /// </summary>
    public void subscribeSystemPropertyPoolAsync(sessionId arg0, string[] arg1, object userState) {
        // Cached delegate, created the first time.
        if ((this.subscribeSystemPropertyPoolOperationCompleted == null)) {
            this.subscribeSystemPropertyPoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeSystemPropertyPoolOperationCompleted);
        }
        // Queues session and string array with the cached callback.
        this.InvokeAsync("subscribeSystemPropertyPool", new object[] {
                    arg0,
                    arg1}, this.subscribeSystemPropertyPoolOperationCompleted, userState);
    }
    
    /// <summary>
    /// Raises subscribeSystemPropertyPoolCompleted with error, cancellation and user state.
    /// </summary>
    private void OnsubscribeSystemPropertyPoolOperationCompleted(object arg) {
        if ((this.subscribeSystemPropertyPoolCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribeSystemPropertyPoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Session, one objectId and a string array; only the strings become item elements.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeSystemVariable(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
        // Synchronous; a failure is thrown to the caller.
        this.Invoke("subscribeSystemVariable", new object[] {
                    arg0,
                    arg1,
                    arg2});
    }
    
    /// <summary>
    /// Forwards with null user state.
    /// </summary>
    public void subscribeSystemVariableAsync(sessionId arg0, objectId arg1, string[] arg2) {
        this.subscribeSystemVariableAsync(arg0, arg1, arg2, null);
    }
    
    /// <summary>
    /// Non-blocking; the outcome comes via subscribeSystemVariableCompleted.
    /// </summary>
    public void subscribeSystemVariableAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
        // Lazily created, then reused.
        if ((this.subscribeSystemVariableOperationCompleted == null)) {
            this.subscribeSystemVariableOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeSystemVariableOperationCompleted);
        }
        // Sends the three arguments in parameter order with the cached callback.
        this.InvokeAsync("subscribeSystemVariable", new object[] {
                    arg0,
                    arg1,
                    arg2}, this.subscribeSystemVariableOperationCompleted, userState);
    }
    
    /// <summary>
    /// Raises subscribeSystemVariableCompleted only when a handler exists.
    /// </summary>
    private void OnsubscribeSystemVariableOperationCompleted(object arg) {
        if ((this.subscribeSystemVariableCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribeSystemVariableCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Session plus string array, with no object identifier.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeSystemVariablePool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
        // Blocks until reply; the void result is discarded.
        this.Invoke("subscribeSystemVariablePool", new object[] {
                    arg0,
                    arg1});
    }
    
    /// <summary>
    /// Null user state overload.
    /// </summary>
    public void subscribeSystemVariablePoolAsync(sessionId arg0, string[] arg1) {
        this.subscribeSystemVariablePoolAsync(arg0, arg1, null);
    }
    
    /// <summary>
    /// Returns at once; subscribeSystemVariablePoolCompleted reports completion.
    /// </summary>
    public void subscribeSystemVariablePoolAsync(sessionId arg0, string[] arg1, object userState) {
        // Delegate cached after its first creation.
        if ((this.subscribeSystemVariablePoolOperationCompleted == null)) {
            this.subscribeSystemVariablePoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeSystemVariablePoolOperationCompleted);
        }
        // Queues the call with the cached completion delegate.
        this.InvokeAsync("subscribeSystemVariablePool", new object[] {
                    arg0,
                    arg1}, this.subscribeSystemVariablePoolOperationCompleted, userState);
    }
    
    /// <summary>
    /// Forwards error, cancellation and user state to subscribeSystemVariablePoolCompleted.
    /// </summary>
    private void OnsubscribeSystemVariablePoolOperationCompleted(object arg) {
        if ((this.subscribeSystemVariablePoolCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribeSystemVariablePoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <summary>
    /// Plural form: objectIds under arg1 and strings under arg2, both as unqualified item elements.
    /// </summary>
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
    public void subscribeSystemVariables(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
        // Blocks until the service replies; a SOAP fault is thrown as SoapException.
        this.Invoke("subscribeSystemVariables", new object[] {
                    arg0,
                    arg1,
                    arg2});
    }
    
    /// <summary>
    /// Forwards with null user state.
    /// </summary>
    public void subscribeSystemVariablesAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
        this.subscribeSystemVariablesAsync(arg0, arg1, arg2, null);
    }
    
    /// <summary>
    /// Async form; subscribeSystemVariablesCompleted delivers the outcome with userState echoed.
    /// </summary>
    public void subscribeSystemVariablesAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
        // Delegate built once and cached in the field.
        if ((this.subscribeSystemVariablesOperationCompleted == null)) {
            this.subscribeSystemVariablesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeSystemVariablesOperationCompleted);
        }
        // Starts the call with the arguments in parameter order and the cached callback.
        this.InvokeAsync("subscribeSystemVariables", new object[] {
                    arg0,
                    arg1,
                    arg2}, this.subscribeSystemVariablesOperationCompleted, userState);
    }
    
    /// <summary>
    /// Raises subscribeSystemVariablesCompleted if subscribed; with no handler the outcome is not
    /// reported.
    /// </summary>
    private void OnsubscribeSystemVariablesOperationCompleted(object arg) {
        if ((this.subscribeSystemVariablesCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.subscribeSystemVariablesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
}
}
