namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setDisplaysInfo2(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] displayInfo2[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setDisplaysInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setDisplaysInfo2Async(sessionId arg0, objectId[] arg1, displayInfo2[] arg2, string[] arg3) {
            this.setDisplaysInfo2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setDisplaysInfo2Async(sessionId arg0, objectId[] arg1, displayInfo2[] arg2, string[] arg3, object userState) {
            if ((this.setDisplaysInfo2OperationCompleted == null)) {
                this.setDisplaysInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDisplaysInfo2OperationCompleted);
            }
            this.InvokeAsync("setDisplaysInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setDisplaysInfo2OperationCompleted, userState);
        }
        
        private void OnsetDisplaysInfo2OperationCompleted(object arg) {
            if ((this.setDisplaysInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDisplaysInfo2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setDispletInfo(sessionId arg0, objectId arg1, displetInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setDispletInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setDispletInfoAsync(sessionId arg0, objectId arg1, displetInfo arg2, string[] arg3) {
            this.setDispletInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setDispletInfoAsync(sessionId arg0, objectId arg1, displetInfo arg2, string[] arg3, object userState) {
            if ((this.setDispletInfoOperationCompleted == null)) {
                this.setDispletInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDispletInfoOperationCompleted);
            }
            this.InvokeAsync("setDispletInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setDispletInfoOperationCompleted, userState);
        }
        
        private void OnsetDispletInfoOperationCompleted(object arg) {
            if ((this.setDispletInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDispletInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setDispletInfo2(sessionId arg0, objectId arg1, displetInfo2 arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setDispletInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setDispletInfo2Async(sessionId arg0, objectId arg1, displetInfo2 arg2, string[] arg3) {
            this.setDispletInfo2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setDispletInfo2Async(sessionId arg0, objectId arg1, displetInfo2 arg2, string[] arg3, object userState) {
            if ((this.setDispletInfo2OperationCompleted == null)) {
                this.setDispletInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDispletInfo2OperationCompleted);
            }
            this.InvokeAsync("setDispletInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setDispletInfo2OperationCompleted, userState);
        }
        
        private void OnsetDispletInfo2OperationCompleted(object arg) {
            if ((this.setDispletInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDispletInfo2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setDispletsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] displetInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setDispletsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setDispletsInfoAsync(sessionId arg0, objectId[] arg1, displetInfo[] arg2, string[] arg3) {
            this.setDispletsInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setDispletsInfoAsync(sessionId arg0, objectId[] arg1, displetInfo[] arg2, string[] arg3, object userState) {
            if ((this.setDispletsInfoOperationCompleted == null)) {
                this.setDispletsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDispletsInfoOperationCompleted);
            }
            this.InvokeAsync("setDispletsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setDispletsInfoOperationCompleted, userState);
        }
        
        private void OnsetDispletsInfoOperationCompleted(object arg) {
            if ((this.setDispletsInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDispletsInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setDispletsInfo2(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] displetInfo2[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setDispletsInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setDispletsInfo2Async(sessionId arg0, objectId[] arg1, displetInfo2[] arg2, string[] arg3) {
            this.setDispletsInfo2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setDispletsInfo2Async(sessionId arg0, objectId[] arg1, displetInfo2[] arg2, string[] arg3, object userState) {
            if ((this.setDispletsInfo2OperationCompleted == null)) {
                this.setDispletsInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDispletsInfo2OperationCompleted);
            }
            this.InvokeAsync("setDispletsInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setDispletsInfo2OperationCompleted, userState);
        }
        
        private void OnsetDispletsInfo2OperationCompleted(object arg) {
            if ((this.setDispletsInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setDispletsInfo2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setGroupInfo(sessionId arg0, objectId arg1, groupInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setGroupInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setGroupInfoAsync(sessionId arg0, objectId arg1, groupInfo arg2, string[] arg3) {
            this.setGroupInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setGroupInfoAsync(sessionId arg0, objectId arg1, groupInfo arg2, string[] arg3, object userState) {
            if ((this.setGroupInfoOperationCompleted == null)) {
                this.setGroupInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetGroupInfoOperationCompleted);
            }
            this.InvokeAsync("setGroupInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setGroupInfoOperationCompleted, userState);
        }
        
        private void OnsetGroupInfoOperationCompleted(object arg) {
            if ((this.setGroupInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setGroupInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setGroupsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] groupInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setGroupsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setGroupsInfoAsync(sessionId arg0, objectId[] arg1, groupInfo[] arg2, string[] arg3) {
            this.setGroupsInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setGroupsInfoAsync(sessionId arg0, objectId[] arg1, groupInfo[] arg2, string[] arg3, object userState) {
            if ((this.setGroupsInfoOperationCompleted == null)) {
                this.setGroupsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetGroupsInfoOperationCompleted);
            }
            this.InvokeAsync("setGroupsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setGroupsInfoOperationCompleted, userState);
        }
        
        private void OnsetGroupsInfoOperationCompleted(object arg) {
            if ((this.setGroupsInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setGroupsInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setImageDecoratorDetail(sessionId arg0, objectId arg1, imageDecoratorDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setImageDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setImageDecoratorDetailAsync(sessionId arg0, objectId arg1, imageDecoratorDetail arg2, string[] arg3) {
            this.setImageDecoratorDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setImageDecoratorDetailAsync(sessionId arg0, objectId arg1, imageDecoratorDetail arg2, string[] arg3, object userState) {
            if ((this.setImageDecoratorDetailOperationCompleted == null)) {
                this.setImageDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetImageDecoratorDetailOperationCompleted);
            }
            this.InvokeAsync("setImageDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setImageDecoratorDetailOperationCompleted, userState);
        }
        
        private void OnsetImageDecoratorDetailOperationCompleted(object arg) {
            if ((this.setImageDecoratorDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setImageDecoratorDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setImageDecoratorDetail2(sessionId arg0, objectId arg1, imageDecoratorDetail2 arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setImageDecoratorDetail2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setImageDecoratorDetail2Async(sessionId arg0, objectId arg1, imageDecoratorDetail2 arg2, string[] arg3) {
            this.setImageDecoratorDetail2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setImageDecoratorDetail2Async(sessionId arg0, objectId arg1, imageDecoratorDetail2 arg2, string[] arg3, object userState) {
            if ((this.setImageDecoratorDetail2OperationCompleted == null)) {
                this.setImageDecoratorDetail2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetImageDecoratorDetail2OperationCompleted);
            }
            this.InvokeAsync("setImageDecoratorDetail2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setImageDecoratorDetail2OperationCompleted, userState);
        }
        
        private void OnsetImageDecoratorDetail2OperationCompleted(object arg) {
            if ((this.setImageDecoratorDetail2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setImageDecoratorDetail2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setImageDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] imageDecoratorDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setImageDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setImageDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, imageDecoratorDetail[] arg2, string[] arg3) {
            this.setImageDecoratorsDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setImageDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, imageDecoratorDetail[] arg2, string[] arg3, object userState) {
            if ((this.setImageDecoratorsDetailOperationCompleted == null)) {
                this.setImageDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetImageDecoratorsDetailOperationCompleted);
            }
            this.InvokeAsync("setImageDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setImageDecoratorsDetailOperationCompleted, userState);
        }
        
        private void OnsetImageDecoratorsDetailOperationCompleted(object arg) {
            if ((this.setImageDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setImageDecoratorsDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setImageDecoratorsDetail2(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] imageDecoratorDetail2[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setImageDecoratorsDetail2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setImageDecoratorsDetail2Async(sessionId arg0, objectId[] arg1, imageDecoratorDetail2[] arg2, string[] arg3) {
            this.setImageDecoratorsDetail2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setImageDecoratorsDetail2Async(sessionId arg0, objectId[] arg1, imageDecoratorDetail2[] arg2, string[] arg3, object userState) {
            if ((this.setImageDecoratorsDetail2OperationCompleted == null)) {
                this.setImageDecoratorsDetail2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetImageDecoratorsDetail2OperationCompleted);
            }
            this.InvokeAsync("setImageDecoratorsDetail2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setImageDecoratorsDetail2OperationCompleted, userState);
        }
        
        private void OnsetImageDecoratorsDetail2OperationCompleted(object arg) {
            if ((this.setImageDecoratorsDetail2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setImageDecoratorsDetail2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setImageInfo(sessionId arg0, objectId arg1, imageInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setImageInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setImageInfoAsync(sessionId arg0, objectId arg1, imageInfo arg2, string[] arg3) {
            this.setImageInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setImageInfoAsync(sessionId arg0, objectId arg1, imageInfo arg2, string[] arg3, object userState) {
            if ((this.setImageInfoOperationCompleted == null)) {
                this.setImageInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetImageInfoOperationCompleted);
            }
            this.InvokeAsync("setImageInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setImageInfoOperationCompleted, userState);
        }
        
        private void OnsetImageInfoOperationCompleted(object arg) {
            if ((this.setImageInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setImageInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setImagesInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] imageInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setImagesInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setImagesInfoAsync(sessionId arg0, objectId[] arg1, imageInfo[] arg2, string[] arg3) {
            this.setImagesInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setImagesInfoAsync(sessionId arg0, objectId[] arg1, imageInfo[] arg2, string[] arg3, object userState) {
            if ((this.setImagesInfoOperationCompleted == null)) {
                this.setImagesInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetImagesInfoOperationCompleted);
            }
            this.InvokeAsync("setImagesInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setImagesInfoOperationCompleted, userState);
        }
        
        private void OnsetImagesInfoOperationCompleted(object arg) {
            if ((this.setImagesInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setImagesInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setLabelDecoratorDetail(sessionId arg0, objectId arg1, labelDecoratorDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setLabelDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setLabelDecoratorDetailAsync(sessionId arg0, objectId arg1, labelDecoratorDetail arg2, string[] arg3) {
            this.setLabelDecoratorDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setLabelDecoratorDetailAsync(sessionId arg0, objectId arg1, labelDecoratorDetail arg2, string[] arg3, object userState) {
            if ((this.setLabelDecoratorDetailOperationCompleted == null)) {
                this.setLabelDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetLabelDecoratorDetailOperationCompleted);
            }
            this.InvokeAsync("setLabelDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setLabelDecoratorDetailOperationCompleted, userState);
        }
        
        private void OnsetLabelDecoratorDetailOperationCompleted(object arg) {
            if ((this.setLabelDecoratorDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setLabelDecoratorDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barc" +
            "o.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setLabelDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] labelDecoratorDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setLabelDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setLabelDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, labelDecoratorDetail[] arg2, string[] arg3) {
            this.setLabelDecoratorsDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setLabelDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, labelDecoratorDetail[] arg2, string[] arg3, object userState) {
            if ((this.setLabelDecoratorsDetailOperationCompleted == null)) {
                this.setLabelDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetLabelDecoratorsDetailOperationCompleted);
            }
            this.InvokeAsync("setLabelDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setLabelDecoratorsDetailOperationCompleted, userState);
        }
        
        private void OnsetLabelDecoratorsDetailOperationCompleted(object arg) {
            if ((this.setLabelDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setLabelDecoratorsDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
