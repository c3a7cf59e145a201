namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    
    
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setTilersInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] tilerInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setTilersInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setTilersInfoAsync(sessionId arg0, objectId[] arg1, tilerInfo[] arg2, string[] arg3) {
            this.setTilersInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setTilersInfoAsync(sessionId arg0, objectId[] arg1, tilerInfo[] arg2, string[] arg3, object userState) {
            if ((this.setTilersInfoOperationCompleted == null)) {
                this.setTilersInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetTilersInfoOperationCompleted);
            }
            this.InvokeAsync("setTilersInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setTilersInfoOperationCompleted, userState);
        }
        
        private void OnsetTilersInfoOperationCompleted(object arg) {
            if ((this.setTilersInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setTilersInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setTilersInfo2(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] tilerInfo2[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setTilersInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setTilersInfo2Async(sessionId arg0, objectId[] arg1, tilerInfo2[] arg2, string[] arg3) {
            this.setTilersInfo2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setTilersInfo2Async(sessionId arg0, objectId[] arg1, tilerInfo2[] arg2, string[] arg3, object userState) {
            if ((this.setTilersInfo2OperationCompleted == null)) {
                this.setTilersInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetTilersInfo2OperationCompleted);
            }
            this.InvokeAsync("setTilersInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setTilersInfo2OperationCompleted, userState);
        }
        
        private void OnsetTilersInfo2OperationCompleted(object arg) {
            if ((this.setTilersInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setTilersInfo2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setUserInfo(sessionId arg0, objectId arg1, userInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setUserInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setUserInfoAsync(sessionId arg0, objectId arg1, userInfo arg2, string[] arg3) {
            this.setUserInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setUserInfoAsync(sessionId arg0, objectId arg1, userInfo arg2, string[] arg3, object userState) {
            if ((this.setUserInfoOperationCompleted == null)) {
                this.setUserInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetUserInfoOperationCompleted);
            }
            this.InvokeAsync("setUserInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setUserInfoOperationCompleted, userState);
        }
        
        private void OnsetUserInfoOperationCompleted(object arg) {
            if ((this.setUserInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setUserInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setUsersInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] userInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setUsersInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setUsersInfoAsync(sessionId arg0, objectId[] arg1, userInfo[] arg2, string[] arg3) {
            this.setUsersInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setUsersInfoAsync(sessionId arg0, objectId[] arg1, userInfo[] arg2, string[] arg3, object userState) {
            if ((this.setUsersInfoOperationCompleted == null)) {
                this.setUsersInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetUsersInfoOperationCompleted);
            }
            this.InvokeAsync("setUsersInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setUsersInfoOperationCompleted, userState);
        }
        
        private void OnsetUsersInfoOperationCompleted(object arg) {
            if ((this.setUsersInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setUsersInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setVideoAndAudioDefaultSettingInfo(sessionId arg0, videoAndAudioDefaultSettingsInfo arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("setVideoAndAudioDefaultSettingInfo", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void setVideoAndAudioDefaultSettingInfoAsync(sessionId arg0, videoAndAudioDefaultSettingsInfo arg1, string[] arg2) {
            this.setVideoAndAudioDefaultSettingInfoAsync(arg0, arg1, arg2, null);
        }
        
        public void setVideoAndAudioDefaultSettingInfoAsync(sessionId arg0, videoAndAudioDefaultSettingsInfo arg1, string[] arg2, object userState) {
            if ((this.setVideoAndAudioDefaultSettingInfoOperationCompleted == null)) {
                this.setVideoAndAudioDefaultSettingInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetVideoAndAudioDefaultSettingInfoOperationCompleted);
            }
            this.InvokeAsync("setVideoAndAudioDefaultSettingInfo", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.setVideoAndAudioDefaultSettingInfoOperationCompleted, userState);
        }
        
        private void OnsetVideoAndAudioDefaultSettingInfoOperationCompleted(object arg) {
            if ((this.setVideoAndAudioDefaultSettingInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setVideoAndAudioDefaultSettingInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setVideoSourceDetail(sessionId arg0, objectId arg1, videoSourceDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setVideoSourceDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setVideoSourceDetailAsync(sessionId arg0, objectId arg1, videoSourceDetail arg2, string[] arg3) {
            this.setVideoSourceDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setVideoSourceDetailAsync(sessionId arg0, objectId arg1, videoSourceDetail arg2, string[] arg3, object userState) {
            if ((this.setVideoSourceDetailOperationCompleted == null)) {
                this.setVideoSourceDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetVideoSourceDetailOperationCompleted);
            }
            this.InvokeAsync("setVideoSourceDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setVideoSourceDetailOperationCompleted, userState);
        }
        
        private void OnsetVideoSourceDetailOperationCompleted(object arg) {
            if ((this.setVideoSourceDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setVideoSourceDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setVideoSourcesDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] videoSourceDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setVideoSourcesDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setVideoSourcesDetailAsync(sessionId arg0, objectId[] arg1, videoSourceDetail[] arg2, string[] arg3) {
            this.setVideoSourcesDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setVideoSourcesDetailAsync(sessionId arg0, objectId[] arg1, videoSourceDetail[] arg2, string[] arg3, object userState) {
            if ((this.setVideoSourcesDetailOperationCompleted == null)) {
                this.setVideoSourcesDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetVideoSourcesDetailOperationCompleted);
            }
            this.InvokeAsync("setVideoSourcesDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setVideoSourcesDetailOperationCompleted, userState);
        }
        
        private void OnsetVideoSourcesDetailOperationCompleted(object arg) {
            if ((this.setVideoSourcesDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setVideoSourcesDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setWebSourceDetail(sessionId arg0, objectId arg1, webSourceDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setWebSourceDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setWebSourceDetailAsync(sessionId arg0, objectId arg1, webSourceDetail arg2, string[] arg3) {
            this.setWebSourceDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setWebSourceDetailAsync(sessionId arg0, objectId arg1, webSourceDetail arg2, string[] arg3, object userState) {
            if ((this.setWebSourceDetailOperationCompleted == null)) {
                this.setWebSourceDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetWebSourceDetailOperationCompleted);
            }
            this.InvokeAsync("setWebSourceDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setWebSourceDetailOperationCompleted, userState);
        }
        
        private void OnsetWebSourceDetailOperationCompleted(object arg) {
            if ((this.setWebSourceDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setWebSourceDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setWebSourcesDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] webSourceDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setWebSourcesDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setWebSourcesDetailAsync(sessionId arg0, objectId[] arg1, webSourceDetail[] arg2, string[] arg3) {
            this.setWebSourcesDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setWebSourcesDetailAsync(sessionId arg0, objectId[] arg1, webSourceDetail[] arg2, string[] arg3, object userState) {
            if ((this.setWebSourcesDetailOperationCompleted == null)) {
                this.setWebSourcesDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetWebSourcesDetailOperationCompleted);
            }
            this.InvokeAsync("setWebSourcesDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setWebSourcesDetailOperationCompleted, userState);
        }
        
        private void OnsetWebSourcesDetailOperationCompleted(object arg) {
            if ((this.setWebSourcesDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setWebSourcesDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setWindowInfo(sessionId arg0, objectId arg1, windowInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setWindowInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setWindowInfoAsync(sessionId arg0, objectId arg1, windowInfo arg2, string[] arg3) {
            this.setWindowInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setWindowInfoAsync(sessionId arg0, objectId arg1, windowInfo arg2, string[] arg3, object userState) {
            if ((this.setWindowInfoOperationCompleted == null)) {
                this.setWindowInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetWindowInfoOperationCompleted);
            }
            this.InvokeAsync("setWindowInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setWindowInfoOperationCompleted, userState);
        }
        
        private void OnsetWindowInfoOperationCompleted(object arg) {
            if ((this.setWindowInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setWindowInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setWindowInfo2(sessionId arg0, objectId arg1, windowInfo2 arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setWindowInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setWindowInfo2Async(sessionId arg0, objectId arg1, windowInfo2 arg2, string[] arg3) {
            this.setWindowInfo2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setWindowInfo2Async(sessionId arg0, objectId arg1, windowInfo2 arg2, string[] arg3, object userState) {
            if ((this.setWindowInfo2OperationCompleted == null)) {
                this.setWindowInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetWindowInfo2OperationCompleted);
            }
            this.InvokeAsync("setWindowInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setWindowInfo2OperationCompleted, userState);
        }
        
        private void OnsetWindowInfo2OperationCompleted(object arg) {
            if ((this.setWindowInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setWindowInfo2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setWindowsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] windowInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setWindowsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setWindowsInfoAsync(sessionId arg0, objectId[] arg1, windowInfo[] arg2, string[] arg3) {
            this.setWindowsInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setWindowsInfoAsync(sessionId arg0, objectId[] arg1, windowInfo[] arg2, string[] arg3, object userState) {
            if ((this.setWindowsInfoOperationCompleted == null)) {
                this.setWindowsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetWindowsInfoOperationCompleted);
            }
            this.InvokeAsync("setWindowsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setWindowsInfoOperationCompleted, userState);
        }
        
        private void OnsetWindowsInfoOperationCompleted(object arg) {
            if ((this.setWindowsInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setWindowsInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setWindowsInfo2(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] windowInfo2[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setWindowsInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setWindowsInfo2Async(sessionId arg0, objectId[] arg1, windowInfo2[] arg2, string[] arg3) {
            this.setWindowsInfo2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setWindowsInfo2Async(sessionId arg0, objectId[] arg1, windowInfo2[] arg2, string[] arg3, object userState) {
            if ((this.setWindowsInfo2OperationCompleted == null)) {
                this.setWindowsInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetWindowsInfo2OperationCompleted);
            }
            this.InvokeAsync("setWindowsInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setWindowsInfo2OperationCompleted, userState);
        }
        
        private void OnsetWindowsInfo2OperationCompleted(object arg) {
            if ((this.setWindowsInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setWindowsInfo2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void shareApplicationOnDisplay(sessionId arg0, objectId arg1, objectId arg2, int arg3, int arg4, int arg5, int arg6) {
            this.Invoke("shareApplicationOnDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4,
                        arg5,
                        arg6});
        }
        
        public void shareApplicationOnDisplayAsync(sessionId arg0, objectId arg1, objectId arg2, int arg3, int arg4, int arg5, int arg6) {
            this.shareApplicationOnDisplayAsync(arg0, arg1, arg2, arg3, arg4, arg5, arg6, null);
        }
        
        public void shareApplicationOnDisplayAsync(sessionId arg0, objectId arg1, objectId arg2, int arg3, int arg4, int arg5, int arg6, object userState) {
            if ((this.shareApplicationOnDisplayOperationCompleted == null)) {
                this.shareApplicationOnDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnshareApplicationOnDisplayOperationCompleted);
            }
            this.InvokeAsync("shareApplicationOnDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4,
                        arg5,
                        arg6}, this.shareApplicationOnDisplayOperationCompleted, userState);
        }
        
        private void OnshareApplicationOnDisplayOperationCompleted(object arg) {
            if ((this.shareApplicationOnDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.shareApplicationOnDisplayCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void shareApplicationOnDisplay2(sessionId arg0, objectId arg1, objectId arg2, double arg3, double arg4, double arg5, double arg6) {
            this.Invoke("shareApplicationOnDisplay2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4,
                        arg5,
                        arg6});
        }
        
        public void shareApplicationOnDisplay2Async(sessionId arg0, objectId arg1, objectId arg2, double arg3, double arg4, double arg5, double arg6) {
            this.shareApplicationOnDisplay2Async(arg0, arg1, arg2, arg3, arg4, arg5, arg6, null);
        }
        
        public void shareApplicationOnDisplay2Async(sessionId arg0, objectId arg1, objectId arg2, double arg3, double arg4, double arg5, double arg6, object userState) {
            if ((this.shareApplicationOnDisplay2OperationCompleted == null)) {
                this.shareApplicationOnDisplay2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnshareApplicationOnDisplay2OperationCompleted);
            }
            this.InvokeAsync("shareApplicationOnDisplay2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4,
                        arg5,
                        arg6}, this.shareApplicationOnDisplay2OperationCompleted, userState);
        }
        
        private void OnshareApplicationOnDisplay2OperationCompleted(object arg) {
            if ((this.shareApplicationOnDisplay2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.shareApplicationOnDisplay2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
