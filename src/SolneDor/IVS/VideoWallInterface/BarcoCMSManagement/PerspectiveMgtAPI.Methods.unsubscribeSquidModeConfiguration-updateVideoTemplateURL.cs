using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Xml.Serialization;

    public partial class PerspectiveMgtAPI : SoapHttpClientProtocol {
        private void OnunsubscribeSquidModeConfigurationOperationCompleted(object arg) {
            if ((this.unsubscribeSquidModeConfigurationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeSquidModeConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeSquidModeConfigurations(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeSquidModeConfigurations", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeSquidModeConfigurationsAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
            this.unsubscribeSquidModeConfigurationsAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeSquidModeConfigurationsAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
            if ((this.unsubscribeSquidModeConfigurationsOperationCompleted == null)) {
                this.unsubscribeSquidModeConfigurationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeSquidModeConfigurationsOperationCompleted);
            }
            this.InvokeAsync("unsubscribeSquidModeConfigurations", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeSquidModeConfigurationsOperationCompleted, userState);
        }
        
        private void OnunsubscribeSquidModeConfigurationsOperationCompleted(object arg) {
            if ((this.unsubscribeSquidModeConfigurationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeSquidModeConfigurationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeSystem(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            this.Invoke("unsubscribeSystem", new object[] {
                        arg0,
                        arg1});
        }
        
        public void unsubscribeSystemAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeSystemAsync(arg0, arg1, null);
        }
        
        public void unsubscribeSystemAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribeSystemOperationCompleted == null)) {
                this.unsubscribeSystemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeSystemOperationCompleted);
            }
            this.InvokeAsync("unsubscribeSystem", new object[] {
                        arg0,
                        arg1}, this.unsubscribeSystemOperationCompleted, userState);
        }
        
        private void OnunsubscribeSystemOperationCompleted(object arg) {
            if ((this.unsubscribeSystemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeSystemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeSystemProperty(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeSystemProperty", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeSystemPropertyAsync(sessionId arg0, objectId arg1, string[] arg2) {
            this.unsubscribeSystemPropertyAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeSystemPropertyAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            if ((this.unsubscribeSystemPropertyOperationCompleted == null)) {
                this.unsubscribeSystemPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeSystemPropertyOperationCompleted);
            }
            this.InvokeAsync("unsubscribeSystemProperty", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeSystemPropertyOperationCompleted, userState);
        }
        
        private void OnunsubscribeSystemPropertyOperationCompleted(object arg) {
            if ((this.unsubscribeSystemPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeSystemPropertyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeSystemPropertyPool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            this.Invoke("unsubscribeSystemPropertyPool", new object[] {
                        arg0,
                        arg1});
        }
        
        public void unsubscribeSystemPropertyPoolAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeSystemPropertyPoolAsync(arg0, arg1, null);
        }
        
        public void unsubscribeSystemPropertyPoolAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribeSystemPropertyPoolOperationCompleted == null)) {
                this.unsubscribeSystemPropertyPoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeSystemPropertyPoolOperationCompleted);
            }
            this.InvokeAsync("unsubscribeSystemPropertyPool", new object[] {
                        arg0,
                        arg1}, this.unsubscribeSystemPropertyPoolOperationCompleted, userState);
        }
        
        private void OnunsubscribeSystemPropertyPoolOperationCompleted(object arg) {
            if ((this.unsubscribeSystemPropertyPoolCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeSystemPropertyPoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeSystemVariable(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeSystemVariable", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeSystemVariableAsync(sessionId arg0, objectId arg1, string[] arg2) {
            this.unsubscribeSystemVariableAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeSystemVariableAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            if ((this.unsubscribeSystemVariableOperationCompleted == null)) {
                this.unsubscribeSystemVariableOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeSystemVariableOperationCompleted);
            }
            this.InvokeAsync("unsubscribeSystemVariable", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeSystemVariableOperationCompleted, userState);
        }
        
        private void OnunsubscribeSystemVariableOperationCompleted(object arg) {
            if ((this.unsubscribeSystemVariableCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeSystemVariableCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeSystemVariablePool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            this.Invoke("unsubscribeSystemVariablePool", new object[] {
                        arg0,
                        arg1});
        }
        
        public void unsubscribeSystemVariablePoolAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeSystemVariablePoolAsync(arg0, arg1, null);
        }
        
        public void unsubscribeSystemVariablePoolAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribeSystemVariablePoolOperationCompleted == null)) {
                this.unsubscribeSystemVariablePoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeSystemVariablePoolOperationCompleted);
            }
            this.InvokeAsync("unsubscribeSystemVariablePool", new object[] {
                        arg0,
                        arg1}, this.unsubscribeSystemVariablePoolOperationCompleted, userState);
        }
        
        private void OnunsubscribeSystemVariablePoolOperationCompleted(object arg) {
            if ((this.unsubscribeSystemVariablePoolCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeSystemVariablePoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeSystemVariables(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeSystemVariables", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeSystemVariablesAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
            this.unsubscribeSystemVariablesAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeSystemVariablesAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
            if ((this.unsubscribeSystemVariablesOperationCompleted == null)) {
                this.unsubscribeSystemVariablesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeSystemVariablesOperationCompleted);
            }
            this.InvokeAsync("unsubscribeSystemVariables", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeSystemVariablesOperationCompleted, userState);
        }
        
        private void OnunsubscribeSystemVariablesOperationCompleted(object arg) {
            if ((this.unsubscribeSystemVariablesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeSystemVariablesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeTiler(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeTiler", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeTilerAsync(sessionId arg0, objectId arg1, string[] arg2) {
            this.unsubscribeTilerAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeTilerAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            if ((this.unsubscribeTilerOperationCompleted == null)) {
                this.unsubscribeTilerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeTilerOperationCompleted);
            }
            this.InvokeAsync("unsubscribeTiler", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeTilerOperationCompleted, userState);
        }
        
        private void OnunsubscribeTilerOperationCompleted(object arg) {
            if ((this.unsubscribeTilerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeTilerCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeTilerPool(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            this.Invoke("unsubscribeTilerPool", new object[] {
                        arg0,
                        arg1});
        }
        
        public void unsubscribeTilerPoolAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeTilerPoolAsync(arg0, arg1, null);
        }
        
        public void unsubscribeTilerPoolAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribeTilerPoolOperationCompleted == null)) {
                this.unsubscribeTilerPoolOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeTilerPoolOperationCompleted);
            }
            this.InvokeAsync("unsubscribeTilerPool", new object[] {
                        arg0,
                        arg1}, this.unsubscribeTilerPoolOperationCompleted, userState);
        }
        
        private void OnunsubscribeTilerPoolOperationCompleted(object arg) {
            if ((this.unsubscribeTilerPoolCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeTilerPoolCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeTilers(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeTilers", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeTilersAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
            this.unsubscribeTilersAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeTilersAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
            if ((this.unsubscribeTilersOperationCompleted == null)) {
                this.unsubscribeTilersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeTilersOperationCompleted);
            }
            this.InvokeAsync("unsubscribeTilers", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeTilersOperationCompleted, userState);
        }
        
        private void OnunsubscribeTilersOperationCompleted(object arg) {
            if ((this.unsubscribeTilersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeTilersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeVideoAudioDefaultSetting(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            this.Invoke("unsubscribeVideoAudioDefaultSetting", new object[] {
                        arg0,
                        arg1});
        }
        
        public void unsubscribeVideoAudioDefaultSettingAsync(sessionId arg0, string[] arg1) {
            this.unsubscribeVideoAudioDefaultSettingAsync(arg0, arg1, null);
        }
        
        public void unsubscribeVideoAudioDefaultSettingAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.unsubscribeVideoAudioDefaultSettingOperationCompleted == null)) {
                this.unsubscribeVideoAudioDefaultSettingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeVideoAudioDefaultSettingOperationCompleted);
            }
            this.InvokeAsync("unsubscribeVideoAudioDefaultSetting", new object[] {
                        arg0,
                        arg1}, this.unsubscribeVideoAudioDefaultSettingOperationCompleted, userState);
        }
        
        private void OnunsubscribeVideoAudioDefaultSettingOperationCompleted(object arg) {
            if ((this.unsubscribeVideoAudioDefaultSettingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeVideoAudioDefaultSettingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeWindow(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeWindow", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeWindowAsync(sessionId arg0, objectId arg1, string[] arg2) {
            this.unsubscribeWindowAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeWindowAsync(sessionId arg0, objectId arg1, string[] arg2, object userState) {
            if ((this.unsubscribeWindowOperationCompleted == null)) {
                this.unsubscribeWindowOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeWindowOperationCompleted);
            }
            this.InvokeAsync("unsubscribeWindow", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeWindowOperationCompleted, userState);
        }
        
        private void OnunsubscribeWindowOperationCompleted(object arg) {
            if ((this.unsubscribeWindowCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeWindowCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void unsubscribeWindows(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("unsubscribeWindows", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void unsubscribeWindowsAsync(sessionId arg0, objectId[] arg1, string[] arg2) {
            this.unsubscribeWindowsAsync(arg0, arg1, arg2, null);
        }
        
        public void unsubscribeWindowsAsync(sessionId arg0, objectId[] arg1, string[] arg2, object userState) {
            if ((this.unsubscribeWindowsOperationCompleted == null)) {
                this.unsubscribeWindowsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunsubscribeWindowsOperationCompleted);
            }
            this.InvokeAsync("unsubscribeWindows", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.unsubscribeWindowsOperationCompleted, userState);
        }
        
        private void OnunsubscribeWindowsOperationCompleted(object arg) {
            if ((this.unsubscribeWindowsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unsubscribeWindowsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void updateDeviceURL(sessionId arg0, objectId arg1) {
            this.Invoke("updateDeviceURL", new object[] {
                        arg0,
                        arg1});
        }
        
        public void updateDeviceURLAsync(sessionId arg0, objectId arg1) {
            this.updateDeviceURLAsync(arg0, arg1, null);
        }
        
        public void updateDeviceURLAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.updateDeviceURLOperationCompleted == null)) {
                this.updateDeviceURLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateDeviceURLOperationCompleted);
            }
            this.InvokeAsync("updateDeviceURL", new object[] {
                        arg0,
                        arg1}, this.updateDeviceURLOperationCompleted, userState);
        }
        
        private void OnupdateDeviceURLOperationCompleted(object arg) {
            if ((this.updateDeviceURLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateDeviceURLCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void updateTilerForDisplay(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("updateTilerForDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void updateTilerForDisplayAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.updateTilerForDisplayAsync(arg0, arg1, arg2, null);
        }
        
        public void updateTilerForDisplayAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.updateTilerForDisplayOperationCompleted == null)) {
                this.updateTilerForDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateTilerForDisplayOperationCompleted);
            }
            this.InvokeAsync("updateTilerForDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.updateTilerForDisplayOperationCompleted, userState);
        }
        
        private void OnupdateTilerForDisplayOperationCompleted(object arg) {
            if ((this.updateTilerForDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateTilerForDisplayCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void updateTilerForPerspective(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("updateTilerForPerspective", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void updateTilerForPerspectiveAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.updateTilerForPerspectiveAsync(arg0, arg1, arg2, null);
        }
        
        public void updateTilerForPerspectiveAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.updateTilerForPerspectiveOperationCompleted == null)) {
                this.updateTilerForPerspectiveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateTilerForPerspectiveOperationCompleted);
            }
            this.InvokeAsync("updateTilerForPerspective", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.updateTilerForPerspectiveOperationCompleted, userState);
        }
        
        private void OnupdateTilerForPerspectiveOperationCompleted(object arg) {
            if ((this.updateTilerForPerspectiveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateTilerForPerspectiveCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void updateVideoTemplateURL(sessionId arg0, string arg1, string arg2) {
            this.Invoke("updateVideoTemplateURL", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void updateVideoTemplateURLAsync(sessionId arg0, string arg1, string arg2) {
            this.updateVideoTemplateURLAsync(arg0, arg1, arg2, null);
        }
        
        public void updateVideoTemplateURLAsync(sessionId arg0, string arg1, string arg2, object userState) {
            if ((this.updateVideoTemplateURLOperationCompleted == null)) {
                this.updateVideoTemplateURLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateVideoTemplateURLOperationCompleted);
            }
            this.InvokeAsync("updateVideoTemplateURL", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.updateVideoTemplateURLOperationCompleted, userState);
        }
        
        private void OnupdateVideoTemplateURLOperationCompleted(object arg) {
            if ((this.updateVideoTemplateURLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateVideoTemplateURLCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
