namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public void getGroupsInfoAsync(sessionId arg0, objectId[] arg1, object userState) {
            if ((this.getGroupsInfoOperationCompleted == null)) {
                this.getGroupsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetGroupsInfoOperationCompleted);
            }
            this.InvokeAsync("getGroupsInfo", new object[] {
                        arg0,
                        arg1}, this.getGroupsInfoOperationCompleted, userState);
        }
        
        private void OngetGroupsInfoOperationCompleted(object arg) {
            this.getGroupsInfoCompleted?.Invoke(this, new getGroupsInfoCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public imageDecoratorDetail getImageDecoratorDetail(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getImageDecoratorDetail", new object[] {
                        arg0,
                        arg1});
            return ((imageDecoratorDetail)(results[0]));
        }
        
        public void getImageDecoratorDetailAsync(sessionId arg0, objectId arg1) {
            this.getImageDecoratorDetailAsync(arg0, arg1, null);
        }
        
        public void getImageDecoratorDetailAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.getImageDecoratorDetailOperationCompleted == null)) {
                this.getImageDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetImageDecoratorDetailOperationCompleted);
            }
            this.InvokeAsync("getImageDecoratorDetail", new object[] {
                        arg0,
                        arg1}, this.getImageDecoratorDetailOperationCompleted, userState);
        }
        
        private void OngetImageDecoratorDetailOperationCompleted(object arg) {
            this.getImageDecoratorDetailCompleted?.Invoke(this, new getImageDecoratorDetailCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public imageDecoratorDetail2 getImageDecoratorDetail2(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getImageDecoratorDetail2", new object[] {
                        arg0,
                        arg1});
            return ((imageDecoratorDetail2)(results[0]));
        }
        
        public void getImageDecoratorDetail2Async(sessionId arg0, objectId arg1) {
            this.getImageDecoratorDetail2Async(arg0, arg1, null);
        }
        
        public void getImageDecoratorDetail2Async(sessionId arg0, objectId arg1, object userState) {
            if ((this.getImageDecoratorDetail2OperationCompleted == null)) {
                this.getImageDecoratorDetail2OperationCompleted = new System.Threading.SendOrPostCallback(this.OngetImageDecoratorDetail2OperationCompleted);
            }
            this.InvokeAsync("getImageDecoratorDetail2", new object[] {
                        arg0,
                        arg1}, this.getImageDecoratorDetail2OperationCompleted, userState);
        }
        
        private void OngetImageDecoratorDetail2OperationCompleted(object arg) {
            this.getImageDecoratorDetail2Completed?.Invoke(this, new getImageDecoratorDetail2CompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public imageDecoratorDetail[] getImageDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("getImageDecoratorsDetail", new object[] {
                        arg0,
                        arg1});
            return ((imageDecoratorDetail[])(results[0]));
        }
        
        public void getImageDecoratorsDetailAsync(sessionId arg0, objectId[] arg1) {
            this.getImageDecoratorsDetailAsync(arg0, arg1, null);
        }
        
        public void getImageDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, object userState) {
            if ((this.getImageDecoratorsDetailOperationCompleted == null)) {
                this.getImageDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetImageDecoratorsDetailOperationCompleted);
            }
            this.InvokeAsync("getImageDecoratorsDetail", new object[] {
                        arg0,
                        arg1}, this.getImageDecoratorsDetailOperationCompleted, userState);
        }
        
        private void OngetImageDecoratorsDetailOperationCompleted(object arg) {
            this.getImageDecoratorsDetailCompleted?.Invoke(this, new getImageDecoratorsDetailCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public imageDecoratorDetail2[] getImageDecoratorsDetail2(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("getImageDecoratorsDetail2", new object[] {
                        arg0,
                        arg1});
            return ((imageDecoratorDetail2[])(results[0]));
        }
        
        public void getImageDecoratorsDetail2Async(sessionId arg0, objectId[] arg1) {
            this.getImageDecoratorsDetail2Async(arg0, arg1, null);
        }
        
        public void getImageDecoratorsDetail2Async(sessionId arg0, objectId[] arg1, object userState) {
            if ((this.getImageDecoratorsDetail2OperationCompleted == null)) {
                this.getImageDecoratorsDetail2OperationCompleted = new System.Threading.SendOrPostCallback(this.OngetImageDecoratorsDetail2OperationCompleted);
            }
            this.InvokeAsync("getImageDecoratorsDetail2", new object[] {
                        arg0,
                        arg1}, this.getImageDecoratorsDetail2OperationCompleted, userState);
        }
        
        private void OngetImageDecoratorsDetail2OperationCompleted(object arg) {
            this.getImageDecoratorsDetail2Completed?.Invoke(this, new getImageDecoratorsDetail2CompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public imageInfo getImageInfo(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getImageInfo", new object[] {
                        arg0,
                        arg1});
            return ((imageInfo)(results[0]));
        }
        
        public void getImageInfoAsync(sessionId arg0, objectId arg1) {
            this.getImageInfoAsync(arg0, arg1, null);
        }
        
        public void getImageInfoAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.getImageInfoOperationCompleted == null)) {
                this.getImageInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetImageInfoOperationCompleted);
            }
            this.InvokeAsync("getImageInfo", new object[] {
                        arg0,
                        arg1}, this.getImageInfoOperationCompleted, userState);
        }
        
        private void OngetImageInfoOperationCompleted(object arg) {
            this.getImageInfoCompleted?.Invoke(this, new getImageInfoCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public imageInfo[] getImagesInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("getImagesInfo", new object[] {
                        arg0,
                        arg1});
            return ((imageInfo[])(results[0]));
        }
        
        public void getImagesInfoAsync(sessionId arg0, objectId[] arg1) {
            this.getImagesInfoAsync(arg0, arg1, null);
        }
        
        public void getImagesInfoAsync(sessionId arg0, objectId[] arg1, object userState) {
            if ((this.getImagesInfoOperationCompleted == null)) {
                this.getImagesInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetImagesInfoOperationCompleted);
            }
            this.InvokeAsync("getImagesInfo", new object[] {
                        arg0,
                        arg1}, this.getImagesInfoOperationCompleted, userState);
        }
        
        private void OngetImagesInfoOperationCompleted(object arg) {
            this.getImagesInfoCompleted?.Invoke(this, new getImagesInfoCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public labelDecoratorDetail getLabelDecoratorDetail(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getLabelDecoratorDetail", new object[] {
                        arg0,
                        arg1});
            return ((labelDecoratorDetail)(results[0]));
        }
        
        public void getLabelDecoratorDetailAsync(sessionId arg0, objectId arg1) {
            this.getLabelDecoratorDetailAsync(arg0, arg1, null);
        }
        
        public void getLabelDecoratorDetailAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.getLabelDecoratorDetailOperationCompleted == null)) {
                this.getLabelDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLabelDecoratorDetailOperationCompleted);
            }
            this.InvokeAsync("getLabelDecoratorDetail", new object[] {
                        arg0,
                        arg1}, this.getLabelDecoratorDetailOperationCompleted, userState);
        }
        
        private void OngetLabelDecoratorDetailOperationCompleted(object arg) {
            this.getLabelDecoratorDetailCompleted?.Invoke(this, new getLabelDecoratorDetailCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public labelDecoratorDetail[] getLabelDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("getLabelDecoratorsDetail", new object[] {
                        arg0,
                        arg1});
            return ((labelDecoratorDetail[])(results[0]));
        }
        
        public void getLabelDecoratorsDetailAsync(sessionId arg0, objectId[] arg1) {
            this.getLabelDecoratorsDetailAsync(arg0, arg1, null);
        }
        
        public void getLabelDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, object userState) {
            if ((this.getLabelDecoratorsDetailOperationCompleted == null)) {
                this.getLabelDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLabelDecoratorsDetailOperationCompleted);
            }
            this.InvokeAsync("getLabelDecoratorsDetail", new object[] {
                        arg0,
                        arg1}, this.getLabelDecoratorsDetailOperationCompleted, userState);
        }
        
        private void OngetLabelDecoratorsDetailOperationCompleted(object arg) {
            this.getLabelDecoratorsDetailCompleted?.Invoke(this, new getLabelDecoratorsDetailCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public licenseInfo getLicenseInfo(sessionId arg0) {
            object[] results = this.Invoke("getLicenseInfo", new object[] {
                        arg0});
            return ((licenseInfo)(results[0]));
        }
        
        public void getLicenseInfoAsync(sessionId arg0) {
            this.getLicenseInfoAsync(arg0, null);
        }
        
        public void getLicenseInfoAsync(sessionId arg0, object userState) {
            if ((this.getLicenseInfoOperationCompleted == null)) {
                this.getLicenseInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLicenseInfoOperationCompleted);
            }
            this.InvokeAsync("getLicenseInfo", new object[] {
                        arg0}, this.getLicenseInfoOperationCompleted, userState);
        }
        
        private void OngetLicenseInfoOperationCompleted(object arg) {
            this.getLicenseInfoCompleted?.Invoke(this, new getLicenseInfoCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public string getLoggedInUser(sessionId arg0) {
            object[] results = this.Invoke("getLoggedInUser", new object[] {
                        arg0});
            return ((string)(results[0]));
        }
        
        public void getLoggedInUserAsync(sessionId arg0) {
            this.getLoggedInUserAsync(arg0, null);
        }
        
        public void getLoggedInUserAsync(sessionId arg0, object userState) {
            if ((this.getLoggedInUserOperationCompleted == null)) {
                this.getLoggedInUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLoggedInUserOperationCompleted);
            }
            this.InvokeAsync("getLoggedInUser", new object[] {
                        arg0}, this.getLoggedInUserOperationCompleted, userState);
        }
        
        private void OngetLoggedInUserOperationCompleted(object arg) {
            this.getLoggedInUserCompleted?.Invoke(this, new getLoggedInUserCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public logoDecoratorDetail getLogoDecoratorDetail(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getLogoDecoratorDetail", new object[] {
                        arg0,
                        arg1});
            return ((logoDecoratorDetail)(results[0]));
        }
        
        public void getLogoDecoratorDetailAsync(sessionId arg0, objectId arg1) {
            this.getLogoDecoratorDetailAsync(arg0, arg1, null);
        }
        
        public void getLogoDecoratorDetailAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.getLogoDecoratorDetailOperationCompleted == null)) {
                this.getLogoDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLogoDecoratorDetailOperationCompleted);
            }
            this.InvokeAsync("getLogoDecoratorDetail", new object[] {
                        arg0,
                        arg1}, this.getLogoDecoratorDetailOperationCompleted, userState);
        }
        
        private void OngetLogoDecoratorDetailOperationCompleted(object arg) {
            this.getLogoDecoratorDetailCompleted?.Invoke(this, new getLogoDecoratorDetailCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public logoDecoratorDetail[] getLogoDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("getLogoDecoratorsDetail", new object[] {
                        arg0,
                        arg1});
            return ((logoDecoratorDetail[])(results[0]));
        }
        
        public void getLogoDecoratorsDetailAsync(sessionId arg0, objectId[] arg1) {
            this.getLogoDecoratorsDetailAsync(arg0, arg1, null);
        }
        
        public void getLogoDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, object userState) {
            if ((this.getLogoDecoratorsDetailOperationCompleted == null)) {
                this.getLogoDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLogoDecoratorsDetailOperationCompleted);
            }
            this.InvokeAsync("getLogoDecoratorsDetail", new object[] {
                        arg0,
                        arg1}, this.getLogoDecoratorsDetailOperationCompleted, userState);
        }
        
        private void OngetLogoDecoratorsDetailOperationCompleted(object arg) {
            this.getLogoDecoratorsDetailCompleted?.Invoke(this, new getLogoDecoratorsDetailCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public messageInfo getMessageInfo(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getMessageInfo", new object[] {
                        arg0,
                        arg1});
            return ((messageInfo)(results[0]));
        }
        
        public void getMessageInfoAsync(sessionId arg0, objectId arg1) {
            this.getMessageInfoAsync(arg0, arg1, null);
        }
        
        public void getMessageInfoAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.getMessageInfoOperationCompleted == null)) {
                this.getMessageInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMessageInfoOperationCompleted);
            }
            this.InvokeAsync("getMessageInfo", new object[] {
                        arg0,
                        arg1}, this.getMessageInfoOperationCompleted, userState);
        }
        
        private void OngetMessageInfoOperationCompleted(object arg) {
            this.getMessageInfoCompleted?.Invoke(this, new getMessageInfoCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public messageInfo[] getMessagesInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("getMessagesInfo", new object[] {
                        arg0,
                        arg1});
            return ((messageInfo[])(results[0]));
        }
        
        public void getMessagesInfoAsync(sessionId arg0, objectId[] arg1) {
            this.getMessagesInfoAsync(arg0, arg1, null);
        }
        
        public void getMessagesInfoAsync(sessionId arg0, objectId[] arg1, object userState) {
            if ((this.getMessagesInfoOperationCompleted == null)) {
                this.getMessagesInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMessagesInfoOperationCompleted);
            }
            this.InvokeAsync("getMessagesInfo", new object[] {
                        arg0,
                        arg1}, this.getMessagesInfoOperationCompleted, userState);
        }
        
        private void OngetMessagesInfoOperationCompleted(object arg) {
            this.getMessagesInfoCompleted?.Invoke(this, new getMessagesInfoCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public miscellaneousDefaultSettingsInfo getMiscellaneousDefaultSettingsInfo(sessionId arg0) {
            object[] results = this.Invoke("getMiscellaneousDefaultSettingsInfo", new object[] {
                        arg0});
            return ((miscellaneousDefaultSettingsInfo)(results[0]));
        }
        
        public void getMiscellaneousDefaultSettingsInfoAsync(sessionId arg0) {
            this.getMiscellaneousDefaultSettingsInfoAsync(arg0, null);
        }
        
        public void getMiscellaneousDefaultSettingsInfoAsync(sessionId arg0, object userState) {
            if ((this.getMiscellaneousDefaultSettingsInfoOperationCompleted == null)) {
                this.getMiscellaneousDefaultSettingsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMiscellaneousDefaultSettingsInfoOperationCompleted);
            }
            this.InvokeAsync("getMiscellaneousDefaultSettingsInfo", new object[] {
                        arg0}, this.getMiscellaneousDefaultSettingsInfoOperationCompleted, userState);
        }
        
        private void OngetMiscellaneousDefaultSettingsInfoOperationCompleted(object arg) {
            this.getMiscellaneousDefaultSettingsInfoCompleted?.Invoke(this, new getMiscellaneousDefaultSettingsInfoCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public ngpInfo getNGPInfo(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getNGPInfo", new object[] {
                        arg0,
                        arg1});
            return ((ngpInfo)(results[0]));
        }
        
        public void getNGPInfoAsync(sessionId arg0, objectId arg1) {
            this.getNGPInfoAsync(arg0, arg1, null);
        }
        
        public void getNGPInfoAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.getNGPInfoOperationCompleted == null)) {
                this.getNGPInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetNGPInfoOperationCompleted);
            }
            this.InvokeAsync("getNGPInfo", new object[] {
                        arg0,
                        arg1}, this.getNGPInfoOperationCompleted, userState);
        }
        
        private void OngetNGPInfoOperationCompleted(object arg) {
            this.getNGPInfoCompleted?.Invoke(this, new getNGPInfoCompletedEventArgs(((InvokeCompletedEventArgs)(arg)).Results, ((InvokeCompletedEventArgs)(arg)).Error, ((InvokeCompletedEventArgs)(arg)).Cancelled, ((InvokeCompletedEventArgs)(arg)).UserState));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ngpInfo[] getNGPsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("getNGPsInfo", new object[] {
                        arg0,
                        arg1});
            return ((ngpInfo[])(results[0]));
        }
        
        public void getNGPsInfoAsync(sessionId arg0, objectId[] arg1) {
            this.getNGPsInfoAsync(arg0, arg1, null);
        }
        
        public void getNGPsInfoAsync(sessionId arg0, objectId[] arg1, object userState) {
            if ((this.getNGPsInfoOperationCompleted == null)) {
                this.getNGPsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetNGPsInfoOperationCompleted);
            }
            this.InvokeAsync("getNGPsInfo", new object[] {
                        arg0,
                        arg1}, this.getNGPsInfoOperationCompleted, userState);
        }
    }
}
