namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public void removeDecoratorTemplateAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.removeDecoratorTemplateOperationCompleted == null)) {
                this.removeDecoratorTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveDecoratorTemplateOperationCompleted);
            }
            this.InvokeAsync("removeDecoratorTemplate", new object[] {
                        arg0,
                        arg1}, this.removeDecoratorTemplateOperationCompleted, userState);
        }
        
        private void OnremoveDecoratorTemplateOperationCompleted(object arg) {
            if ((this.removeDecoratorTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeDecoratorTemplateCompleted(this, new removeDecoratorTemplateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool removeDecorators(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg2) {
            object[] results = this.Invoke("removeDecorators", new object[] {
                        arg0,
                        arg1,
                        arg2});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void removeDecoratorsAsync(sessionId arg0, objectId arg1, objectId[] arg2) {
            this.removeDecoratorsAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void removeDecoratorsAsync(sessionId arg0, objectId arg1, objectId[] arg2, object userState) {
            if ((this.removeDecoratorsOperationCompleted == null)) {
                this.removeDecoratorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveDecoratorsOperationCompleted);
            }
            this.InvokeAsync("removeDecorators", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.removeDecoratorsOperationCompleted, userState);
        }
        
        private void OnremoveDecoratorsOperationCompleted(object arg) {
            if ((this.removeDecoratorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeDecoratorsCompleted(this, new removeDecoratorsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void removeDisplay(sessionId arg0, objectId arg1) {
            this.Invoke("removeDisplay", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void removeDisplayAsync(sessionId arg0, objectId arg1) {
            this.removeDisplayAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removeDisplayAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.removeDisplayOperationCompleted == null)) {
                this.removeDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveDisplayOperationCompleted);
            }
            this.InvokeAsync("removeDisplay", new object[] {
                        arg0,
                        arg1}, this.removeDisplayOperationCompleted, userState);
        }
        
        private void OnremoveDisplayOperationCompleted(object arg) {
            if ((this.removeDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeDisplayCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void removeDisplayByName(sessionId arg0, string arg1) {
            this.Invoke("removeDisplayByName", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void removeDisplayByNameAsync(sessionId arg0, string arg1) {
            this.removeDisplayByNameAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removeDisplayByNameAsync(sessionId arg0, string arg1, object userState) {
            if ((this.removeDisplayByNameOperationCompleted == null)) {
                this.removeDisplayByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveDisplayByNameOperationCompleted);
            }
            this.InvokeAsync("removeDisplayByName", new object[] {
                        arg0,
                        arg1}, this.removeDisplayByNameOperationCompleted, userState);
        }
        
        private void OnremoveDisplayByNameOperationCompleted(object arg) {
            if ((this.removeDisplayByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeDisplayByNameCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool removeDisplets(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg2) {
            object[] results = this.Invoke("removeDisplets", new object[] {
                        arg0,
                        arg1,
                        arg2});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void removeDispletsAsync(sessionId arg0, objectId arg1, objectId[] arg2) {
            this.removeDispletsAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void removeDispletsAsync(sessionId arg0, objectId arg1, objectId[] arg2, object userState) {
            if ((this.removeDispletsOperationCompleted == null)) {
                this.removeDispletsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveDispletsOperationCompleted);
            }
            this.InvokeAsync("removeDisplets", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.removeDispletsOperationCompleted, userState);
        }
        
        private void OnremoveDispletsOperationCompleted(object arg) {
            if ((this.removeDispletsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeDispletsCompleted(this, new removeDispletsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool removeGroup(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("removeGroup", new object[] {
                        arg0,
                        arg1});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void removeGroupAsync(sessionId arg0, objectId arg1) {
            this.removeGroupAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removeGroupAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.removeGroupOperationCompleted == null)) {
                this.removeGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveGroupOperationCompleted);
            }
            this.InvokeAsync("removeGroup", new object[] {
                        arg0,
                        arg1}, this.removeGroupOperationCompleted, userState);
        }
        
        private void OnremoveGroupOperationCompleted(object arg) {
            if ((this.removeGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeGroupCompleted(this, new removeGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void removeMessage(sessionId arg0, objectId arg1) {
            this.Invoke("removeMessage", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void removeMessageAsync(sessionId arg0, objectId arg1) {
            this.removeMessageAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removeMessageAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.removeMessageOperationCompleted == null)) {
                this.removeMessageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveMessageOperationCompleted);
            }
            this.InvokeAsync("removeMessage", new object[] {
                        arg0,
                        arg1}, this.removeMessageOperationCompleted, userState);
        }
        
        private void OnremoveMessageOperationCompleted(object arg) {
            if ((this.removeMessageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeMessageCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool removePerspective(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("removePerspective", new object[] {
                        arg0,
                        arg1});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void removePerspectiveAsync(sessionId arg0, objectId arg1) {
            this.removePerspectiveAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removePerspectiveAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.removePerspectiveOperationCompleted == null)) {
                this.removePerspectiveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremovePerspectiveOperationCompleted);
            }
            this.InvokeAsync("removePerspective", new object[] {
                        arg0,
                        arg1}, this.removePerspectiveOperationCompleted, userState);
        }
        
        private void OnremovePerspectiveOperationCompleted(object arg) {
            if ((this.removePerspectiveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removePerspectiveCompleted(this, new removePerspectiveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void removePerspectiveByName(sessionId arg0, string arg1) {
            this.Invoke("removePerspectiveByName", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void removePerspectiveByNameAsync(sessionId arg0, string arg1) {
            this.removePerspectiveByNameAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removePerspectiveByNameAsync(sessionId arg0, string arg1, object userState) {
            if ((this.removePerspectiveByNameOperationCompleted == null)) {
                this.removePerspectiveByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremovePerspectiveByNameOperationCompleted);
            }
            this.InvokeAsync("removePerspectiveByName", new object[] {
                        arg0,
                        arg1}, this.removePerspectiveByNameOperationCompleted, userState);
        }
        
        private void OnremovePerspectiveByNameOperationCompleted(object arg) {
            if ((this.removePerspectiveByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removePerspectiveByNameCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool removeRole(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("removeRole", new object[] {
                        arg0,
                        arg1});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void removeRoleAsync(sessionId arg0, objectId arg1) {
            this.removeRoleAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removeRoleAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.removeRoleOperationCompleted == null)) {
                this.removeRoleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveRoleOperationCompleted);
            }
            this.InvokeAsync("removeRole", new object[] {
                        arg0,
                        arg1}, this.removeRoleOperationCompleted, userState);
        }
        
        private void OnremoveRoleOperationCompleted(object arg) {
            if ((this.removeRoleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeRoleCompleted(this, new removeRoleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void removeSnapshot(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("removeSnapshot", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void removeSnapshotAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.removeSnapshotAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void removeSnapshotAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.removeSnapshotOperationCompleted == null)) {
                this.removeSnapshotOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveSnapshotOperationCompleted);
            }
            this.InvokeAsync("removeSnapshot", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.removeSnapshotOperationCompleted, userState);
        }
        
        private void OnremoveSnapshotOperationCompleted(object arg) {
            if ((this.removeSnapshotCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeSnapshotCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool removeSource(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("removeSource", new object[] {
                        arg0,
                        arg1});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void removeSourceAsync(sessionId arg0, objectId arg1) {
            this.removeSourceAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removeSourceAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.removeSourceOperationCompleted == null)) {
                this.removeSourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveSourceOperationCompleted);
            }
            this.InvokeAsync("removeSource", new object[] {
                        arg0,
                        arg1}, this.removeSourceOperationCompleted, userState);
        }
        
        private void OnremoveSourceOperationCompleted(object arg) {
            if ((this.removeSourceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeSourceCompleted(this, new removeSourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool removeSources(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("removeSources", new object[] {
                        arg0,
                        arg1});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void removeSourcesAsync(sessionId arg0, objectId[] arg1) {
            this.removeSourcesAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removeSourcesAsync(sessionId arg0, objectId[] arg1, object userState) {
            if ((this.removeSourcesOperationCompleted == null)) {
                this.removeSourcesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveSourcesOperationCompleted);
            }
            this.InvokeAsync("removeSources", new object[] {
                        arg0,
                        arg1}, this.removeSourcesOperationCompleted, userState);
        }
        
        private void OnremoveSourcesOperationCompleted(object arg) {
            if ((this.removeSourcesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeSourcesCompleted(this, new removeSourcesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void removeSystemProperty(sessionId arg0, objectId arg1) {
            this.Invoke("removeSystemProperty", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void removeSystemPropertyAsync(sessionId arg0, objectId arg1) {
            this.removeSystemPropertyAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removeSystemPropertyAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.removeSystemPropertyOperationCompleted == null)) {
                this.removeSystemPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveSystemPropertyOperationCompleted);
            }
            this.InvokeAsync("removeSystemProperty", new object[] {
                        arg0,
                        arg1}, this.removeSystemPropertyOperationCompleted, userState);
        }
        
        private void OnremoveSystemPropertyOperationCompleted(object arg) {
            if ((this.removeSystemPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeSystemPropertyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void removeSystemVariable(sessionId arg0, objectId arg1) {
            this.Invoke("removeSystemVariable", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void removeSystemVariableAsync(sessionId arg0, objectId arg1) {
            this.removeSystemVariableAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removeSystemVariableAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.removeSystemVariableOperationCompleted == null)) {
                this.removeSystemVariableOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveSystemVariableOperationCompleted);
            }
            this.InvokeAsync("removeSystemVariable", new object[] {
                        arg0,
                        arg1}, this.removeSystemVariableOperationCompleted, userState);
        }
        
        private void OnremoveSystemVariableOperationCompleted(object arg) {
            if ((this.removeSystemVariableCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeSystemVariableCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void removeTiler(sessionId arg0, objectId arg1) {
            this.Invoke("removeTiler", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void removeTilerAsync(sessionId arg0, objectId arg1) {
            this.removeTilerAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removeTilerAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.removeTilerOperationCompleted == null)) {
                this.removeTilerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveTilerOperationCompleted);
            }
            this.InvokeAsync("removeTiler", new object[] {
                        arg0,
                        arg1}, this.removeTilerOperationCompleted, userState);
        }
        
        private void OnremoveTilerOperationCompleted(object arg) {
            if ((this.removeTilerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeTilerCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool removeUser(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("removeUser", new object[] {
                        arg0,
                        arg1});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void removeUserAsync(sessionId arg0, objectId arg1) {
            this.removeUserAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removeUserAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.removeUserOperationCompleted == null)) {
                this.removeUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveUserOperationCompleted);
            }
            this.InvokeAsync("removeUser", new object[] {
                        arg0,
                        arg1}, this.removeUserOperationCompleted, userState);
        }
        
        private void OnremoveUserOperationCompleted(object arg) {
            if ((this.removeUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeUserCompleted(this, new removeUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void removeVideoTemplateURL(sessionId arg0, string arg1) {
            this.Invoke("removeVideoTemplateURL", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void removeVideoTemplateURLAsync(sessionId arg0, string arg1) {
            this.removeVideoTemplateURLAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void removeVideoTemplateURLAsync(sessionId arg0, string arg1, object userState) {
            if ((this.removeVideoTemplateURLOperationCompleted == null)) {
                this.removeVideoTemplateURLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveVideoTemplateURLOperationCompleted);
            }
            this.InvokeAsync("removeVideoTemplateURL", new object[] {
                        arg0,
                        arg1}, this.removeVideoTemplateURLOperationCompleted, userState);
        }
        
        private void OnremoveVideoTemplateURLOperationCompleted(object arg) {
            if ((this.removeVideoTemplateURLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeVideoTemplateURLCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool removeWindowsFromDisplay(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg2) {
            object[] results = this.Invoke("removeWindowsFromDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void removeWindowsFromDisplayAsync(sessionId arg0, objectId arg1, objectId[] arg2) {
            this.removeWindowsFromDisplayAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void removeWindowsFromDisplayAsync(sessionId arg0, objectId arg1, objectId[] arg2, object userState) {
            if ((this.removeWindowsFromDisplayOperationCompleted == null)) {
                this.removeWindowsFromDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveWindowsFromDisplayOperationCompleted);
            }
            this.InvokeAsync("removeWindowsFromDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.removeWindowsFromDisplayOperationCompleted, userState);
        }
        
        private void OnremoveWindowsFromDisplayOperationCompleted(object arg) {
            if ((this.removeWindowsFromDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeWindowsFromDisplayCompleted(this, new removeWindowsFromDisplayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void restore(sessionId arg0, objectId arg1) {
            this.Invoke("restore", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void restoreAsync(sessionId arg0, objectId arg1) {
            this.restoreAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void restoreAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.restoreOperationCompleted == null)) {
                this.restoreOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrestoreOperationCompleted);
            }
            this.InvokeAsync("restore", new object[] {
                        arg0,
                        arg1}, this.restoreOperationCompleted, userState);
        }
        
        private void OnrestoreOperationCompleted(object arg) {
            if ((this.restoreCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.restoreCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public objectId saveAsDecoratorTemplate(sessionId arg0, objectId arg1, string arg2) {
            object[] results = this.Invoke("saveAsDecoratorTemplate", new object[] {
                        arg0,
                        arg1,
                        arg2});
            return ((objectId)(results[0]));
        }
    }
}
