#pragma warning disable 1591

namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public void searchNGPsAsync(sessionId arg0, string arg1, object userState) {
            if ((this.searchNGPsOperationCompleted == null)) {
                this.searchNGPsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchNGPsOperationCompleted);
            }
            this.InvokeAsync("searchNGPs", new object[] {
                        arg0,
                        arg1}, this.searchNGPsOperationCompleted, userState);
        }
        
        private void OnsearchNGPsOperationCompleted(object arg) {
            if ((this.searchNGPsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchNGPsCompleted(this, new searchNGPsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] searchPerspectives(sessionId arg0, string arg1) {
            object[] results = this.Invoke("searchPerspectives", new object[] {
                        arg0,
                        arg1});
            return ((objectId[])(results[0]));
        }
        
        /// <remarks/>
        public void searchPerspectivesAsync(sessionId arg0, string arg1) {
            this.searchPerspectivesAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void searchPerspectivesAsync(sessionId arg0, string arg1, object userState) {
            if ((this.searchPerspectivesOperationCompleted == null)) {
                this.searchPerspectivesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchPerspectivesOperationCompleted);
            }
            this.InvokeAsync("searchPerspectives", new object[] {
                        arg0,
                        arg1}, this.searchPerspectivesOperationCompleted, userState);
        }
        
        private void OnsearchPerspectivesOperationCompleted(object arg) {
            if ((this.searchPerspectivesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchPerspectivesCompleted(this, new searchPerspectivesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] searchRoles(sessionId arg0, string arg1) {
            object[] results = this.Invoke("searchRoles", new object[] {
                        arg0,
                        arg1});
            return ((objectId[])(results[0]));
        }
        
        /// <remarks/>
        public void searchRolesAsync(sessionId arg0, string arg1) {
            this.searchRolesAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void searchRolesAsync(sessionId arg0, string arg1, object userState) {
            if ((this.searchRolesOperationCompleted == null)) {
                this.searchRolesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchRolesOperationCompleted);
            }
            this.InvokeAsync("searchRoles", new object[] {
                        arg0,
                        arg1}, this.searchRolesOperationCompleted, userState);
        }
        
        private void OnsearchRolesOperationCompleted(object arg) {
            if ((this.searchRolesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchRolesCompleted(this, new searchRolesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] searchSources(sessionId arg0, string arg1) {
            object[] results = this.Invoke("searchSources", new object[] {
                        arg0,
                        arg1});
            return ((objectId[])(results[0]));
        }
        
        /// <remarks/>
        public void searchSourcesAsync(sessionId arg0, string arg1) {
            this.searchSourcesAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void searchSourcesAsync(sessionId arg0, string arg1, object userState) {
            if ((this.searchSourcesOperationCompleted == null)) {
                this.searchSourcesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchSourcesOperationCompleted);
            }
            this.InvokeAsync("searchSources", new object[] {
                        arg0,
                        arg1}, this.searchSourcesOperationCompleted, userState);
        }
        
        private void OnsearchSourcesOperationCompleted(object arg) {
            if ((this.searchSourcesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchSourcesCompleted(this, new searchSourcesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] searchSystemVariableByType(sessionId arg0, string arg1) {
            object[] results = this.Invoke("searchSystemVariableByType", new object[] {
                        arg0,
                        arg1});
            return ((objectId[])(results[0]));
        }
        
        /// <remarks/>
        public void searchSystemVariableByTypeAsync(sessionId arg0, string arg1) {
            this.searchSystemVariableByTypeAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void searchSystemVariableByTypeAsync(sessionId arg0, string arg1, object userState) {
            if ((this.searchSystemVariableByTypeOperationCompleted == null)) {
                this.searchSystemVariableByTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchSystemVariableByTypeOperationCompleted);
            }
            this.InvokeAsync("searchSystemVariableByType", new object[] {
                        arg0,
                        arg1}, this.searchSystemVariableByTypeOperationCompleted, userState);
        }
        
        private void OnsearchSystemVariableByTypeOperationCompleted(object arg) {
            if ((this.searchSystemVariableByTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchSystemVariableByTypeCompleted(this, new searchSystemVariableByTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] searchSystemVariables(sessionId arg0, string arg1) {
            object[] results = this.Invoke("searchSystemVariables", new object[] {
                        arg0,
                        arg1});
            return ((objectId[])(results[0]));
        }
        
        /// <remarks/>
        public void searchSystemVariablesAsync(sessionId arg0, string arg1) {
            this.searchSystemVariablesAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void searchSystemVariablesAsync(sessionId arg0, string arg1, object userState) {
            if ((this.searchSystemVariablesOperationCompleted == null)) {
                this.searchSystemVariablesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchSystemVariablesOperationCompleted);
            }
            this.InvokeAsync("searchSystemVariables", new object[] {
                        arg0,
                        arg1}, this.searchSystemVariablesOperationCompleted, userState);
        }
        
        private void OnsearchSystemVariablesOperationCompleted(object arg) {
            if ((this.searchSystemVariablesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchSystemVariablesCompleted(this, new searchSystemVariablesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] searchTilers(sessionId arg0, string arg1) {
            object[] results = this.Invoke("searchTilers", new object[] {
                        arg0,
                        arg1});
            return ((objectId[])(results[0]));
        }
        
        /// <remarks/>
        public void searchTilersAsync(sessionId arg0, string arg1) {
            this.searchTilersAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void searchTilersAsync(sessionId arg0, string arg1, object userState) {
            if ((this.searchTilersOperationCompleted == null)) {
                this.searchTilersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchTilersOperationCompleted);
            }
            this.InvokeAsync("searchTilers", new object[] {
                        arg0,
                        arg1}, this.searchTilersOperationCompleted, userState);
        }
        
        private void OnsearchTilersOperationCompleted(object arg) {
            if ((this.searchTilersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchTilersCompleted(this, new searchTilersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] searchUsers(sessionId arg0, string arg1) {
            object[] results = this.Invoke("searchUsers", new object[] {
                        arg0,
                        arg1});
            return ((objectId[])(results[0]));
        }
        
        /// <remarks/>
        public void searchUsersAsync(sessionId arg0, string arg1) {
            this.searchUsersAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void searchUsersAsync(sessionId arg0, string arg1, object userState) {
            if ((this.searchUsersOperationCompleted == null)) {
                this.searchUsersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchUsersOperationCompleted);
            }
            this.InvokeAsync("searchUsers", new object[] {
                        arg0,
                        arg1}, this.searchUsersOperationCompleted, userState);
        }
        
        private void OnsearchUsersOperationCompleted(object arg) {
            if ((this.searchUsersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchUsersCompleted(this, new searchUsersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void selectSystemVariableInStaticTextDecorator(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("selectSystemVariableInStaticTextDecorator", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void selectSystemVariableInStaticTextDecoratorAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.selectSystemVariableInStaticTextDecoratorAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void selectSystemVariableInStaticTextDecoratorAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.selectSystemVariableInStaticTextDecoratorOperationCompleted == null)) {
                this.selectSystemVariableInStaticTextDecoratorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnselectSystemVariableInStaticTextDecoratorOperationCompleted);
            }
            this.InvokeAsync("selectSystemVariableInStaticTextDecorator", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.selectSystemVariableInStaticTextDecoratorOperationCompleted, userState);
        }
        
        private void OnselectSystemVariableInStaticTextDecoratorOperationCompleted(object arg) {
            if ((this.selectSystemVariableInStaticTextDecoratorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.selectSystemVariableInStaticTextDecoratorCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void sendDecoratorBackward(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("sendDecoratorBackward", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void sendDecoratorBackwardAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.sendDecoratorBackwardAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void sendDecoratorBackwardAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.sendDecoratorBackwardOperationCompleted == null)) {
                this.sendDecoratorBackwardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsendDecoratorBackwardOperationCompleted);
            }
            this.InvokeAsync("sendDecoratorBackward", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.sendDecoratorBackwardOperationCompleted, userState);
        }
        
        private void OnsendDecoratorBackwardOperationCompleted(object arg) {
            if ((this.sendDecoratorBackwardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sendDecoratorBackwardCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void sendDecoratorToBack(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("sendDecoratorToBack", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void sendDecoratorToBackAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.sendDecoratorToBackAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void sendDecoratorToBackAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.sendDecoratorToBackOperationCompleted == null)) {
                this.sendDecoratorToBackOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsendDecoratorToBackOperationCompleted);
            }
            this.InvokeAsync("sendDecoratorToBack", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.sendDecoratorToBackOperationCompleted, userState);
        }
        
        private void OnsendDecoratorToBackOperationCompleted(object arg) {
            if ((this.sendDecoratorToBackCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sendDecoratorToBackCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void sendDispletBackward(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("sendDispletBackward", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void sendDispletBackwardAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.sendDispletBackwardAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void sendDispletBackwardAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.sendDispletBackwardOperationCompleted == null)) {
                this.sendDispletBackwardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsendDispletBackwardOperationCompleted);
            }
            this.InvokeAsync("sendDispletBackward", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.sendDispletBackwardOperationCompleted, userState);
        }
        
        private void OnsendDispletBackwardOperationCompleted(object arg) {
            if ((this.sendDispletBackwardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sendDispletBackwardCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void sendDispletToBack(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("sendDispletToBack", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void sendDispletToBackAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.sendDispletToBackAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void sendDispletToBackAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.sendDispletToBackOperationCompleted == null)) {
                this.sendDispletToBackOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsendDispletToBackOperationCompleted);
            }
            this.InvokeAsync("sendDispletToBack", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.sendDispletToBackOperationCompleted, userState);
        }
        
        private void OnsendDispletToBackOperationCompleted(object arg) {
            if ((this.sendDispletToBackCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sendDispletToBackCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void sendWindowBackward(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("sendWindowBackward", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void sendWindowBackwardAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.sendWindowBackwardAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void sendWindowBackwardAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.sendWindowBackwardOperationCompleted == null)) {
                this.sendWindowBackwardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsendWindowBackwardOperationCompleted);
            }
            this.InvokeAsync("sendWindowBackward", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.sendWindowBackwardOperationCompleted, userState);
        }
        
        private void OnsendWindowBackwardOperationCompleted(object arg) {
            if ((this.sendWindowBackwardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sendWindowBackwardCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void sendWindowToBack(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("sendWindowToBack", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void sendWindowToBackAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.sendWindowToBackAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void sendWindowToBackAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.sendWindowToBackOperationCompleted == null)) {
                this.sendWindowToBackOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsendWindowToBackOperationCompleted);
            }
            this.InvokeAsync("sendWindowToBack", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.sendWindowToBackOperationCompleted, userState);
        }
        
        private void OnsendWindowToBackOperationCompleted(object arg) {
            if ((this.sendWindowToBackCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sendWindowToBackCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setActiveRoles(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            this.Invoke("setActiveRoles", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void setActiveRolesAsync(sessionId arg0, objectId[] arg1) {
            this.setActiveRolesAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void setActiveRolesAsync(sessionId arg0, objectId[] arg1, object userState) {
            if ((this.setActiveRolesOperationCompleted == null)) {
                this.setActiveRolesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetActiveRolesOperationCompleted);
            }
            this.InvokeAsync("setActiveRoles", new object[] {
                        arg0,
                        arg1}, this.setActiveRolesOperationCompleted, userState);
        }
        
        private void OnsetActiveRolesOperationCompleted(object arg) {
            if ((this.setActiveRolesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setActiveRolesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setApplicationInfo(sessionId arg0, objectId arg1, applicationInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setApplicationInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <remarks/>
        public void setApplicationInfoAsync(sessionId arg0, objectId arg1, applicationInfo arg2, string[] arg3) {
            this.setApplicationInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <remarks/>
        public void setApplicationInfoAsync(sessionId arg0, objectId arg1, applicationInfo arg2, string[] arg3, object userState) {
            if ((this.setApplicationInfoOperationCompleted == null)) {
                this.setApplicationInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetApplicationInfoOperationCompleted);
            }
            this.InvokeAsync("setApplicationInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setApplicationInfoOperationCompleted, userState);
        }
        
        private void OnsetApplicationInfoOperationCompleted(object arg) {
            if ((this.setApplicationInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setApplicationInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setApplicationWindowDetail(sessionId arg0, objectId arg1, applicationWindowDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setApplicationWindowDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <remarks/>
        public void setApplicationWindowDetailAsync(sessionId arg0, objectId arg1, applicationWindowDetail arg2, string[] arg3) {
            this.setApplicationWindowDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        /// <remarks/>
        public void setApplicationWindowDetailAsync(sessionId arg0, objectId arg1, applicationWindowDetail arg2, string[] arg3, object userState) {
            if ((this.setApplicationWindowDetailOperationCompleted == null)) {
                this.setApplicationWindowDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetApplicationWindowDetailOperationCompleted);
            }
            this.InvokeAsync("setApplicationWindowDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setApplicationWindowDetailOperationCompleted, userState);
        }
        
        private void OnsetApplicationWindowDetailOperationCompleted(object arg) {
            if ((this.setApplicationWindowDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setApplicationWindowDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setApplicationWindowsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] applicationWindowDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setApplicationWindowsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        /// <remarks/>
        public void setApplicationWindowsDetailAsync(sessionId arg0, objectId[] arg1, applicationWindowDetail[] arg2, string[] arg3) {
            this.setApplicationWindowsDetailAsync(arg0, arg1, arg2, arg3, null);
        }
    }
}

#pragma warning restore 1591
