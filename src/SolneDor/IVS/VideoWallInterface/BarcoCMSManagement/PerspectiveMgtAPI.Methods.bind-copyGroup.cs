namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    

    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void bind(sessionId arg0, objectId arg1, string arg2, objectId arg3, string arg4) {
            this.Invoke("bind", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4});
        }
        
        public void bindAsync(sessionId arg0, objectId arg1, string arg2, objectId arg3, string arg4) {
            this.bindAsync(arg0, arg1, arg2, arg3, arg4, null);
        }
        
        public void bindAsync(sessionId arg0, objectId arg1, string arg2, objectId arg3, string arg4, object userState) {
            if ((this.bindOperationCompleted == null)) {
                this.bindOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbindOperationCompleted);
            }
            this.InvokeAsync("bind", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4}, this.bindOperationCompleted, userState);
        }
        
        private void OnbindOperationCompleted(object arg) {
            if ((this.bindCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.bindCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void bindAllSystemProperties(sessionId arg0, string arg1, objectId arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectSystemPropertiesInfo[] arg3) {
            this.Invoke("bindAllSystemProperties", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void bindAllSystemPropertiesAsync(sessionId arg0, string arg1, objectId arg2, objectSystemPropertiesInfo[] arg3) {
            this.bindAllSystemPropertiesAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void bindAllSystemPropertiesAsync(sessionId arg0, string arg1, objectId arg2, objectSystemPropertiesInfo[] arg3, object userState) {
            if ((this.bindAllSystemPropertiesOperationCompleted == null)) {
                this.bindAllSystemPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbindAllSystemPropertiesOperationCompleted);
            }
            this.InvokeAsync("bindAllSystemProperties", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.bindAllSystemPropertiesOperationCompleted, userState);
        }
        
        private void OnbindAllSystemPropertiesOperationCompleted(object arg) {
            if ((this.bindAllSystemPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.bindAllSystemPropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void bindAllSystemVariables(sessionId arg0, string arg1, objectId arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectSystemVariablesInfo[] arg3) {
            this.Invoke("bindAllSystemVariables", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void bindAllSystemVariablesAsync(sessionId arg0, string arg1, objectId arg2, objectSystemVariablesInfo[] arg3) {
            this.bindAllSystemVariablesAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void bindAllSystemVariablesAsync(sessionId arg0, string arg1, objectId arg2, objectSystemVariablesInfo[] arg3, object userState) {
            if ((this.bindAllSystemVariablesOperationCompleted == null)) {
                this.bindAllSystemVariablesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbindAllSystemVariablesOperationCompleted);
            }
            this.InvokeAsync("bindAllSystemVariables", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.bindAllSystemVariablesOperationCompleted, userState);
        }
        
        private void OnbindAllSystemVariablesOperationCompleted(object arg) {
            if ((this.bindAllSystemVariablesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.bindAllSystemVariablesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void bindSession(sessionId arg0, string arg1) {
            this.Invoke("bindSession", new object[] {
                        arg0,
                        arg1});
        }
        
        public void bindSessionAsync(sessionId arg0, string arg1) {
            this.bindSessionAsync(arg0, arg1, null);
        }
        
        public void bindSessionAsync(sessionId arg0, string arg1, object userState) {
            if ((this.bindSessionOperationCompleted == null)) {
                this.bindSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbindSessionOperationCompleted);
            }
            this.InvokeAsync("bindSession", new object[] {
                        arg0,
                        arg1}, this.bindSessionOperationCompleted, userState);
        }
        
        private void OnbindSessionOperationCompleted(object arg) {
            if ((this.bindSessionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.bindSessionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void bindSystemProperty(sessionId arg0, objectId arg1, string arg2, objectId arg3, string arg4) {
            this.Invoke("bindSystemProperty", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4});
        }
        
        public void bindSystemPropertyAsync(sessionId arg0, objectId arg1, string arg2, objectId arg3, string arg4) {
            this.bindSystemPropertyAsync(arg0, arg1, arg2, arg3, arg4, null);
        }
        
        public void bindSystemPropertyAsync(sessionId arg0, objectId arg1, string arg2, objectId arg3, string arg4, object userState) {
            if ((this.bindSystemPropertyOperationCompleted == null)) {
                this.bindSystemPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbindSystemPropertyOperationCompleted);
            }
            this.InvokeAsync("bindSystemProperty", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4}, this.bindSystemPropertyOperationCompleted, userState);
        }
        
        private void OnbindSystemPropertyOperationCompleted(object arg) {
            if ((this.bindSystemPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.bindSystemPropertyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void bringDecoratorForward(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("bringDecoratorForward", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void bringDecoratorForwardAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.bringDecoratorForwardAsync(arg0, arg1, arg2, null);
        }
        
        public void bringDecoratorForwardAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.bringDecoratorForwardOperationCompleted == null)) {
                this.bringDecoratorForwardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbringDecoratorForwardOperationCompleted);
            }
            this.InvokeAsync("bringDecoratorForward", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.bringDecoratorForwardOperationCompleted, userState);
        }
        
        private void OnbringDecoratorForwardOperationCompleted(object arg) {
            if ((this.bringDecoratorForwardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.bringDecoratorForwardCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void bringDecoratorToFront(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("bringDecoratorToFront", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void bringDecoratorToFrontAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.bringDecoratorToFrontAsync(arg0, arg1, arg2, null);
        }
        
        public void bringDecoratorToFrontAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.bringDecoratorToFrontOperationCompleted == null)) {
                this.bringDecoratorToFrontOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbringDecoratorToFrontOperationCompleted);
            }
            this.InvokeAsync("bringDecoratorToFront", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.bringDecoratorToFrontOperationCompleted, userState);
        }
        
        private void OnbringDecoratorToFrontOperationCompleted(object arg) {
            if ((this.bringDecoratorToFrontCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.bringDecoratorToFrontCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void bringDispletForward(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("bringDispletForward", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void bringDispletForwardAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.bringDispletForwardAsync(arg0, arg1, arg2, null);
        }
        
        public void bringDispletForwardAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.bringDispletForwardOperationCompleted == null)) {
                this.bringDispletForwardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbringDispletForwardOperationCompleted);
            }
            this.InvokeAsync("bringDispletForward", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.bringDispletForwardOperationCompleted, userState);
        }
        
        private void OnbringDispletForwardOperationCompleted(object arg) {
            if ((this.bringDispletForwardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.bringDispletForwardCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void bringDispletToFront(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("bringDispletToFront", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void bringDispletToFrontAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.bringDispletToFrontAsync(arg0, arg1, arg2, null);
        }
        
        public void bringDispletToFrontAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.bringDispletToFrontOperationCompleted == null)) {
                this.bringDispletToFrontOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbringDispletToFrontOperationCompleted);
            }
            this.InvokeAsync("bringDispletToFront", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.bringDispletToFrontOperationCompleted, userState);
        }
        
        private void OnbringDispletToFrontOperationCompleted(object arg) {
            if ((this.bringDispletToFrontCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.bringDispletToFrontCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void bringWindowForward(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("bringWindowForward", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void bringWindowForwardAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.bringWindowForwardAsync(arg0, arg1, arg2, null);
        }
        
        public void bringWindowForwardAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.bringWindowForwardOperationCompleted == null)) {
                this.bringWindowForwardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbringWindowForwardOperationCompleted);
            }
            this.InvokeAsync("bringWindowForward", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.bringWindowForwardOperationCompleted, userState);
        }
        
        private void OnbringWindowForwardOperationCompleted(object arg) {
            if ((this.bringWindowForwardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.bringWindowForwardCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void bringWindowToFront(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("bringWindowToFront", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void bringWindowToFrontAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.bringWindowToFrontAsync(arg0, arg1, arg2, null);
        }
        
        public void bringWindowToFrontAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.bringWindowToFrontOperationCompleted == null)) {
                this.bringWindowToFrontOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbringWindowToFrontOperationCompleted);
            }
            this.InvokeAsync("bringWindowToFront", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.bringWindowToFrontOperationCompleted, userState);
        }
        
        private void OnbringWindowToFrontOperationCompleted(object arg) {
            if ((this.bringWindowToFrontCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.bringWindowToFrontCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void changeUserPassword(sessionId arg0, string arg1, string arg2, string arg3) {
            this.Invoke("changeUserPassword", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void changeUserPasswordAsync(sessionId arg0, string arg1, string arg2, string arg3) {
            this.changeUserPasswordAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void changeUserPasswordAsync(sessionId arg0, string arg1, string arg2, string arg3, object userState) {
            if ((this.changeUserPasswordOperationCompleted == null)) {
                this.changeUserPasswordOperationCompleted = new System.Threading.SendOrPostCallback(this.OnchangeUserPasswordOperationCompleted);
            }
            this.InvokeAsync("changeUserPassword", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.changeUserPasswordOperationCompleted, userState);
        }
        
        private void OnchangeUserPasswordOperationCompleted(object arg) {
            if ((this.changeUserPasswordCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.changeUserPasswordCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void cleanupConfiguration(sessionId arg0) {
            this.Invoke("cleanupConfiguration", new object[] {
                        arg0});
        }
        
        public void cleanupConfigurationAsync(sessionId arg0) {
            this.cleanupConfigurationAsync(arg0, null);
        }
        
        public void cleanupConfigurationAsync(sessionId arg0, object userState) {
            if ((this.cleanupConfigurationOperationCompleted == null)) {
                this.cleanupConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OncleanupConfigurationOperationCompleted);
            }
            this.InvokeAsync("cleanupConfiguration", new object[] {
                        arg0}, this.cleanupConfigurationOperationCompleted, userState);
        }
        
        private void OncleanupConfigurationOperationCompleted(object arg) {
            if ((this.cleanupConfigurationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.cleanupConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void configureSessionTimout(sessionId arg0, long arg1) {
            this.Invoke("configureSessionTimout", new object[] {
                        arg0,
                        arg1});
        }
        
        public void configureSessionTimoutAsync(sessionId arg0, long arg1) {
            this.configureSessionTimoutAsync(arg0, arg1, null);
        }
        
        public void configureSessionTimoutAsync(sessionId arg0, long arg1, object userState) {
            if ((this.configureSessionTimoutOperationCompleted == null)) {
                this.configureSessionTimoutOperationCompleted = new System.Threading.SendOrPostCallback(this.OnconfigureSessionTimoutOperationCompleted);
            }
            this.InvokeAsync("configureSessionTimout", new object[] {
                        arg0,
                        arg1}, this.configureSessionTimoutOperationCompleted, userState);
        }
        
        private void OnconfigureSessionTimoutOperationCompleted(object arg) {
            if ((this.configureSessionTimoutCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.configureSessionTimoutCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public objectId copyDecorator(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("copyDecorator", new object[] {
                        arg0,
                        arg1});
            return ((objectId)(results[0]));
        }
        
        public void copyDecoratorAsync(sessionId arg0, objectId arg1) {
            this.copyDecoratorAsync(arg0, arg1, null);
        }
        
        public void copyDecoratorAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.copyDecoratorOperationCompleted == null)) {
                this.copyDecoratorOperationCompleted = new System.Threading.SendOrPostCallback(this.OncopyDecoratorOperationCompleted);
            }
            this.InvokeAsync("copyDecorator", new object[] {
                        arg0,
                        arg1}, this.copyDecoratorOperationCompleted, userState);
        }
        
        private void OncopyDecoratorOperationCompleted(object arg) {
            if ((this.copyDecoratorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.copyDecoratorCompleted(this, new copyDecoratorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        public objectId[] copyDecorators(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("copyDecorators", new object[] {
                        arg0,
                        arg1});
            return ((objectId[])(results[0]));
        }
        
        public void copyDecoratorsAsync(sessionId arg0, objectId[] arg1) {
            this.copyDecoratorsAsync(arg0, arg1, null);
        }
        
        public void copyDecoratorsAsync(sessionId arg0, objectId[] arg1, object userState) {
            if ((this.copyDecoratorsOperationCompleted == null)) {
                this.copyDecoratorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OncopyDecoratorsOperationCompleted);
            }
            this.InvokeAsync("copyDecorators", new object[] {
                        arg0,
                        arg1}, this.copyDecoratorsOperationCompleted, userState);
        }
        
        private void OncopyDecoratorsOperationCompleted(object arg) {
            if ((this.copyDecoratorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.copyDecoratorsCompleted(this, new copyDecoratorsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public objectId copyDisplay(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("copyDisplay", new object[] {
                        arg0,
                        arg1});
            return ((objectId)(results[0]));
        }
        
        public void copyDisplayAsync(sessionId arg0, objectId arg1) {
            this.copyDisplayAsync(arg0, arg1, null);
        }
        
        public void copyDisplayAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.copyDisplayOperationCompleted == null)) {
                this.copyDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OncopyDisplayOperationCompleted);
            }
            this.InvokeAsync("copyDisplay", new object[] {
                        arg0,
                        arg1}, this.copyDisplayOperationCompleted, userState);
        }
        
        private void OncopyDisplayOperationCompleted(object arg) {
            if ((this.copyDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.copyDisplayCompleted(this, new copyDisplayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        public objectId[] copyDisplays(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("copyDisplays", new object[] {
                        arg0,
                        arg1});
            return ((objectId[])(results[0]));
        }
        
        public void copyDisplaysAsync(sessionId arg0, objectId[] arg1) {
            this.copyDisplaysAsync(arg0, arg1, null);
        }
        
        public void copyDisplaysAsync(sessionId arg0, objectId[] arg1, object userState) {
            if ((this.copyDisplaysOperationCompleted == null)) {
                this.copyDisplaysOperationCompleted = new System.Threading.SendOrPostCallback(this.OncopyDisplaysOperationCompleted);
            }
            this.InvokeAsync("copyDisplays", new object[] {
                        arg0,
                        arg1}, this.copyDisplaysOperationCompleted, userState);
        }
        
        private void OncopyDisplaysOperationCompleted(object arg) {
            if ((this.copyDisplaysCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.copyDisplaysCompleted(this, new copyDisplaysCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco" +
            ".com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public objectId copyGroup(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("copyGroup", new object[] {
                        arg0,
                        arg1});
            return ((objectId)(results[0]));
        }
        
        public void copyGroupAsync(sessionId arg0, objectId arg1) {
            this.copyGroupAsync(arg0, arg1, null);
        }
        
        public void copyGroupAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.copyGroupOperationCompleted == null)) {
                this.copyGroupOperationCompleted = new System.Threading.SendOrPostCallback(this.OncopyGroupOperationCompleted);
            }
            this.InvokeAsync("copyGroup", new object[] {
                        arg0,
                        arg1}, this.copyGroupOperationCompleted, userState);
        }
    }
}
