#pragma warning disable 1591

namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public event unsubscribeDisplayCompletedEventHandler unsubscribeDisplayCompleted;
        
        /// <remarks/>
        public event unsubscribeDisplayPoolCompletedEventHandler unsubscribeDisplayPoolCompleted;
        
        /// <remarks/>
        public event unsubscribeDisplaysCompletedEventHandler unsubscribeDisplaysCompleted;
        
        /// <remarks/>
        public event unsubscribeDispletCompletedEventHandler unsubscribeDispletCompleted;
        
        /// <remarks/>
        public event unsubscribeDispletsCompletedEventHandler unsubscribeDispletsCompleted;
        
        /// <remarks/>
        public event unsubscribeMessagePoolCompletedEventHandler unsubscribeMessagePoolCompleted;
        
        /// <remarks/>
        public event unsubscribeMiscellaneousDefaultSettingCompletedEventHandler unsubscribeMiscellaneousDefaultSettingCompleted;
        
        /// <remarks/>
        public event unsubscribePerspectiveCompletedEventHandler unsubscribePerspectiveCompleted;
        
        /// <remarks/>
        public event unsubscribePerspectivePoolCompletedEventHandler unsubscribePerspectivePoolCompleted;
        
        /// <remarks/>
        public event unsubscribePerspectivesCompletedEventHandler unsubscribePerspectivesCompleted;
        
        /// <remarks/>
        public event unsubscribeProVNCDefaultSettingCompletedEventHandler unsubscribeProVNCDefaultSettingCompleted;
        
        /// <remarks/>
        public event unsubscribeSidebarDefaultSettingCompletedEventHandler unsubscribeSidebarDefaultSettingCompleted;
        
        /// <remarks/>
        public event unsubscribeSourceCompletedEventHandler unsubscribeSourceCompleted;
        
        /// <remarks/>
        public event unsubscribeSourcePoolCompletedEventHandler unsubscribeSourcePoolCompleted;
        
        /// <remarks/>
        public event unsubscribeSourcesCompletedEventHandler unsubscribeSourcesCompleted;
        
        /// <remarks/>
        public event unsubscribeSquidModeConfigurationCompletedEventHandler unsubscribeSquidModeConfigurationCompleted;
        
        /// <remarks/>
        public event unsubscribeSquidModeConfigurationsCompletedEventHandler unsubscribeSquidModeConfigurationsCompleted;
        
        /// <remarks/>
        public event unsubscribeSystemCompletedEventHandler unsubscribeSystemCompleted;
        
        /// <remarks/>
        public event unsubscribeSystemPropertyCompletedEventHandler unsubscribeSystemPropertyCompleted;
        
        /// <remarks/>
        public event unsubscribeSystemPropertyPoolCompletedEventHandler unsubscribeSystemPropertyPoolCompleted;
        
        /// <remarks/>
        public event unsubscribeSystemVariableCompletedEventHandler unsubscribeSystemVariableCompleted;
        
        /// <remarks/>
        public event unsubscribeSystemVariablePoolCompletedEventHandler unsubscribeSystemVariablePoolCompleted;
        
        /// <remarks/>
        public event unsubscribeSystemVariablesCompletedEventHandler unsubscribeSystemVariablesCompleted;
        
        /// <remarks/>
        public event unsubscribeTilerCompletedEventHandler unsubscribeTilerCompleted;
        
        /// <remarks/>
        public event unsubscribeTilerPoolCompletedEventHandler unsubscribeTilerPoolCompleted;
        
        /// <remarks/>
        public event unsubscribeTilersCompletedEventHandler unsubscribeTilersCompleted;
        
        /// <remarks/>
        public event unsubscribeVideoAudioDefaultSettingCompletedEventHandler unsubscribeVideoAudioDefaultSettingCompleted;
        
        /// <remarks/>
        public event unsubscribeWindowCompletedEventHandler unsubscribeWindowCompleted;
        
        /// <remarks/>
        public event unsubscribeWindowsCompletedEventHandler unsubscribeWindowsCompleted;
        
        /// <remarks/>
        public event updateDeviceURLCompletedEventHandler updateDeviceURLCompleted;
        
        /// <remarks/>
        public event updateTilerForDisplayCompletedEventHandler updateTilerForDisplayCompleted;
        
        /// <remarks/>
        public event updateTilerForPerspectiveCompletedEventHandler updateTilerForPerspectiveCompleted;
        
        /// <remarks/>
        public event updateVideoTemplateURLCompletedEventHandler updateVideoTemplateURLCompleted;
        
        /// <remarks/>
        public event updateVideoTemplateURLsCompletedEventHandler updateVideoTemplateURLsCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        public System.Nullable<bool>[] acquireLicenses(sessionId arg0, string arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            // Blocks the calling thread until the response arrives. The string must equal this
            // method's name because the base class looks up the SOAP mapping by that name. The
            // array order must match the parameter order because RPC serialization is positional.
            // A SOAP error response or transport failure surfaces here as an exception, not as a
            // return value.
            object[] results = this.Invoke("acquireLicenses", new object[] {
                        arg0,
                        arg1,
                        arg2});
            // The return value sits at index 0 of the results array. Because the element type is
            // nullable, an item the response marks as nil comes back as null rather than false, so
            // callers must check each entry before using it.
            return ((System.Nullable<bool>[])(results[0]));
        }
        
        /// <remarks/>
        public void acquireLicensesAsync(sessionId arg0, string arg1, string[] arg2) {
            // Passes a null user state, so the completed event cannot tell this call apart from
            // other null-state calls of the same operation.
            this.acquireLicensesAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void acquireLicensesAsync(sessionId arg0, string arg1, string[] arg2, object userState) {
            // The callback delegate is built on first use and kept in the field, so every later
            // call reuses the same delegate instead of allocating a new one.
            if ((this.acquireLicensesOperationCompleted == null)) {
                this.acquireLicensesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnacquireLicensesOperationCompleted);
            }
            // Returns at once. The base class runs the request in the background and later calls
            // the cached callback through the synchronization context of the thread that started
            // it, such as a UI thread. userState travels unchanged to the completed event and is
            // the key CancelAsync uses to cancel this call.
            this.InvokeAsync("acquireLicenses", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.acquireLicensesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Registered only by the InvokeAsync call above, so arg here is the
        /// InvokeCompletedEventArgs built by the base class for this operation.
        /// </summary>
        private void OnacquireLicensesOperationCompleted(object arg) {
            // With no subscriber attached, the returned array and any error from the call are
            // dropped silently.
            if ((this.acquireLicensesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState pass through unchanged. When Error is
                // set or Cancelled is true, Results does not hold a valid answer.
                this.acquireLicensesCompleted(this, new acquireLicensesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void addVideoTemplateURL(sessionId arg0, string arg1) {
            // The return value of Invoke is ignored because this operation declares no result. A
            // caller sees either a normal return or an exception.
            this.Invoke("addVideoTemplateURL", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void addVideoTemplateURLAsync(sessionId arg0, string arg1) {
            // Same null user state forwarding as the other short overloads.
            this.addVideoTemplateURLAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void addVideoTemplateURLAsync(sessionId arg0, string arg1, object userState) {
            // Lazily creates and caches the delegate that the base class calls back when this
            // operation finishes.
            if ((this.addVideoTemplateURLOperationCompleted == null)) {
                this.addVideoTemplateURLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnaddVideoTemplateURLOperationCompleted);
            }
            // The asynchronous overloads carry no serialization attributes of their own. The base
            // class finds the mapping by the operation name, so the attributes on the blocking
            // method govern both paths.
            this.InvokeAsync("addVideoTemplateURL", new object[] {
                        arg0,
                        arg1}, this.addVideoTemplateURLOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once per completed asynchronous call of this operation.
        /// </summary>
        private void OnaddVideoTemplateURLOperationCompleted(object arg) {
            // Without a subscriber, completion, including failure, goes unnoticed.
            if ((this.addVideoTemplateURLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Uses plain AsyncCompletedEventArgs because there is no result to carry, so
                // handlers can only inspect Error, Cancelled and UserState.
                this.addVideoTemplateURLCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        public objectId[] additionalDispletsForTiler(sessionId arg0, objectId arg1, objectId arg2) {
            // The session comes first, then two object identifiers, serialized in that order.
            object[] results = this.Invoke("additionalDispletsForTiler", new object[] {
                        arg0,
                        arg1,
                        arg2});
            // The identifier array is taken from index 0. Callers should allow for a null
            // reference as well as an empty array.
            return ((objectId[])(results[0]));
        }
        
        /// <remarks/>
        public void additionalDispletsForTilerAsync(sessionId arg0, objectId arg1, objectId arg2) {
            // Forwards with a null user state to the full overload.
            this.additionalDispletsForTilerAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void additionalDispletsForTilerAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            // Caches the completion delegate on first use.
            if ((this.additionalDispletsForTilerOperationCompleted == null)) {
                this.additionalDispletsForTilerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnadditionalDispletsForTilerOperationCompleted);
            }
            // Starts the request without blocking. The outcome arrives through the cached
            // callback, not through a return value.
            this.InvokeAsync("additionalDispletsForTiler", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.additionalDispletsForTilerOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the base class notification into this operation's typed completed event.
        /// </summary>
        private void OnadditionalDispletsForTilerOperationCompleted(object arg) {
            if ((this.additionalDispletsForTilerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The raw Results array is handed to the typed args, which expose the identifier
                // array to subscribers.
                this.additionalDispletsForTilerCompleted(this, new additionalDispletsForTilerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        public objectId[] additionalWindowsForTiler(sessionId arg0, objectId arg1, objectId arg2) {
            // Same argument layout as the displet variant above, sent under a different operation
            // name.
            object[] results = this.Invoke("additionalWindowsForTiler", new object[] {
                        arg0,
                        arg1,
                        arg2});
            // Casts index 0 to an identifier array. Null entries or a null array are possible and
            // are passed through unchanged.
            return ((objectId[])(results[0]));
        }
        
        /// <remarks/>
        public void additionalWindowsForTilerAsync(sessionId arg0, objectId arg1, objectId arg2) {
            // Forwards with a null user state.
            this.additionalWindowsForTilerAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void additionalWindowsForTilerAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            // Delegate built once and reused for every later asynchronous call of this operation.
            if ((this.additionalWindowsForTilerOperationCompleted == null)) {
                this.additionalWindowsForTilerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnadditionalWindowsForTilerOperationCompleted);
            }
            // Non-blocking start. The user state can be handed to CancelAsync to abandon this
            // particular call.
            this.InvokeAsync("additionalWindowsForTiler", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.additionalWindowsForTilerOperationCompleted, userState);
        }
        
        /// <summary>
        /// Receives the completion notice for this operation only.
        /// </summary>
        private void OnadditionalWindowsForTilerOperationCompleted(object arg) {
            if ((this.additionalWindowsForTilerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes all four fields of the base class args into the typed args without
                // inspecting them.
                this.additionalWindowsForTilerCompleted(this, new additionalWindowsForTilerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public objectId applyDecoratorToDisplet(sessionId arg0, objectId arg1, objectId arg2) {
            // Sends the session and two object identifiers and waits for a single identifier in
            // reply.
            object[] results = this.Invoke("applyDecoratorToDisplet", new object[] {
                        arg0,
                        arg1,
                        arg2});
            // Unlike the array-returning operations, the result is mapped from one element named
            // return, so index 0 holds a single identifier or null.
            return ((objectId)(results[0]));
        }
        
        /// <remarks/>
        public void applyDecoratorToDispletAsync(sessionId arg0, objectId arg1, objectId arg2) {
            // Forwards with a null user state.
            this.applyDecoratorToDispletAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void applyDecoratorToDispletAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            // Caches the completion delegate on first use.
            if ((this.applyDecoratorToDispletOperationCompleted == null)) {
                this.applyDecoratorToDispletOperationCompleted = new System.Threading.SendOrPostCallback(this.OnapplyDecoratorToDispletOperationCompleted);
            }
            // Starts the call in the background. The result reaches subscribers through the typed
            // completed event.
            this.InvokeAsync("applyDecoratorToDisplet", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.applyDecoratorToDispletOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for this operation's asynchronous path.
        /// </summary>
        private void OnapplyDecoratorToDispletOperationCompleted(object arg) {
            if ((this.applyDecoratorToDispletCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args receive the raw Results array, from which the single identifier
                // is read.
                this.applyDecoratorToDispletCompleted(this, new applyDecoratorToDispletCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void applyRoleToRecources(sessionId arg0, objectId arg1, roleResourcesDetail arg2) {
            // The operation name string is spelled exactly as in the method name, since the base
            // class matches it literally. The third argument is a composite object serialized by
            // the XML serializer.
            this.Invoke("applyRoleToRecources", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void applyRoleToRecourcesAsync(sessionId arg0, objectId arg1, roleResourcesDetail arg2) {
            // Forwards with a null user state.
            this.applyRoleToRecourcesAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void applyRoleToRecourcesAsync(sessionId arg0, objectId arg1, roleResourcesDetail arg2, object userState) {
            // Delegate created once per client instance for this operation.
            if ((this.applyRoleToRecourcesOperationCompleted == null)) {
                this.applyRoleToRecourcesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnapplyRoleToRecourcesOperationCompleted);
            }
            // Non-blocking. Any failure is delivered later in the event's Error property instead
            // of being thrown here.
            this.InvokeAsync("applyRoleToRecources", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.applyRoleToRecourcesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handles completion of the role-to-resources call.
        /// </summary>
        private void OnapplyRoleToRecourcesOperationCompleted(object arg) {
            if ((this.applyRoleToRecourcesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // No result exists, so only error, cancellation and user state reach subscribers.
                this.applyRoleToRecourcesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void applySourceTemplate(sessionId arg0, objectId arg1) {
            // Sends just the session and one identifier. Nothing is read back.
            this.Invoke("applySourceTemplate", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void applySourceTemplateAsync(sessionId arg0, objectId arg1) {
            // Forwards with a null user state.
            this.applySourceTemplateAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void applySourceTemplateAsync(sessionId arg0, objectId arg1, object userState) {
            // Caches the completion delegate on first use.
            if ((this.applySourceTemplateOperationCompleted == null)) {
                this.applySourceTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnapplySourceTemplateOperationCompleted);
            }
            // Starts the request without waiting. The outcome is reported through the completed
            // event.
            this.InvokeAsync("applySourceTemplate", new object[] {
                        arg0,
                        arg1}, this.applySourceTemplateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the template call.
        /// </summary>
        private void OnapplySourceTemplateOperationCompleted(object arg) {
            if ((this.applySourceTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raised with plain completion args because the operation has no return value.
                this.applySourceTemplateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void backup(sessionId arg0, string arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2, string arg3) {
            // Four positional arguments. The string array goes out as a sequence of unqualified
            // item elements, as set by the parameter's attribute.
            this.Invoke("backup", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <remarks/>
        public void backupAsync(sessionId arg0, string arg1, string[] arg2, string arg3) {
            // Forwards with a null user state to the five-argument overload.
            this.backupAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <remarks/>
        public void backupAsync(sessionId arg0, string arg1, string[] arg2, string arg3, object userState) {
            // Caches the completion delegate on first use.
            if ((this.backupOperationCompleted == null)) {
                this.backupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbackupOperationCompleted);
            }
            // Non-blocking start. The array argument is serialized with the mapping taken from the
            // blocking backup method.
            this.InvokeAsync("backup", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.backupOperationCompleted, userState);
        }
        
        /// <summary>
        /// Receives completion for the backup operation.
        /// </summary>
        private void OnbackupOperationCompleted(object arg) {
            if ((this.backupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Only error, cancellation and user state are reported, since backup returns
                // nothing.
                this.backupCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void backupToConfig(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2, string arg3) {
            // Same shape as backup, except the second argument is an object identifier rather than
            // a string.
            this.Invoke("backupToConfig", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <remarks/>
        public void backupToConfigAsync(sessionId arg0, objectId arg1, string[] arg2, string arg3) {
            // Forwards with a null user state.
            this.backupToConfigAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <remarks/>
        public void backupToConfigAsync(sessionId arg0, objectId arg1, string[] arg2, string arg3, object userState) {
            // Builds the completion delegate once and keeps it for later calls.
            if ((this.backupToConfigOperationCompleted == null)) {
                this.backupToConfigOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbackupToConfigOperationCompleted);
            }
            // Starts the request in the background. Errors come back through the completed event
            // rather than as exceptions here.
            this.InvokeAsync("backupToConfig", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.backupToConfigOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for this operation's asynchronous path.
        /// </summary>
        private void OnbackupToConfigOperationCompleted(object arg) {
            // Without a subscriber, the outcome of the call is dropped.
            if ((this.backupToConfigCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raised with plain completion args because this operation has no result to
                // return.
                this.backupToConfigCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}

#pragma warning restore 1591
