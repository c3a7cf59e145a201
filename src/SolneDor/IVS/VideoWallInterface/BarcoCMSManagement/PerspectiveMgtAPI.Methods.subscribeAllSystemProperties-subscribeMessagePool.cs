/*
 * Sends subscription requests to a CMS server over SOAP, each in a blocking form and an
 * event-based asynchronous form. The blocking form posts an RPC-style request through Invoke and
 * waits. The asynchronous form hands the same argument array to InvokeAsync with a
 * SendOrPostCallback that is created on first use and kept in a per-operation field. When the call
 * ends, InvokeAsync calls the matching private On...Completed method, which turns the
 * InvokeCompletedEventArgs into an AsyncCompletedEventArgs and raises that operation's Completed
 * event. Every request takes a sessionId first and a string array last; the singular forms add one
 * objectId and the plural forms an objectId array.
 */
using SolneDor.IVS.Utils;

#pragma warning disable 1591

namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement
{
    public partial class PerspectiveMgtAPI
    {
        /// <summary>
        /// Starts the subscribeAllSystemProperties request without blocking: the call returns at
        /// once and the outcome arrives later through subscribeAllSystemPropertiesCompleted.
        /// userState comes back unchanged as the event's UserState, so one handler can tell apart
        /// several requests that are in flight together.
        /// </summary>
        public void subscribeAllSystemPropertiesAsync(sessionId arg0, string[] arg1, object userState)
        {
            // The callback field is null only until the first asynchronous call of this operation.
            // It is created once here and reused by every later call.
            if ((this.subscribeAllSystemPropertiesOperationCompleted == null))
            {
                // The delegate targets the private handler below. InvokeAsync posts it through the
                // SynchronizationContext captured when the call started, so in a UI application
                // the handler runs on the thread that made the request.
                this.subscribeAllSystemPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllSystemPropertiesOperationCompleted);
            }
            // InvokeAsync matches these values to the named method's parameters by position, so
            // the array length must equal that method's parameter count.
            object[] args = new object[2];
            // Slot 0 holds the session, matching the first parameter of the named method.
            args[0] = arg0;
            // Slot 1 holds the string array, matching the second parameter; swapping the two slots
            // would hand each parameter a value of the wrong type.
            args[1] = arg1;
            // The name string tells the protocol which method's SOAP attributes and parameter list
            // describe the request, so it must equal the name of that method on this class.
            this.InvokeAsync("subscribeAllSystemProperties", args, this.subscribeAllSystemPropertiesOperationCompleted, userState);
        }

		/// <summary>
		/// Called once per asynchronous request when it finishes, whether it succeeded, failed or
		/// was cancelled; arg is the InvokeCompletedEventArgs that InvokeAsync built for it.
		/// </summary>
		private void OnsubscribeAllSystemPropertiesOperationCompleted(object arg)
		{
			// When no handler is attached nothing is raised, and the outcome of the request,
			// including any error, is reported nowhere.
			if ((this.subscribeAllSystemPropertiesCompleted != null))
			{
				// The cast holds because InvokeAsync always passes InvokeCompletedEventArgs to
				// this callback.
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				// Only Error, Cancelled and UserState are copied. The operation returns no data,
				// so a handler learns of success only from Error being null and Cancelled being
				// false.
				this.subscribeAllSystemPropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

        /// <summary>
        /// The empty first argument leaves the SOAPAction empty, and request and response elements
        /// go into the given namespace as literal XML. Because of the XmlArrayItem setting on arg1,
        /// each string is written as an unqualified item element; for two strings the body holds
        /// two item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAllSystemVariables(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1)
        {
            // Blocks until the server answers. A SOAP fault arrives as an exception thrown from
            // here, and the returned array is not read because the operation has no return value.
            object[] results = this.Invoke("subscribeAllSystemVariables", new object[] {
                        arg0,
                        arg1});
        }

        /// <summary>
        /// Passes a null userState, so the completion event's UserState is null and cannot tell
        /// this request apart from others started the same way.
        /// </summary>
        public void subscribeAllSystemVariablesAsync(sessionId arg0, string[] arg1)
        {
            // Delegates to the three-argument overload, so both forms share one callback field and
            // one event.
            this.subscribeAllSystemVariablesAsync(arg0, arg1, null);
        }
        
        /// <summary>
        /// Non-blocking form of subscribeAllSystemVariables. Its outcome is raised through
        /// subscribeAllSystemVariablesCompleted, with userState copied into the event.
        /// </summary>
        public void subscribeAllSystemVariablesAsync(sessionId arg0, string[] arg1, object userState)
        {
            // Lazy creation: null only before the first asynchronous call of this operation.
            if ((this.subscribeAllSystemVariablesOperationCompleted == null))
            {
                // The callback is bound to this instance's handler, so the Completed event is
                // raised on the same proxy that started the call.
                this.subscribeAllSystemVariablesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllSystemVariablesOperationCompleted);
            }
            // Same two-slot layout as the blocking call: session first, strings second.
            object[] args = new object[] {
                        arg0,
                        arg1};
            // The operation name must match the blocking method above, whose attributes supply the
            // namespaces and encoding of the request.
            this.InvokeAsync("subscribeAllSystemVariables", args, this.subscribeAllSystemVariablesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs after each asynchronous subscribeAllSystemVariables request ends, on the context
        /// captured at the start.
        /// </summary>
        private void OnsubscribeAllSystemVariablesOperationCompleted(object arg)
        {
            // With no subscriber the outcome is dropped silently.
            if ((this.subscribeAllSystemVariablesCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The server returns no data, so the handler learns of success only from Error
                // being null and Cancelled being false.
                this.subscribeAllSystemVariablesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Same SOAP settings as the other operations: empty SOAPAction, literal use, and each
        /// element of arg1 written as an unqualified item.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAllTilers(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1)
        {
            // Synchronous call. The thread waits for the whole round trip, and any fault or
            // transport failure is thrown to the caller.
            object[] results = this.Invoke("subscribeAllTilers", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <summary>
        /// Shortcut that starts the request with no user state.
        /// </summary>
        public void subscribeAllTilersAsync(sessionId arg0, string[] arg1)
        {
            // Forwards to the overload that takes a userState, passing null.
            this.subscribeAllTilersAsync(arg0, arg1, null);
        }

        /// <summary>
        /// Starts subscribeAllTilers asynchronously. Completion, error or cancellation is reported
        /// through subscribeAllTilersCompleted.
        /// </summary>
        public void subscribeAllTilersAsync(sessionId arg0, string[] arg1, object userState)
        {
            // The delegate is built on the first asynchronous call only.
            if ((this.subscribeAllTilersOperationCompleted == null))
            {
                // Caching the delegate keeps every asynchronous call of this operation pointing at
                // the same handler.
                this.subscribeAllTilersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllTilersOperationCompleted);
            }
            // Two parameters, so two slots in parameter order.
            object[] args = new object[] {
                        arg0,
                        arg1};
            // The state object rides along with the request and comes back in the completion
            // event.
            this.InvokeAsync("subscribeAllTilers", args, this.subscribeAllTilersOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the asynchronous subscribeAllTilers request.
        /// </summary>
        private void OnsubscribeAllTilersOperationCompleted(object arg)
        {
            // No event is raised unless a handler is attached.
            if ((this.subscribeAllTilersCompleted != null))
            {
                // InvokeAsync supplies InvokeCompletedEventArgs here, so the cast does not fail.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Converts to the standard AsyncCompletedEventArgs, carrying over error,
                // cancellation and user state.
                this.subscribeAllTilersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Empty SOAPAction and literal XML in the request and response namespace; the strings in
        /// arg1 go out as unqualified item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAllWindows(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1)
        {
            // Waits for the reply; a server fault is raised as an exception rather than returned.
            object[] results = this.Invoke("subscribeAllWindows", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <summary>
        /// Overload without userState; the completion event reports UserState as null.
        /// </summary>
        public void subscribeAllWindowsAsync(sessionId arg0, string[] arg1)
        {
            // Passes null as the user state.
            this.subscribeAllWindowsAsync(arg0, arg1, null);
        }

        /// <summary>
        /// Starts subscribeAllWindows without blocking. The result arrives through
        /// subscribeAllWindowsCompleted.
        /// </summary>
        public void subscribeAllWindowsAsync(sessionId arg0, string[] arg1, object userState)
        {
            // The callback field is created on first use.
            if ((this.subscribeAllWindowsOperationCompleted == null))
            {
                // Kept for reuse so later calls do not build a new delegate.
                this.subscribeAllWindowsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllWindowsOperationCompleted);
            }
            // Values are in the same order as the blocking method's parameters.
            object[] args = new object[] {
                        arg0,
                        arg1};
            // The name must match subscribeAllWindows so the request takes that method's SOAP
            // description.
            this.InvokeAsync("subscribeAllWindows", args, this.subscribeAllWindowsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Receives the finished asynchronous subscribeAllWindows request.
        /// </summary>
        private void OnsubscribeAllWindowsOperationCompleted(object arg)
        {
            // Skips raising the event when nothing is subscribed; errors are then not reported.
            if ((this.subscribeAllWindowsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The handler gets error, cancellation flag and user state; there is no result
                // payload.
                this.subscribeAllWindowsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Adds an objectId between the session and the strings. Only arg2 carries the XmlArrayItem
        /// setting, so only the string list is written as item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeApplication(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2)
        {
            // Three values in parameter order: session, object id, string list. To subscribe to
            // several applications in one round trip, subscribeApplications takes an objectId
            // array instead; five applications then cost one request instead of five.
            object[] results = this.Invoke("subscribeApplication", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <summary>
        /// Null-userState form of the single-object request.
        /// </summary>
        public void subscribeApplicationAsync(sessionId arg0, objectId arg1, string[] arg2)
        {
            // Forwards all three arguments and a null user state.
            this.subscribeApplicationAsync(arg0, arg1, arg2, null);
        }

        /// <summary>
        /// Non-blocking single-object subscription. The outcome comes back through
        /// subscribeApplicationCompleted.
        /// </summary>
        public void subscribeApplicationAsync(sessionId arg0, objectId arg1, string[] arg2, object userState)
        {
            // Lazily creates the shared callback on the first asynchronous call.
            if ((this.subscribeApplicationOperationCompleted == null))
            {
                // Bound to the handler that raises subscribeApplicationCompleted.
                this.subscribeApplicationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeApplicationOperationCompleted);
            }
            // Three slots, because the method takes a session, an objectId and a string array.
            object[] args = new object[] {
                        arg0,
                        arg1,
                        arg2};
            // InvokeAsync returns at once; the request runs in the background and the callback
            // fires when it ends.
            this.InvokeAsync("subscribeApplication", args, this.subscribeApplicationOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for asynchronous subscribeApplication calls.
        /// </summary>
        private void OnsubscribeApplicationOperationCompleted(object arg)
        {
            // A missing subscriber means the outcome is discarded.
            if ((this.subscribeApplicationCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A handler should read Error first, because a failed subscription is reported
                // only there.
                this.subscribeApplicationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Both arrays carry the XmlArrayItem setting: each objectId in arg1 and each string in
        /// arg2 becomes an unqualified item element. For three ids and two strings, the request
        /// holds three items under the first array and two under the second.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeApplications(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2)
        {
            // One blocking request covers every object in arg1, so an exception here reports
            // failure for the request as a whole.
            object[] results = this.Invoke("subscribeApplications", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <summary>
        /// Shortcut with a null user state.
        /// </summary>
        public void subscribeApplicationsAsync(sessionId arg0, objectId[] arg1, string[] arg2)
        {
            // Calls the four-argument overload.
            this.subscribeApplicationsAsync(arg0, arg1, arg2, null);
        }

        /// <summary>
        /// Starts subscribeApplications asynchronously. The outcome is raised through
        /// subscribeApplicationsCompleted.
        /// </summary>
        public void subscribeApplicationsAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState)
        {
            // The delegate is created only when the field is still null.
            if ((this.subscribeApplicationsOperationCompleted == null))
            {
                // Reused by all later asynchronous calls of this operation.
                this.subscribeApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeApplicationsOperationCompleted);
            }
            // Array order mirrors the parameters: session, id array, string array.
            object[] args = new object[] {
                        arg0,
                        arg1,
                        arg2};
            // userState travels with the call and is returned in the event so the handler can
            // identify this request.
            this.InvokeAsync("subscribeApplications", args, this.subscribeApplicationsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when an asynchronous subscribeApplications call finishes.
        /// </summary>
        private void OnsubscribeApplicationsOperationCompleted(object arg)
        {
            // Nothing is raised without a subscriber.
            if ((this.subscribeApplicationsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies error, cancellation and state into the event; the operation has no return
                // value.
                this.subscribeApplicationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Single-object form with one objectId; only the string array is serialized as item
        /// elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeConfiguration(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2)
        {
            // Blocks for the reply. A fault is thrown as an exception.
            object[] results = this.Invoke("subscribeConfiguration", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <summary>
        /// Convenience form passing no user state.
        /// </summary>
        public void subscribeConfigurationAsync(sessionId arg0, objectId arg1, string[] arg2)
        {
            // Forwards with userState set to null.
            this.subscribeConfigurationAsync(arg0, arg1, arg2, null);
        }
        
        /// <summary>
        /// Non-blocking subscribeConfiguration. Completion is signalled through
        /// subscribeConfigurationCompleted.
        /// </summary>
        public void subscribeConfigurationAsync(sessionId arg0, objectId arg1, string[] arg2, object userState)
        {
            // The callback is created on first use only.
            if ((this.subscribeConfigurationOperationCompleted == null))
            {
                // Points at the handler that raises the Completed event.
                this.subscribeConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeConfigurationOperationCompleted);
            }
            // Session, object id and strings, in the order of the blocking method's parameters.
            object[] args = new object[] {
                        arg0,
                        arg1,
                        arg2};
            // The name string selects the SOAP description of subscribeConfiguration.
            this.InvokeAsync("subscribeConfiguration", args, this.subscribeConfigurationOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handler for finished asynchronous subscribeConfiguration requests.
        /// </summary>
        private void OnsubscribeConfigurationOperationCompleted(object arg)
        {
            // Outcome is dropped when no handler is attached.
            if ((this.subscribeConfigurationCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Only error, cancellation and state are reported.
                this.subscribeConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Session plus string list; the strings are written as unqualified item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeConfigurationPool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1)
        {
            // The synchronous round trip; faults surface as exceptions.
            object[] results = this.Invoke("subscribeConfigurationPool", new object[] {
                        arg0,
                        arg1});
        }

        /// <summary>
        /// Starts the request with a null user state.
        /// </summary>
        public void subscribeConfigurationPoolAsync(sessionId arg0, string[] arg1)
        {
            // Delegates to the overload with userState.
            this.subscribeConfigurationPoolAsync(arg0, arg1, null);
        }
        
        /// <summary>
        /// Asynchronous subscribeConfigurationPool. The result comes through
        /// subscribeConfigurationPoolCompleted.
        /// </summary>
        public void subscribeConfigurationPoolAsync(sessionId arg0, string[] arg1, object userState)
        {
            // Lazily creates the callback once per proxy instance.
            if ((this.subscribeConfigurationPoolOperationCompleted == null))
            {
                // Later calls reuse this delegate.
                this.subscribeConfigurationPoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeConfigurationPoolOperationCompleted);
            }
            // Two values, in parameter order.
            object[] args = new object[] {
                        arg0,
                        arg1};
            // Returns before the server answers; do not assume the subscription exists until the
            // Completed event reports no error.
            this.InvokeAsync("subscribeConfigurationPool", args, this.subscribeConfigurationPoolOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for subscribeConfigurationPool.
        /// </summary>
        private void OnsubscribeConfigurationPoolOperationCompleted(object arg)
        {
            // Without a subscriber the outcome, including failures, is lost.
            if ((this.subscribeConfigurationPoolCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the event with the call's error, cancellation and user state.
                this.subscribeConfigurationPoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Both arrays are serialized as unqualified item elements inside the RPC request.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeConfigurations(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2)
        {
            // One request for all ids in arg1; it blocks and throws on a fault.
            object[] results = this.Invoke("subscribeConfigurations", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <summary>
        /// Overload that supplies no user state.
        /// </summary>
        public void subscribeConfigurationsAsync(sessionId arg0, objectId[] arg1, string[] arg2)
        {
            // Passes null for userState.
            this.subscribeConfigurationsAsync(arg0, arg1, arg2, null);
        }
        
        /// <summary>
        /// Non-blocking subscribeConfigurations. The outcome arrives through
        /// subscribeConfigurationsCompleted.
        /// </summary>
        public void subscribeConfigurationsAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState)
        {
            // Delegate created on the first asynchronous call.
            if ((this.subscribeConfigurationsOperationCompleted == null))
            {
                // Bound to this instance's completion handler.
                this.subscribeConfigurationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeConfigurationsOperationCompleted);
            }
            // Order must stay session, ids, strings to match the parameters.
            object[] args = new object[] {
                        arg0,
                        arg1,
                        arg2};
            // The user state is echoed back in the completion event.
            this.InvokeAsync("subscribeConfigurations", args, this.subscribeConfigurationsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Called when the asynchronous subscribeConfigurations request ends.
        /// </summary>
        private void OnsubscribeConfigurationsOperationCompleted(object arg)
        {
            // No subscriber means no notification.
            if ((this.subscribeConfigurationsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A handler checks Error and Cancelled to learn whether the subscription went
                // through.
                this.subscribeConfigurationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// One object id plus a string list; the list goes out as unqualified item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeDecorator(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2)
        {
            // Blocks; a SOAP fault is thrown here.
            object[] results = this.Invoke("subscribeDecorator", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <summary>
        /// Null-state shortcut.
        /// </summary>
        public void subscribeDecoratorAsync(sessionId arg0, objectId arg1, string[] arg2)
        {
            // Calls the four-argument overload.
            this.subscribeDecoratorAsync(arg0, arg1, arg2, null);
        }
        
        /// <summary>
        /// Starts subscribeDecorator asynchronously. The outcome is raised through
        /// subscribeDecoratorCompleted.
        /// </summary>
        public void subscribeDecoratorAsync(sessionId arg0, objectId arg1, string[] arg2, object userState)
        {
            // Callback created lazily and kept in the field.
            if ((this.subscribeDecoratorOperationCompleted == null))
            {
                // Every later asynchronous call reuses this delegate.
                this.subscribeDecoratorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeDecoratorOperationCompleted);
            }
            // Three slots matching session, object id and strings.
            object[] args = new object[] {
                        arg0,
                        arg1,
                        arg2};
            // Hands the request to the protocol's asynchronous machinery and returns.
            this.InvokeAsync("subscribeDecorator", args, this.subscribeDecoratorOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for subscribeDecorator.
        /// </summary>
        private void OnsubscribeDecoratorOperationCompleted(object arg)
        {
            // The event fires only if something is subscribed.
            if ((this.subscribeDecoratorCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes error, cancellation and user state to the handler.
                this.subscribeDecoratorCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Session and string list only; the strings are serialized as item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeDecoratorTemplatePool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1)
        {
            // Synchronous request; failures are thrown.
            object[] results = this.Invoke("subscribeDecoratorTemplatePool", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <summary>
        /// Shortcut without user state.
        /// </summary>
        public void subscribeDecoratorTemplatePoolAsync(sessionId arg0, string[] arg1)
        {
            // Forwards with a null userState.
            this.subscribeDecoratorTemplatePoolAsync(arg0, arg1, null);
        }
        
        /// <summary>
        /// Non-blocking subscribeDecoratorTemplatePool. The outcome comes via
        /// subscribeDecoratorTemplatePoolCompleted.
        /// </summary>
        public void subscribeDecoratorTemplatePoolAsync(sessionId arg0, string[] arg1, object userState)
        {
            // Creates the callback once.
            if ((this.subscribeDecoratorTemplatePoolOperationCompleted == null))
            {
                // Stored so later calls reuse it.
                this.subscribeDecoratorTemplatePoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeDecoratorTemplatePoolOperationCompleted);
            }
            // Two values in parameter order.
            object[] args = new object[] {
                        arg0,
                        arg1};
            // Identifies the operation by the blocking method's name.
            this.InvokeAsync("subscribeDecoratorTemplatePool", args, this.subscribeDecoratorTemplatePoolOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the asynchronous template-pool request completes.
        /// </summary>
        private void OnsubscribeDecoratorTemplatePoolOperationCompleted(object arg)
        {
            // Outcome is not reported when no handler is attached.
            if ((this.subscribeDecoratorTemplatePoolCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The event carries no result, only error, cancellation and state.
                this.subscribeDecoratorTemplatePoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Id array and string array, each written as unqualified item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeDecorators(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2)
        {
            // A single blocking request for all listed ids.
            object[] results = this.Invoke("subscribeDecorators", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        /// <summary>
        /// Null-userState form.
        /// </summary>
        public void subscribeDecoratorsAsync(sessionId arg0, objectId[] arg1, string[] arg2)
        {
            // Forwards all arguments plus null.
            this.subscribeDecoratorsAsync(arg0, arg1, arg2, null);
        }

        /// <summary>
        /// Asynchronous subscribeDecorators. Completion is raised through
        /// subscribeDecoratorsCompleted.
        /// </summary>
        public void subscribeDecoratorsAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState)
        {
            // Delegate created only while the field is null.
            if ((this.subscribeDecoratorsOperationCompleted == null))
            {
                // Reused by later calls on this proxy.
                this.subscribeDecoratorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeDecoratorsOperationCompleted);
            }
            // Order is session, ids, strings.
            object[] args = new object[] {
                        arg0,
                        arg1,
                        arg2};
            // Returns immediately; the outcome arrives later through the callback.
            this.InvokeAsync("subscribeDecorators", args, this.subscribeDecoratorsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for subscribeDecorators.
        /// </summary>
        private void OnsubscribeDecoratorsOperationCompleted(object arg)
        {
            // Skipped when nothing is subscribed.
            if ((this.subscribeDecoratorsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The handler reads Error to find out whether the request failed.
                this.subscribeDecoratorsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Single-object request; only the strings are serialized as item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeDisplay(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2)
        {
            // Waits for the server and throws on a fault.
            object[] results = this.Invoke("subscribeDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        /// <summary>
        /// Overload with no user state.
        /// </summary>
        public void subscribeDisplayAsync(sessionId arg0, objectId arg1, string[] arg2)
        {
            // Passes null as userState.
            this.subscribeDisplayAsync(arg0, arg1, arg2, null);
        }
        
        /// <summary>
        /// Non-blocking subscribeDisplay. The outcome comes through subscribeDisplayCompleted.
        /// </summary>
        public void subscribeDisplayAsync(sessionId arg0, objectId arg1, string[] arg2, object userState)
        {
            // Lazily created callback.
            if ((this.subscribeDisplayOperationCompleted == null))
            {
                // Bound to the handler below and reused afterwards.
                this.subscribeDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeDisplayOperationCompleted);
            }
            // Session, id and strings in parameter order.
            object[] args = new object[] {
                        arg0,
                        arg1,
                        arg2};
            // The user state is returned in the completion event.
            this.InvokeAsync("subscribeDisplay", args, this.subscribeDisplayOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handler for finished subscribeDisplay requests.
        /// </summary>
        private void OnsubscribeDisplayOperationCompleted(object arg)
        {
            // No subscriber means the result is not seen.
            if ((this.subscribeDisplayCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Reports error, cancellation and user state.
                this.subscribeDisplayCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Session and strings; the strings go out as unqualified item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeDisplayPool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1)
        {
            // Blocking call; a fault throws.
            object[] results = this.Invoke("subscribeDisplayPool", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <summary>
        /// Starts the request with no user state.
        /// </summary>
        public void subscribeDisplayPoolAsync(sessionId arg0, string[] arg1)
        {
            // Delegates with null.
            this.subscribeDisplayPoolAsync(arg0, arg1, null);
        }
        
        /// <summary>
        /// Asynchronous subscribeDisplayPool. The result is raised via
        /// subscribeDisplayPoolCompleted.
        /// </summary>
        public void subscribeDisplayPoolAsync(sessionId arg0, string[] arg1, object userState)
        {
            // Callback created on first use.
            if ((this.subscribeDisplayPoolOperationCompleted == null))
            {
                // Kept for all later calls.
                this.subscribeDisplayPoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeDisplayPoolOperationCompleted);
            }
            // Two slots matching the two parameters.
            object[] args = new object[] {
                        arg0,
                        arg1};
            // Returns before the reply; check the Completed event for errors.
            this.InvokeAsync("subscribeDisplayPool", args, this.subscribeDisplayPoolOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for subscribeDisplayPool.
        /// </summary>
        private void OnsubscribeDisplayPoolOperationCompleted(object arg)
        {
            // Without a handler nothing is reported.
            if ((this.subscribeDisplayPoolCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the event with the call's outcome fields.
                this.subscribeDisplayPoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Id and string arrays, each serialized as item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeDisplays(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2)
        {
            // One blocking request for every id in arg1.
            object[] results = this.Invoke("subscribeDisplays", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <summary>
        /// Shortcut passing no user state.
        /// </summary>
        public void subscribeDisplaysAsync(sessionId arg0, objectId[] arg1, string[] arg2)
        {
            // Forwards with null.
            this.subscribeDisplaysAsync(arg0, arg1, arg2, null);
        }
        
        /// <summary>
        /// Non-blocking subscribeDisplays. The outcome comes through subscribeDisplaysCompleted.
        /// </summary>
        public void subscribeDisplaysAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState)
        {
            // Delegate built once.
            if ((this.subscribeDisplaysOperationCompleted == null))
            {
                // Reused on every later call.
                this.subscribeDisplaysOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeDisplaysOperationCompleted);
            }
            // Keep the order session, ids, strings.
            object[] args = new object[] {
                        arg0,
                        arg1,
                        arg2};
            // userState identifies this call in the completion event.
            this.InvokeAsync("subscribeDisplays", args, this.subscribeDisplaysOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when an asynchronous subscribeDisplays call ends.
        /// </summary>
        private void OnsubscribeDisplaysOperationCompleted(object arg)
        {
            // Nothing is raised without a subscriber.
            if ((this.subscribeDisplaysCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The handler gets error, cancellation and state only.
                this.subscribeDisplaysCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// One objectId; the string list is written as item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeDisplet(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2)
        {
            // Synchronous; a fault surfaces as an exception.
            object[] results = this.Invoke("subscribeDisplet", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <summary>
        /// Null-userState overload.
        /// </summary>
        public void subscribeDispletAsync(sessionId arg0, objectId arg1, string[] arg2)
        {
            // Forwards to the full overload.
            this.subscribeDispletAsync(arg0, arg1, arg2, null);
        }
        
        /// <summary>
        /// Asynchronous subscribeDisplet. The outcome is raised through subscribeDispletCompleted.
        /// </summary>
        public void subscribeDispletAsync(sessionId arg0, objectId arg1, string[] arg2, object userState)
        {
            // Lazily creates the callback.
            if ((this.subscribeDispletOperationCompleted == null))
            {
                // Stored for reuse.
                this.subscribeDispletOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeDispletOperationCompleted);
            }
            // Three values in parameter order.
            object[] args = new object[] {
                        arg0,
                        arg1,
                        arg2};
            // Names the blocking method so its SOAP description is used.
            this.InvokeAsync("subscribeDisplet", args, this.subscribeDispletOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for subscribeDisplet.
        /// </summary>
        private void OnsubscribeDispletOperationCompleted(object arg)
        {
            // Outcome lost when no handler is attached.
            if ((this.subscribeDispletCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error, cancellation and state go to the handler.
                this.subscribeDispletCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Both arrays are serialized as unqualified item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeDisplets(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2)
        {
            // A single blocking request for all ids.
            object[] results = this.Invoke("subscribeDisplets", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <summary>
        /// Shortcut without user state.
        /// </summary>
        public void subscribeDispletsAsync(sessionId arg0, objectId[] arg1, string[] arg2)
        {
            // Passes null for userState.
            this.subscribeDispletsAsync(arg0, arg1, arg2, null);
        }
        
        /// <summary>
        /// Non-blocking subscribeDisplets. Completion comes through subscribeDispletsCompleted.
        /// </summary>
        public void subscribeDispletsAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState)
        {
            // Created only on the first asynchronous call.
            if ((this.subscribeDispletsOperationCompleted == null))
            {
                // Later calls reuse the cached delegate.
                this.subscribeDispletsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeDispletsOperationCompleted);
            }
            // Session, ids, strings, in parameter order.
            object[] args = new object[] {
                        arg0,
                        arg1,
                        arg2};
            // Returns at once; the callback fires when the server answers or the call fails.
            this.InvokeAsync("subscribeDisplets", args, this.subscribeDispletsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handler for finished subscribeDisplets requests.
        /// </summary>
        private void OnsubscribeDispletsOperationCompleted(object arg)
        {
            // Skipped when no one listens.
            if ((this.subscribeDispletsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Reports the outcome without any result data.
                this.subscribeDispletsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Session and string list; the strings are serialized as unqualified item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace = "http://openapi.cms.barco.com/", ResponseNamespace = "http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeMessagePool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1)
        {
            // Blocks until the reply and throws if the server returns a fault.
            object[] results = this.Invoke("subscribeMessagePool", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <summary>
        /// Starts the request with no user state.
        /// </summary>
        public void subscribeMessagePoolAsync(sessionId arg0, string[] arg1)
        {
            // Forwards with null.
            this.subscribeMessagePoolAsync(arg0, arg1, null);
        }
        
        /// <summary>
        /// Asynchronous subscribeMessagePool. The outcome is raised via
        /// subscribeMessagePoolCompleted.
        /// </summary>
        public void subscribeMessagePoolAsync(sessionId arg0, string[] arg1, object userState)
        {
            // The callback is created on first use.
            if ((this.subscribeMessagePoolOperationCompleted == null))
            {
                // Kept in the field so every later call shares it.
                this.subscribeMessagePoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeMessagePoolOperationCompleted);
            }
            // Two slots, session then strings.
            object[] args = new object[] {
                        arg0,
                        arg1};
            // userState comes back unchanged in the completion event.
            this.InvokeAsync("subscribeMessagePool", args, this.subscribeMessagePoolOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for subscribeMessagePool, run on the context captured when the call
        /// started.
        /// </summary>
        private void OnsubscribeMessagePoolOperationCompleted(object arg)
        {
            // With no subscriber the outcome, including errors, goes unreported.
            if ((this.subscribeMessagePoolCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the call's error, cancellation and state in AsyncCompletedEventArgs; the
                // operation returns no data to pass on.
                this.subscribeMessagePoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
