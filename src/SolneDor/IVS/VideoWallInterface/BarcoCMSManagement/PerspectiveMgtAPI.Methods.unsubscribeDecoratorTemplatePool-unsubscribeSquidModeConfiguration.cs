namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private void OnunsubscribeDecoratorTemplatePoolOperationCompleted(object arg) {
            if ((this.unsubscribeDecoratorTemplatePoolCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeDecoratorTemplatePoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeDecorators(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeDecorators", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeDecoratorsAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
            this.unsubscribeDecoratorsAsync(arg0, arg1, arg2, null);
        }

        public void unsubscribeDecoratorsAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
            if ((this.unsubscribeDecoratorsOperationCompleted == null)) {
                this.unsubscribeDecoratorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeDecoratorsOperationCompleted);
            }
            this.InvokeAsync("unsubscribeDecorators", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeDecoratorsOperationCompleted, userState);
        }
        
        private void OnunsubscribeDecoratorsOperationCompleted(object arg) {
            if ((this.unsubscribeDecoratorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeDecoratorsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeDisplay(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeDisplayAsync(sessionId arg0, objectId arg1, string[] arg2) {
            this.unsubscribeDisplayAsync(arg0, arg1, arg2, null);
        }

        public void unsubscribeDisplayAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            if ((this.unsubscribeDisplayOperationCompleted == null)) {
                this.unsubscribeDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeDisplayOperationCompleted);
            }
            this.InvokeAsync("unsubscribeDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeDisplayOperationCompleted, userState);
        }
        
        private void OnunsubscribeDisplayOperationCompleted(object arg) {
            if ((this.unsubscribeDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeDisplayCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeDisplayPool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            this.Invoke("unsubscribeDisplayPool", new object[] {
                        arg0,
                        arg1});
        }
        
        public void unsubscribeDisplayPoolAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeDisplayPoolAsync(arg0, arg1, null);
        }
        
        public void unsubscribeDisplayPoolAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribeDisplayPoolOperationCompleted == null)) {
                this.unsubscribeDisplayPoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeDisplayPoolOperationCompleted);
            }
            this.InvokeAsync("unsubscribeDisplayPool", new object[] {
                        arg0,
                        arg1}, this.unsubscribeDisplayPoolOperationCompleted, userState);
        }
        
        private void OnunsubscribeDisplayPoolOperationCompleted(object arg) {
            if ((this.unsubscribeDisplayPoolCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeDisplayPoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeDisplays(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeDisplays", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeDisplaysAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
            this.unsubscribeDisplaysAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeDisplaysAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
            if ((this.unsubscribeDisplaysOperationCompleted == null)) {
                this.unsubscribeDisplaysOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeDisplaysOperationCompleted);
            }
            this.InvokeAsync("unsubscribeDisplays", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeDisplaysOperationCompleted, userState);
        }
        
        private void OnunsubscribeDisplaysOperationCompleted(object arg) {
            if ((this.unsubscribeDisplaysCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeDisplaysCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeDisplet(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeDisplet", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeDispletAsync(sessionId arg0, objectId arg1, string[] arg2) {
            this.unsubscribeDispletAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeDispletAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            if ((this.unsubscribeDispletOperationCompleted == null)) {
                this.unsubscribeDispletOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeDispletOperationCompleted);
            }
            this.InvokeAsync("unsubscribeDisplet", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeDispletOperationCompleted, userState);
        }
        
        private void OnunsubscribeDispletOperationCompleted(object arg) {
            if ((this.unsubscribeDispletCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeDispletCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeDisplets(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeDisplets", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeDispletsAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
            this.unsubscribeDispletsAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeDispletsAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
            if ((this.unsubscribeDispletsOperationCompleted == null)) {
                this.unsubscribeDispletsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeDispletsOperationCompleted);
            }
            this.InvokeAsync("unsubscribeDisplets", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeDispletsOperationCompleted, userState);
        }
        
        private void OnunsubscribeDispletsOperationCompleted(object arg) {
            if ((this.unsubscribeDispletsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeDispletsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeMessagePool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            this.Invoke("unsubscribeMessagePool", new object[] {
                        arg0,
                        arg1});
        }
        
        public void unsubscribeMessagePoolAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeMessagePoolAsync(arg0, arg1, null);
        }
        
        public void unsubscribeMessagePoolAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribeMessagePoolOperationCompleted == null)) {
                this.unsubscribeMessagePoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeMessagePoolOperationCompleted);
            }
            this.InvokeAsync("unsubscribeMessagePool", new object[] {
                        arg0,
                        arg1}, this.unsubscribeMessagePoolOperationCompleted, userState);
        }
        
        private void OnunsubscribeMessagePoolOperationCompleted(object arg) {
            if ((this.unsubscribeMessagePoolCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeMessagePoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeMiscellaneousDefaultSetting(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            this.Invoke("unsubscribeMiscellaneousDefaultSetting", new object[] {
                        arg0,
                        arg1});
        }
        
        public void unsubscribeMiscellaneousDefaultSettingAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeMiscellaneousDefaultSettingAsync(arg0, arg1, null);
        }
        
        public void unsubscribeMiscellaneousDefaultSettingAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribeMiscellaneousDefaultSettingOperationCompleted == null)) {
                this.unsubscribeMiscellaneousDefaultSettingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeMiscellaneousDefaultSettingOperationCompleted);
            }
            this.InvokeAsync("unsubscribeMiscellaneousDefaultSetting", new object[] {
                        arg0,
                        arg1}, this.unsubscribeMiscellaneousDefaultSettingOperationCompleted, userState);
        }
        
        private void OnunsubscribeMiscellaneousDefaultSettingOperationCompleted(object arg) {
            if ((this.unsubscribeMiscellaneousDefaultSettingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeMiscellaneousDefaultSettingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribePerspective(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribePerspective", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribePerspectiveAsync(sessionId arg0, objectId arg1, string[] arg2) {
            this.unsubscribePerspectiveAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribePerspectiveAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            if ((this.unsubscribePerspectiveOperationCompleted == null)) {
                this.unsubscribePerspectiveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribePerspectiveOperationCompleted);
            }
            this.InvokeAsync("unsubscribePerspective", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribePerspectiveOperationCompleted, userState);
        }
        
        private void OnunsubscribePerspectiveOperationCompleted(object arg) {
            if ((this.unsubscribePerspectiveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribePerspectiveCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribePerspectivePool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            this.Invoke("unsubscribePerspectivePool", new object[] {
                        arg0,
                        arg1});
        }
        
        public void unsubscribePerspectivePoolAsync(sessionId arg0, string[] arg1) {
            this.unsubscribePerspectivePoolAsync(arg0, arg1, null);
        }
        
        public void unsubscribePerspectivePoolAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribePerspectivePoolOperationCompleted == null)) {
                this.unsubscribePerspectivePoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribePerspectivePoolOperationCompleted);
            }
            this.InvokeAsync("unsubscribePerspectivePool", new object[] {
                        arg0,
                        arg1}, this.unsubscribePerspectivePoolOperationCompleted, userState);
        }
        
        private void OnunsubscribePerspectivePoolOperationCompleted(object arg) {
            if ((this.unsubscribePerspectivePoolCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribePerspectivePoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribePerspectives(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribePerspectives", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribePerspectivesAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
            this.unsubscribePerspectivesAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribePerspectivesAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
            if ((this.unsubscribePerspectivesOperationCompleted == null)) {
                this.unsubscribePerspectivesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribePerspectivesOperationCompleted);
            }
            this.InvokeAsync("unsubscribePerspectives", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribePerspectivesOperationCompleted, userState);
        }
        
        private void OnunsubscribePerspectivesOperationCompleted(object arg) {
            if ((this.unsubscribePerspectivesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribePerspectivesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeProVNCDefaultSetting(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            this.Invoke("unsubscribeProVNCDefaultSetting", new object[] {
                        arg0,
                        arg1});
        }
        
        public void unsubscribeProVNCDefaultSettingAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeProVNCDefaultSettingAsync(arg0, arg1, null);
        }
        
        public void unsubscribeProVNCDefaultSettingAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribeProVNCDefaultSettingOperationCompleted == null)) {
                this.unsubscribeProVNCDefaultSettingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeProVNCDefaultSettingOperationCompleted);
            }
            this.InvokeAsync("unsubscribeProVNCDefaultSetting", new object[] {
                        arg0,
                        arg1}, this.unsubscribeProVNCDefaultSettingOperationCompleted, userState);
        }
        
        private void OnunsubscribeProVNCDefaultSettingOperationCompleted(object arg) {
            if ((this.unsubscribeProVNCDefaultSettingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeProVNCDefaultSettingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeSidebarDefaultSetting(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            this.Invoke("unsubscribeSidebarDefaultSetting", new object[] {
                        arg0,
                        arg1});
        }
        
        public void unsubscribeSidebarDefaultSettingAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeSidebarDefaultSettingAsync(arg0, arg1, null);
        }
        
        public void unsubscribeSidebarDefaultSettingAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribeSidebarDefaultSettingOperationCompleted == null)) {
                this.unsubscribeSidebarDefaultSettingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeSidebarDefaultSettingOperationCompleted);
            }
            this.InvokeAsync("unsubscribeSidebarDefaultSetting", new object[] {
                        arg0,
                        arg1}, this.unsubscribeSidebarDefaultSettingOperationCompleted, userState);
        }
        
        private void OnunsubscribeSidebarDefaultSettingOperationCompleted(object arg) {
            if ((this.unsubscribeSidebarDefaultSettingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeSidebarDefaultSettingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeSource(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeSource", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeSourceAsync(sessionId arg0, objectId arg1, string[] arg2) {
            this.unsubscribeSourceAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeSourceAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            if ((this.unsubscribeSourceOperationCompleted == null)) {
                this.unsubscribeSourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeSourceOperationCompleted);
            }
            this.InvokeAsync("unsubscribeSource", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeSourceOperationCompleted, userState);
        }
        
        private void OnunsubscribeSourceOperationCompleted(object arg) {
            if ((this.unsubscribeSourceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeSourceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeSourcePool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            this.Invoke("unsubscribeSourcePool", new object[] {
                        arg0,
                        arg1});
        }
        
        public void unsubscribeSourcePoolAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeSourcePoolAsync(arg0, arg1, null);
        }
        
        public void unsubscribeSourcePoolAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribeSourcePoolOperationCompleted == null)) {
                this.unsubscribeSourcePoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeSourcePoolOperationCompleted);
            }
            this.InvokeAsync("unsubscribeSourcePool", new object[] {
                        arg0,
                        arg1}, this.unsubscribeSourcePoolOperationCompleted, userState);
        }
        
        private void OnunsubscribeSourcePoolOperationCompleted(object arg) {
            if ((this.unsubscribeSourcePoolCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeSourcePoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeSources(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeSources", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeSourcesAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
            this.unsubscribeSourcesAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeSourcesAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
            if ((this.unsubscribeSourcesOperationCompleted == null)) {
                this.unsubscribeSourcesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeSourcesOperationCompleted);
            }
            this.InvokeAsync("unsubscribeSources", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeSourcesOperationCompleted, userState);
        }
        
        private void OnunsubscribeSourcesOperationCompleted(object arg) {
            if ((this.unsubscribeSourcesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeSourcesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeSquidModeConfiguration(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeSquidModeConfiguration", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeSquidModeConfigurationAsync(sessionId arg0, objectId arg1, string[] arg2) {
            this.unsubscribeSquidModeConfigurationAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeSquidModeConfigurationAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            if ((this.unsubscribeSquidModeConfigurationOperationCompleted == null)) {
                this.unsubscribeSquidModeConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeSquidModeConfigurationOperationCompleted);
            }
            this.InvokeAsync("unsubscribeSquidModeConfiguration", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeSquidModeConfigurationOperationCompleted, userState);
        }
    }
}
