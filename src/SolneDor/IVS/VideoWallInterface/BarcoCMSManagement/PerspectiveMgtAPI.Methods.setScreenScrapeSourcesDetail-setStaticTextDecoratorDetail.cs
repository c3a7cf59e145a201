namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.ComponentModel;
    
    
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setScreenScrapeSourcesDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] screenScrapeSourceDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            object[] results = this.Invoke("setScreenScrapeSourcesDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setScreenScrapeSourcesDetailAsync(sessionId arg0, objectId[] arg1, screenScrapeSourceDetail[] arg2, string[] arg3) {
            this.setScreenScrapeSourcesDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setScreenScrapeSourcesDetailAsync(sessionId arg0, objectId[] arg1, screenScrapeSourceDetail[] arg2, string[] arg3, object userState) {
            if ((this.setScreenScrapeSourcesDetailOperationCompleted == null)) {
                this.setScreenScrapeSourcesDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetScreenScrapeSourcesDetailOperationCompleted);
            }
            this.InvokeAsync("setScreenScrapeSourcesDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setScreenScrapeSourcesDetailOperationCompleted, userState);
        }
        
        private void OnsetScreenScrapeSourcesDetailOperationCompleted(object arg) {
            if ((this.setScreenScrapeSourcesDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setScreenScrapeSourcesDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setScreenScrapeSourcesDetail2(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] screenScrapeSourceDetail2[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            object[] results = this.Invoke("setScreenScrapeSourcesDetail2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setScreenScrapeSourcesDetail2Async(sessionId arg0, objectId[] arg1, screenScrapeSourceDetail2[] arg2, string[] arg3) {
            this.setScreenScrapeSourcesDetail2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setScreenScrapeSourcesDetail2Async(sessionId arg0, objectId[] arg1, screenScrapeSourceDetail2[] arg2, string[] arg3, object userState) {
            if ((this.setScreenScrapeSourcesDetail2OperationCompleted == null)) {
                this.setScreenScrapeSourcesDetail2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetScreenScrapeSourcesDetail2OperationCompleted);
            }
            this.InvokeAsync("setScreenScrapeSourcesDetail2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setScreenScrapeSourcesDetail2OperationCompleted, userState);
        }
        
        private void OnsetScreenScrapeSourcesDetail2OperationCompleted(object arg) {
            if ((this.setScreenScrapeSourcesDetail2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setScreenScrapeSourcesDetail2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSidebarDefaultSettingInfo(sessionId arg0, sidebarDefaultSettingInfo arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            object[] results = this.Invoke("setSidebarDefaultSettingInfo", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void setSidebarDefaultSettingInfoAsync(sessionId arg0, sidebarDefaultSettingInfo arg1, string[] arg2) {
            this.setSidebarDefaultSettingInfoAsync(arg0, arg1, arg2, null);
        }
        
        public void setSidebarDefaultSettingInfoAsync(sessionId arg0, sidebarDefaultSettingInfo arg1, string[] arg2, object userState) {
            if ((this.setSidebarDefaultSettingInfoOperationCompleted == null)) {
                this.setSidebarDefaultSettingInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSidebarDefaultSettingInfoOperationCompleted);
            }
            this.InvokeAsync("setSidebarDefaultSettingInfo", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.setSidebarDefaultSettingInfoOperationCompleted, userState);
        }
        
        private void OnsetSidebarDefaultSettingInfoOperationCompleted(object arg) {
            if ((this.setSidebarDefaultSettingInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setSidebarDefaultSettingInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSnapshotInfo(sessionId arg0, objectId arg1, snapshotInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            object[] results = this.Invoke("setSnapshotInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setSnapshotInfoAsync(sessionId arg0, objectId arg1, snapshotInfo arg2, string[] arg3) {
            this.setSnapshotInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setSnapshotInfoAsync(sessionId arg0, objectId arg1, snapshotInfo arg2, string[] arg3, object userState) {
            if ((this.setSnapshotInfoOperationCompleted == null)) {
                this.setSnapshotInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSnapshotInfoOperationCompleted);
            }
            this.InvokeAsync("setSnapshotInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSnapshotInfoOperationCompleted, userState);
        }
        
        private void OnsetSnapshotInfoOperationCompleted(object arg) {
            if ((this.setSnapshotInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setSnapshotInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSnapshotsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] snapshotInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            object[] results = this.Invoke("setSnapshotsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setSnapshotsInfoAsync(sessionId arg0, objectId[] arg1, snapshotInfo[] arg2, string[] arg3) {
            this.setSnapshotsInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setSnapshotsInfoAsync(sessionId arg0, objectId[] arg1, snapshotInfo[] arg2, string[] arg3, object userState) {
            if ((this.setSnapshotsInfoOperationCompleted == null)) {
                this.setSnapshotsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSnapshotsInfoOperationCompleted);
            }
            this.InvokeAsync("setSnapshotsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSnapshotsInfoOperationCompleted, userState);
        }
        
        private void OnsetSnapshotsInfoOperationCompleted(object arg) {
            if ((this.setSnapshotsInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setSnapshotsInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSourceInfo(sessionId arg0, objectId arg1, sourceInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            object[] results = this.Invoke("setSourceInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setSourceInfoAsync(sessionId arg0, objectId arg1, sourceInfo arg2, string[] arg3) {
            this.setSourceInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setSourceInfoAsync(sessionId arg0, objectId arg1, sourceInfo arg2, string[] arg3, object userState) {
            if ((this.setSourceInfoOperationCompleted == null)) {
                this.setSourceInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSourceInfoOperationCompleted);
            }
            this.InvokeAsync("setSourceInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSourceInfoOperationCompleted, userState);
        }
        
        private void OnsetSourceInfoOperationCompleted(object arg) {
            if ((this.setSourceInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setSourceInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSourceInfo2(sessionId arg0, objectId arg1, sourceInfo2 arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            object[] results = this.Invoke("setSourceInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setSourceInfo2Async(sessionId arg0, objectId arg1, sourceInfo2 arg2, string[] arg3) {
            this.setSourceInfo2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setSourceInfo2Async(sessionId arg0, objectId arg1, sourceInfo2 arg2, string[] arg3, object userState) {
            if ((this.setSourceInfo2OperationCompleted == null)) {
                this.setSourceInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSourceInfo2OperationCompleted);
            }
            this.InvokeAsync("setSourceInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSourceInfo2OperationCompleted, userState);
        }
        
        private void OnsetSourceInfo2OperationCompleted(object arg) {
            if ((this.setSourceInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setSourceInfo2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSourceNameDecoratorDetail(sessionId arg0, objectId arg1, sourceNameDecoratorDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            object[] results = this.Invoke("setSourceNameDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setSourceNameDecoratorDetailAsync(sessionId arg0, objectId arg1, sourceNameDecoratorDetail arg2, string[] arg3) {
            this.setSourceNameDecoratorDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setSourceNameDecoratorDetailAsync(sessionId arg0, objectId arg1, sourceNameDecoratorDetail arg2, string[] arg3, object userState) {
            if ((this.setSourceNameDecoratorDetailOperationCompleted == null)) {
                this.setSourceNameDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSourceNameDecoratorDetailOperationCompleted);
            }
            this.InvokeAsync("setSourceNameDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSourceNameDecoratorDetailOperationCompleted, userState);
        }
        
        private void OnsetSourceNameDecoratorDetailOperationCompleted(object arg) {
            if ((this.setSourceNameDecoratorDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setSourceNameDecoratorDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSourceNameDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] sourceNameDecoratorDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            object[] results = this.Invoke("setSourceNameDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setSourceNameDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, sourceNameDecoratorDetail[] arg2, string[] arg3) {
            this.setSourceNameDecoratorsDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setSourceNameDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, sourceNameDecoratorDetail[] arg2, string[] arg3, object userState) {
            if ((this.setSourceNameDecoratorsDetailOperationCompleted == null)) {
                this.setSourceNameDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSourceNameDecoratorsDetailOperationCompleted);
            }
            this.InvokeAsync("setSourceNameDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSourceNameDecoratorsDetailOperationCompleted, userState);
        }
        
        private void OnsetSourceNameDecoratorsDetailOperationCompleted(object arg) {
            if ((this.setSourceNameDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setSourceNameDecoratorsDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSourceTemplate(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("setSourceTemplate", new object[] {
                        arg0,
                        arg1});
        }
        
        public void setSourceTemplateAsync(sessionId arg0, objectId arg1) {
            this.setSourceTemplateAsync(arg0, arg1, null);
        }
        
        public void setSourceTemplateAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.setSourceTemplateOperationCompleted == null)) {
                this.setSourceTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSourceTemplateOperationCompleted);
            }
            this.InvokeAsync("setSourceTemplate", new object[] {
                        arg0,
                        arg1}, this.setSourceTemplateOperationCompleted, userState);
        }
        
        private void OnsetSourceTemplateOperationCompleted(object arg) {
            if ((this.setSourceTemplateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setSourceTemplateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSourcesInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] sourceInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            object[] results = this.Invoke("setSourcesInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setSourcesInfoAsync(sessionId arg0, objectId[] arg1, sourceInfo[] arg2, string[] arg3) {
            this.setSourcesInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setSourcesInfoAsync(sessionId arg0, objectId[] arg1, sourceInfo[] arg2, string[] arg3, object userState) {
            if ((this.setSourcesInfoOperationCompleted == null)) {
                this.setSourcesInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSourcesInfoOperationCompleted);
            }
            this.InvokeAsync("setSourcesInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSourcesInfoOperationCompleted, userState);
        }
        
        private void OnsetSourcesInfoOperationCompleted(object arg) {
            if ((this.setSourcesInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setSourcesInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSourcesInfo2(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] sourceInfo2[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            object[] results = this.Invoke("setSourcesInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setSourcesInfo2Async(sessionId arg0, objectId[] arg1, sourceInfo2[] arg2, string[] arg3) {
            this.setSourcesInfo2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setSourcesInfo2Async(sessionId arg0, objectId[] arg1, sourceInfo2[] arg2, string[] arg3, object userState) {
            if ((this.setSourcesInfo2OperationCompleted == null)) {
                this.setSourcesInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSourcesInfo2OperationCompleted);
            }
            this.InvokeAsync("setSourcesInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSourcesInfo2OperationCompleted, userState);
        }
        
        private void OnsetSourcesInfo2OperationCompleted(object arg) {
            if ((this.setSourcesInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setSourcesInfo2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSquidModeConfigurationInfo(sessionId arg0, objectId arg1, squidModeConfigurationInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            object[] results = this.Invoke("setSquidModeConfigurationInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setSquidModeConfigurationInfoAsync(sessionId arg0, objectId arg1, squidModeConfigurationInfo arg2, string[] arg3) {
            this.setSquidModeConfigurationInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setSquidModeConfigurationInfoAsync(sessionId arg0, objectId arg1, squidModeConfigurationInfo arg2, string[] arg3, object userState) {
            if ((this.setSquidModeConfigurationInfoOperationCompleted == null)) {
                this.setSquidModeConfigurationInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSquidModeConfigurationInfoOperationCompleted);
            }
            this.InvokeAsync("setSquidModeConfigurationInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSquidModeConfigurationInfoOperationCompleted, userState);
        }
        
        private void OnsetSquidModeConfigurationInfoOperationCompleted(object arg) {
            if ((this.setSquidModeConfigurationInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setSquidModeConfigurationInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setSquidModeConfigurationsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] squidModeConfigurationInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            object[] results = this.Invoke("setSquidModeConfigurationsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setSquidModeConfigurationsInfoAsync(sessionId arg0, objectId[] arg1, squidModeConfigurationInfo[] arg2, string[] arg3) {
            this.setSquidModeConfigurationsInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setSquidModeConfigurationsInfoAsync(sessionId arg0, objectId[] arg1, squidModeConfigurationInfo[] arg2, string[] arg3, object userState) {
            if ((this.setSquidModeConfigurationsInfoOperationCompleted == null)) {
                this.setSquidModeConfigurationsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetSquidModeConfigurationsInfoOperationCompleted);
            }
            this.InvokeAsync("setSquidModeConfigurationsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setSquidModeConfigurationsInfoOperationCompleted, userState);
        }
        
        private void OnsetSquidModeConfigurationsInfoOperationCompleted(object arg) {
            if ((this.setSquidModeConfigurationsInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setSquidModeConfigurationsInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/"+
            "", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setStaticTextDecoratorDetail(sessionId arg0, objectId arg1, staticTextDecoratorDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            object[] results = this.Invoke("setStaticTextDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setStaticTextDecoratorDetailAsync(sessionId arg0, objectId arg1, staticTextDecoratorDetail arg2, string[] arg3) {
            this.setStaticTextDecoratorDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setStaticTextDecoratorDetailAsync(sessionId arg0, objectId arg1, staticTextDecoratorDetail arg2, string[] arg3, object userState) {
            if ((this.setStaticTextDecoratorDetailOperationCompleted == null)) {
                this.setStaticTextDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetStaticTextDecoratorDetailOperationCompleted);
            }
            this.InvokeAsync("setStaticTextDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setStaticTextDecoratorDetailOperationCompleted, userState);
        }
    }
}
