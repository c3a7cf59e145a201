namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The userState given here comes back unchanged as UserState on
        /// setApplicationWindowsDetailCompleted. A caller running several of these calls at once
        /// can match each result to its request by that value. The same value is the key that
        /// CancelAsync takes to cancel one pending call.
        /// </summary>
        public void setApplicationWindowsDetailAsync(sessionId arg0, objectId[] arg1, applicationWindowDetail[] arg2, string[] arg3, object userState) {
            // The callback is created on the first asynchronous call and kept in the field for the
            // life of the proxy. For example, three calls in a row create one delegate on the
            // first call and pass that same delegate on the next two.
            if ((this.setApplicationWindowsDetailOperationCompleted == null)) {
                this.setApplicationWindowsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetApplicationWindowsDetailOperationCompleted);
            }
            // This string must equal the name of the method that carries the SOAP attributes for
            // this operation. InvokeAsync looks the operation up by this name to learn how to
            // serialize the arguments, so renaming one without the other fails only at run time.
            this.InvokeAsync("setApplicationWindowsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setApplicationWindowsDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// The base class calls this handler when the request ends. Because InvokeAsync completes
        /// through the synchronization context that was current when the call began, a call started
        /// on a UI thread finishes back on that thread.
        /// </summary>
        private void OnsetApplicationWindowsDetailOperationCompleted(object arg) {
            // While setApplicationWindowsDetailCompleted is null, nothing is raised and the outcome
            // is dropped, including any Error. A caller that needs to learn of a failed
            // asynchronous call has to subscribe to setApplicationWindowsDetailCompleted before
            // starting it.
            if ((this.setApplicationWindowsDetailCompleted != null)) {
                // The cast holds because InvokeAsync always passes its callback an
                // InvokeCompletedEventArgs. Its Results are not carried over, since the operation
                // returns nothing.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error, Cancelled and UserState are passed on unchanged. A SOAP fault from the
                // service therefore shows up as Error on the event and is never thrown to the
                // caller.
                this.setApplicationWindowsDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// RPC style with literal use means the request element is named after the operation in the
        /// given namespace, and each argument becomes a child element in parameter order.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setApplicationsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] applicationInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // This call blocks until the response arrives. A fault returned by the service is
            // thrown as SoapException, and a transport failure is thrown as WebException. The
            // object array must list the arguments in the same order as the parameters, because
            // Invoke matches them to the parameters by position.
            this.Invoke("setApplicationsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload passes a null userState, so the completion event for such calls carries a
        /// null UserState. Two null-state calls of this operation cannot be told apart by that
        /// value.
        /// </summary>
        public void setApplicationsInfoAsync(sessionId arg0, objectId[] arg1, applicationInfo[] arg2, string[] arg3) {
            this.setApplicationsInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// This method returns as soon as the request has been handed to the base class. Any
        /// failure, including a fault from the service, reaches the caller only through the
        /// completion event.
        /// </summary>
        public void setApplicationsInfoAsync(sessionId arg0, objectId[] arg1, applicationInfo[] arg2, string[] arg3, object userState) {
            if ((this.setApplicationsInfoOperationCompleted == null)) {
                this.setApplicationsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetApplicationsInfoOperationCompleted);
            }
            // The name and argument order here must match setApplicationsInfo above, because that
            // method's attributes decide how the two list parameters and arg3 are written.
            this.InvokeAsync("setApplicationsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setApplicationsInfoOperationCompleted, userState);
        }
        
        private void OnsetApplicationsInfoOperationCompleted(object arg) {
            // Completion of setApplicationsInfo goes through setApplicationsInfoCompleted and no other event. Subscribing
            // only to the event of another operation leaves this one silent.
            if ((this.setApplicationsInfoCompleted != null)) {
                // InvokeAsync alone supplies the argument, so the cast cannot meet any other type
                // here.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setApplicationsInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Only arg3 carries an XmlArrayItem attribute in this form, because arg1 and arg2 are
        /// single objects and are written as plain elements rather than item lists.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setAudioDecoratorDetail(sessionId arg0, objectId arg1, audioDecoratorDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // The four values keep the positions of the parameters. Swapping arg1 and arg2 in the
            // array would send each value under the other parameter's element.
            this.Invoke("setAudioDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload forwards with a null userState. It is suited to one call at a time, since
        /// results of concurrent calls cannot be matched back to their requests.
        /// </summary>
        public void setAudioDecoratorDetailAsync(sessionId arg0, objectId arg1, audioDecoratorDetail arg2, string[] arg3) {
            this.setAudioDecoratorDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setAudioDecoratorDetailAsync(sessionId arg0, objectId arg1, audioDecoratorDetail arg2, string[] arg3, object userState) {
            // The field is assigned once and then reused, so every asynchronous
            // setAudioDecoratorDetail call on this proxy reports through the same handler below.
            if ((this.setAudioDecoratorDetailOperationCompleted == null)) {
                this.setAudioDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetAudioDecoratorDetailOperationCompleted);
            }
            // This is the same operation name that setAudioDecoratorDetail passes to Invoke, so
            // both paths send an identical request body for the same arguments.
            this.InvokeAsync("setAudioDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setAudioDecoratorDetailOperationCompleted, userState);
        }
        
        private void OnsetAudioDecoratorDetailOperationCompleted(object arg) {
            // With no subscriber, the result and any error are discarded. A subscriber added after
            // the request started still receives the event if it is attached before this check
            // runs.
            if ((this.setAudioDecoratorDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The proxy instance is the sender, so one handler shared by several proxies can
                // tell them apart by the sender.
                this.setAudioDecoratorDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This is the list form of the audio decorator update: arg1 and arg2 are arrays, and each
        /// one is written as a wrapper of item elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setAudioDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] audioDecoratorDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // The arrays go to the service as given. This code checks neither that arg1 and arg2
            // have the same length nor that either is non-null; any such rule is left to the
            // service and the serializer.
            this.Invoke("setAudioDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload forwards with a null userState, matching the other short overloads in this
        /// class.
        /// </summary>
        public void setAudioDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, audioDecoratorDetail[] arg2, string[] arg3) {
            this.setAudioDecoratorsDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <summary>
        /// Before the first call the completion field is null, and it is filled in here. A call
        /// made after that reuses the stored delegate.
        /// </summary>
        public void setAudioDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, audioDecoratorDetail[] arg2, string[] arg3, object userState) {
            if ((this.setAudioDecoratorsDetailOperationCompleted == null)) {
                this.setAudioDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetAudioDecoratorsDetailOperationCompleted);
            }
            // The operation name differs from the single form by one letter. Using the wrong one
            // sends a request of a different shape under the other operation.
            this.InvokeAsync("setAudioDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setAudioDecoratorsDetailOperationCompleted, userState);
        }
        
        private void OnsetAudioDecoratorsDetailOperationCompleted(object arg) {
            // Completion of the list form goes through setAudioDecoratorsDetailCompleted, not setAudioDecoratorDetailCompleted, so code that watches both
            // single and list calls needs both subscribed.
            if ((this.setAudioDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setAudioDecoratorsDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This is the single border decorator update. It has the same shape as the audio form
        /// above: one objectId, one detail object, and an item list for arg3.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setBorderDecoratorDetail(sessionId arg0, objectId arg1, borderDecoratorDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // An exception from Invoke propagates unchanged to the caller of this method. Nothing
            // is retried or caught here.
            this.Invoke("setBorderDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload passes a null userState, so the event's UserState is null for these calls.
        /// </summary>
        public void setBorderDecoratorDetailAsync(sessionId arg0, objectId arg1, borderDecoratorDetail arg2, string[] arg3) {
            this.setBorderDecoratorDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setBorderDecoratorDetailAsync(sessionId arg0, objectId arg1, borderDecoratorDetail arg2, string[] arg3, object userState) {
            // The lazy creation keeps a single delegate per operation, so the base class always
            // invokes the same handler for this operation.
            if ((this.setBorderDecoratorDetailOperationCompleted == null)) {
                this.setBorderDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetBorderDecoratorDetailOperationCompleted);
            }
            // The object array is built fresh for each call, so one pending call and a later one
            // never share an argument list.
            this.InvokeAsync("setBorderDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setBorderDecoratorDetailOperationCompleted, userState);
        }
        
        private void OnsetBorderDecoratorDetailOperationCompleted(object arg) {
            // The event is read once for the null check and again for the call. A handler removed
            // between those two reads is a change the maintainer must keep in mind if events are
            // detached on other threads.
            if ((this.setBorderDecoratorDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setBorderDecoratorDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This is the list form of the border decorator update, using the item wrapper for all
        /// three array parameters.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setBorderDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] borderDecoratorDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // Arguments are passed positionally, so the object array order must stay arg0, arg1,
            // arg2, arg3 to match the parameter list.
            this.Invoke("setBorderDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload forwards with userState null, and the event therefore carries null.
        /// </summary>
        public void setBorderDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, borderDecoratorDetail[] arg2, string[] arg3) {
            this.setBorderDecoratorsDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setBorderDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, borderDecoratorDetail[] arg2, string[] arg3, object userState) {
            // The field is created once here and then reused for every asynchronous
            // setBorderDecoratorsDetail call.
            if ((this.setBorderDecoratorsDetailOperationCompleted == null)) {
                this.setBorderDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetBorderDecoratorsDetailOperationCompleted);
            }
            this.InvokeAsync("setBorderDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setBorderDecoratorsDetailOperationCompleted, userState);
        }
        
        private void OnsetBorderDecoratorsDetailOperationCompleted(object arg) {
            // Completion is routed only to setBorderDecoratorsDetailCompleted. A handler on the
            // single-form event does not see these calls.
            if ((this.setBorderDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setBorderDecoratorsDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This updates one configuration with a configurationInfo object. The RPC attributes match
        /// the other operations in the class, so the request shape differs only in operation name
        /// and argument types.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setConfigurationInfo(sessionId arg0, objectId arg1, configurationInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // This call blocks until the service answers. On success it returns with nothing,
            // because the response carries no result this method uses.
            this.Invoke("setConfigurationInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload forwards with a null userState.
        /// </summary>
        public void setConfigurationInfoAsync(sessionId arg0, objectId arg1, configurationInfo arg2, string[] arg3) {
            this.setConfigurationInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setConfigurationInfoAsync(sessionId arg0, objectId arg1, configurationInfo arg2, string[] arg3, object userState) {
            // The callback is created on first use and stored, so repeated calls add no new
            // delegates.
            if ((this.setConfigurationInfoOperationCompleted == null)) {
                this.setConfigurationInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetConfigurationInfoOperationCompleted);
            }
            // The operation name must match setConfigurationInfo exactly so that InvokeAsync finds
            // its serialization metadata.
            this.InvokeAsync("setConfigurationInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setConfigurationInfoOperationCompleted, userState);
        }
        
        private void OnsetConfigurationInfoOperationCompleted(object arg) {
            // Without a subscriber, a failed setConfigurationInfo call ends silently.
            if ((this.setConfigurationInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setConfigurationInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This is the list form of the configuration update; configurationInfo entries are written
        /// as item elements under the arg2 wrapper.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setConfigurationsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] configurationInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // A fault for the whole list is thrown as a single SoapException. This code gives no
            // per-entry result.
            this.Invoke("setConfigurationsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload forwards with a null userState.
        /// </summary>
        public void setConfigurationsInfoAsync(sessionId arg0, objectId[] arg1, configurationInfo[] arg2, string[] arg3) {
            this.setConfigurationsInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setConfigurationsInfoAsync(sessionId arg0, objectId[] arg1, configurationInfo[] arg2, string[] arg3, object userState) {
            // The handler field is created lazily and shared by all setConfigurationsInfo calls on
            // this proxy.
            if ((this.setConfigurationsInfoOperationCompleted == null)) {
                this.setConfigurationsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetConfigurationsInfoOperationCompleted);
            }
            this.InvokeAsync("setConfigurationsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setConfigurationsInfoOperationCompleted, userState);
        }
        
        private void OnsetConfigurationsInfoOperationCompleted(object arg) {
            // This handler raises setConfigurationsInfoCompleted, separate from the single-form
            // event.
            if ((this.setConfigurationsInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setConfigurationsInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This is the single date-time decorator update, following the same pattern as the other
        /// decorator operations.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setDateTimeDecoratorDetail(sessionId arg0, objectId arg1, dateTimeDecoratorDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // The arguments are passed in parameter order so the serializer pairs each value with
            // its element.
            this.Invoke("setDateTimeDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload forwards with a null userState.
        /// </summary>
        public void setDateTimeDecoratorDetailAsync(sessionId arg0, objectId arg1, dateTimeDecoratorDetail arg2, string[] arg3) {
            this.setDateTimeDecoratorDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setDateTimeDecoratorDetailAsync(sessionId arg0, objectId arg1, dateTimeDecoratorDetail arg2, string[] arg3, object userState) {
            // The delegate is created on the first call and reused afterwards.
            if ((this.setDateTimeDecoratorDetailOperationCompleted == null)) {
                this.setDateTimeDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDateTimeDecoratorDetailOperationCompleted);
            }
            this.InvokeAsync("setDateTimeDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setDateTimeDecoratorDetailOperationCompleted, userState);
        }
        
        private void OnsetDateTimeDecoratorDetailOperationCompleted(object arg) {
            // Only subscribers of setDateTimeDecoratorDetailCompleted hear about this operation
            // finishing.
            if ((this.setDateTimeDecoratorDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDateTimeDecoratorDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This is the list form of the date-time decorator update.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setDateTimeDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] dateTimeDecoratorDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // The call blocks, and failures are thrown to the caller, as with the other blocking
            // methods.
            this.Invoke("setDateTimeDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload forwards with a null userState.
        /// </summary>
        public void setDateTimeDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, dateTimeDecoratorDetail[] arg2, string[] arg3) {
            this.setDateTimeDecoratorsDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setDateTimeDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, dateTimeDecoratorDetail[] arg2, string[] arg3, object userState) {
            // The field is created on first use and kept.
            if ((this.setDateTimeDecoratorsDetailOperationCompleted == null)) {
                this.setDateTimeDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDateTimeDecoratorsDetailOperationCompleted);
            }
            this.InvokeAsync("setDateTimeDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setDateTimeDecoratorsDetailOperationCompleted, userState);
        }
        
        private void OnsetDateTimeDecoratorsDetailOperationCompleted(object arg) {
            // Completion is raised on setDateTimeDecoratorsDetailCompleted only.
            if ((this.setDateTimeDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDateTimeDecoratorsDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This is the general decorator update taking a decoratorInfo, separate from the audio,
        /// border and date-time detail operations above.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setDecoratorInfo(sessionId arg0, objectId arg1, decoratorInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // The operation name and argument order match the parameters so the request is
            // serialized correctly.
            this.Invoke("setDecoratorInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload forwards with a null userState.
        /// </summary>
        public void setDecoratorInfoAsync(sessionId arg0, objectId arg1, decoratorInfo arg2, string[] arg3) {
            this.setDecoratorInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setDecoratorInfoAsync(sessionId arg0, objectId arg1, decoratorInfo arg2, string[] arg3, object userState) {
            // The delegate is created once and stored for reuse.
            if ((this.setDecoratorInfoOperationCompleted == null)) {
                this.setDecoratorInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDecoratorInfoOperationCompleted);
            }
            this.InvokeAsync("setDecoratorInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setDecoratorInfoOperationCompleted, userState);
        }
        
        private void OnsetDecoratorInfoOperationCompleted(object arg) {
            // A missing subscriber drops the outcome of setDecoratorInfo, including its Error.
            if ((this.setDecoratorInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDecoratorInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This is the list form of the decorator update, using item-wrapped arrays.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setDecoratorsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] decoratorInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // Positional arguments must follow the parameter order.
            this.Invoke("setDecoratorsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload forwards with a null userState.
        /// </summary>
        public void setDecoratorsInfoAsync(sessionId arg0, objectId[] arg1, decoratorInfo[] arg2, string[] arg3) {
            this.setDecoratorsInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setDecoratorsInfoAsync(sessionId arg0, objectId[] arg1, decoratorInfo[] arg2, string[] arg3, object userState) {
            // The field is created lazily on the first asynchronous call.
            if ((this.setDecoratorsInfoOperationCompleted == null)) {
                this.setDecoratorsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDecoratorsInfoOperationCompleted);
            }
            this.InvokeAsync("setDecoratorsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setDecoratorsInfoOperationCompleted, userState);
        }
        
        private void OnsetDecoratorsInfoOperationCompleted(object arg) {
            // Completion goes to setDecoratorsInfoCompleted only.
            if ((this.setDecoratorsInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDecoratorsInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This updates one display with a displayInfo object. setDisplayInfo2 below is a separate
        /// operation with its own argument type and event.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setDisplayInfo(sessionId arg0, objectId arg1, displayInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // This call blocks until the reply arrives and throws on a fault.
            this.Invoke("setDisplayInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload forwards with a null userState.
        /// </summary>
        public void setDisplayInfoAsync(sessionId arg0, objectId arg1, displayInfo arg2, string[] arg3) {
            this.setDisplayInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setDisplayInfoAsync(sessionId arg0, objectId arg1, displayInfo arg2, string[] arg3, object userState) {
            // The callback is created once per proxy and reused.
            if ((this.setDisplayInfoOperationCompleted == null)) {
                this.setDisplayInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDisplayInfoOperationCompleted);
            }
            // The name must stay "setDisplayInfo"; the similar "setDisplayInfo2" is a distinct
            // operation with a different parameter type.
            this.InvokeAsync("setDisplayInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setDisplayInfoOperationCompleted, userState);
        }
        
        private void OnsetDisplayInfoOperationCompleted(object arg) {
            // Without a subscriber to setDisplayInfoCompleted, nothing is raised.
            if ((this.setDisplayInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDisplayInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This is a second display update taking displayInfo2 instead of displayInfo. Both are
        /// sent with the same RPC settings.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setDisplayInfo2(sessionId arg0, objectId arg1, displayInfo2 arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // The operation name here has the trailing 2, so the service receives a different
            // request element than it does for setDisplayInfo.
            this.Invoke("setDisplayInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload forwards with a null userState.
        /// </summary>
        public void setDisplayInfo2Async(sessionId arg0, objectId arg1, displayInfo2 arg2, string[] arg3) {
            this.setDisplayInfo2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setDisplayInfo2Async(sessionId arg0, objectId arg1, displayInfo2 arg2, string[] arg3, object userState) {
            // This field is kept apart from the one for setDisplayInfo, so each operation keeps
            // its own callback.
            if ((this.setDisplayInfo2OperationCompleted == null)) {
                this.setDisplayInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDisplayInfo2OperationCompleted);
            }
            // The name passed here selects the displayInfo2 metadata for serialization.
            this.InvokeAsync("setDisplayInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setDisplayInfo2OperationCompleted, userState);
        }
        
        private void OnsetDisplayInfo2OperationCompleted(object arg) {
            // Completion of setDisplayInfo2 goes through setDisplayInfo2Completed, apart from setDisplayInfoCompleted
            // used by setDisplayInfo.
            if ((this.setDisplayInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDisplayInfo2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This is the list form of the display update. It takes displayInfo entries, not
        /// displayInfo2 entries.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setDisplaysInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] displayInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            // This call blocks and throws on failure. The list is sent in one request.
            this.Invoke("setDisplaysInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <summary>
        /// This overload forwards with a null userState.
        /// </summary>
        public void setDisplaysInfoAsync(sessionId arg0, objectId[] arg1, displayInfo[] arg2, string[] arg3) {
            this.setDisplaysInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setDisplaysInfoAsync(sessionId arg0, objectId[] arg1, displayInfo[] arg2, string[] arg3, object userState) {
            // The delegate is created on the first call and reused for later setDisplaysInfo
            // calls.
            if ((this.setDisplaysInfoOperationCompleted == null)) {
                this.setDisplaysInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDisplaysInfoOperationCompleted);
            }
            // The operation name must match setDisplaysInfo above so that InvokeAsync uses its
            // item-list serialization.
            this.InvokeAsync("setDisplaysInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setDisplaysInfoOperationCompleted, userState);
        }
        
        private void OnsetDisplaysInfoOperationCompleted(object arg) {
            // Completion is raised on setDisplaysInfoCompleted, apart from the single-display
            // events.
            if ((this.setDisplaysInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error, Cancelled and UserState pass through unchanged, as in every handler in
                // this class.
                this.setDisplaysInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
