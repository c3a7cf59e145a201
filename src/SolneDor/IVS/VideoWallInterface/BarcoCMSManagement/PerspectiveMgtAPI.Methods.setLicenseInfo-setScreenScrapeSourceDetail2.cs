#pragma warning disable 1591

namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setLicenseInfo(sessionId arg0, licenseInfo arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("setLicenseInfo", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void setLicenseInfoAsync(sessionId arg0, licenseInfo arg1, string[] arg2) {
            this.setLicenseInfoAsync(arg0, arg1, arg2, null);
        }
        
        public void setLicenseInfoAsync(sessionId arg0, licenseInfo arg1, string[] arg2, object userState) {
            if ((this.setLicenseInfoOperationCompleted == null)) {
                this.setLicenseInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetLicenseInfoOperationCompleted);
            }
            this.InvokeAsync("setLicenseInfo", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.setLicenseInfoOperationCompleted, userState);
        }
        
        private void OnsetLicenseInfoOperationCompleted(object arg) {
            if ((this.setLicenseInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setLicenseInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setLogoDecoratorDetail(sessionId arg0, objectId arg1, logoDecoratorDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setLogoDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setLogoDecoratorDetailAsync(sessionId arg0, objectId arg1, logoDecoratorDetail arg2, string[] arg3) {
            this.setLogoDecoratorDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setLogoDecoratorDetailAsync(sessionId arg0, objectId arg1, logoDecoratorDetail arg2, string[] arg3, object userState) {
            if ((this.setLogoDecoratorDetailOperationCompleted == null)) {
                this.setLogoDecoratorDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetLogoDecoratorDetailOperationCompleted);
            }
            this.InvokeAsync("setLogoDecoratorDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setLogoDecoratorDetailOperationCompleted, userState);
        }
        
        private void OnsetLogoDecoratorDetailOperationCompleted(object arg) {
            if ((this.setLogoDecoratorDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setLogoDecoratorDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setLogoDecoratorsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] logoDecoratorDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setLogoDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setLogoDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, logoDecoratorDetail[] arg2, string[] arg3) {
            this.setLogoDecoratorsDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setLogoDecoratorsDetailAsync(sessionId arg0, objectId[] arg1, logoDecoratorDetail[] arg2, string[] arg3, object userState) {
            if ((this.setLogoDecoratorsDetailOperationCompleted == null)) {
                this.setLogoDecoratorsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetLogoDecoratorsDetailOperationCompleted);
            }
            this.InvokeAsync("setLogoDecoratorsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setLogoDecoratorsDetailOperationCompleted, userState);
        }
        
        private void OnsetLogoDecoratorsDetailOperationCompleted(object arg) {
            if ((this.setLogoDecoratorsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setLogoDecoratorsDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setMiscellaneousDefaultSettingsInfo(sessionId arg0, miscellaneousDefaultSettingsInfo arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("setMiscellaneousDefaultSettingsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void setMiscellaneousDefaultSettingsInfoAsync(sessionId arg0, miscellaneousDefaultSettingsInfo arg1, string[] arg2) {
            this.setMiscellaneousDefaultSettingsInfoAsync(arg0, arg1, arg2, null);
        }
        
        public void setMiscellaneousDefaultSettingsInfoAsync(sessionId arg0, miscellaneousDefaultSettingsInfo arg1, string[] arg2, object userState) {
            if ((this.setMiscellaneousDefaultSettingsInfoOperationCompleted == null)) {
                this.setMiscellaneousDefaultSettingsInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetMiscellaneousDefaultSettingsInfoOperationCompleted);
            }
            this.InvokeAsync("setMiscellaneousDefaultSettingsInfo", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.setMiscellaneousDefaultSettingsInfoOperationCompleted, userState);
        }
        
        private void OnsetMiscellaneousDefaultSettingsInfoOperationCompleted(object arg) {
            if ((this.setMiscellaneousDefaultSettingsInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setMiscellaneousDefaultSettingsInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setPerspectiveInfo(sessionId arg0, objectId arg1, perspectiveInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setPerspectiveInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setPerspectiveInfoAsync(sessionId arg0, objectId arg1, perspectiveInfo arg2, string[] arg3) {
            this.setPerspectiveInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setPerspectiveInfoAsync(sessionId arg0, objectId arg1, perspectiveInfo arg2, string[] arg3, object userState) {
            if ((this.setPerspectiveInfoOperationCompleted == null)) {
                this.setPerspectiveInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetPerspectiveInfoOperationCompleted);
            }
            this.InvokeAsync("setPerspectiveInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setPerspectiveInfoOperationCompleted, userState);
        }
        
        private void OnsetPerspectiveInfoOperationCompleted(object arg) {
            if ((this.setPerspectiveInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setPerspectiveInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setPerspectiveInfo2(sessionId arg0, objectId arg1, perspectiveInfo2 arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setPerspectiveInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setPerspectiveInfo2Async(sessionId arg0, objectId arg1, perspectiveInfo2 arg2, string[] arg3) {
            this.setPerspectiveInfo2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setPerspectiveInfo2Async(sessionId arg0, objectId arg1, perspectiveInfo2 arg2, string[] arg3, object userState) {
            if ((this.setPerspectiveInfo2OperationCompleted == null)) {
                this.setPerspectiveInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetPerspectiveInfo2OperationCompleted);
            }
            this.InvokeAsync("setPerspectiveInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setPerspectiveInfo2OperationCompleted, userState);
        }
        
        private void OnsetPerspectiveInfo2OperationCompleted(object arg) {
            if ((this.setPerspectiveInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setPerspectiveInfo2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setPerspectiveWindowDetail(sessionId arg0, objectId arg1, perspectiveWindowDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setPerspectiveWindowDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setPerspectiveWindowDetailAsync(sessionId arg0, objectId arg1, perspectiveWindowDetail arg2, string[] arg3) {
            this.setPerspectiveWindowDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setPerspectiveWindowDetailAsync(sessionId arg0, objectId arg1, perspectiveWindowDetail arg2, string[] arg3, object userState) {
            if ((this.setPerspectiveWindowDetailOperationCompleted == null)) {
                this.setPerspectiveWindowDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetPerspectiveWindowDetailOperationCompleted);
            }
            this.InvokeAsync("setPerspectiveWindowDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setPerspectiveWindowDetailOperationCompleted, userState);
        }
        
        private void OnsetPerspectiveWindowDetailOperationCompleted(object arg) {
            if ((this.setPerspectiveWindowDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setPerspectiveWindowDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setPerspectiveWindowsDetail(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] perspectiveWindowDetail[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setPerspectiveWindowsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setPerspectiveWindowsDetailAsync(sessionId arg0, objectId[] arg1, perspectiveWindowDetail[] arg2, string[] arg3) {
            this.setPerspectiveWindowsDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setPerspectiveWindowsDetailAsync(sessionId arg0, objectId[] arg1, perspectiveWindowDetail[] arg2, string[] arg3, object userState) {
            if ((this.setPerspectiveWindowsDetailOperationCompleted == null)) {
                this.setPerspectiveWindowsDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetPerspectiveWindowsDetailOperationCompleted);
            }
            this.InvokeAsync("setPerspectiveWindowsDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setPerspectiveWindowsDetailOperationCompleted, userState);
        }
        
        private void OnsetPerspectiveWindowsDetailOperationCompleted(object arg) {
            if ((this.setPerspectiveWindowsDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setPerspectiveWindowsDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setPerspectivesInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] perspectiveInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setPerspectivesInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setPerspectivesInfoAsync(sessionId arg0, objectId[] arg1, perspectiveInfo[] arg2, string[] arg3) {
            this.setPerspectivesInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setPerspectivesInfoAsync(sessionId arg0, objectId[] arg1, perspectiveInfo[] arg2, string[] arg3, object userState) {
            if ((this.setPerspectivesInfoOperationCompleted == null)) {
                this.setPerspectivesInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetPerspectivesInfoOperationCompleted);
            }
            this.InvokeAsync("setPerspectivesInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setPerspectivesInfoOperationCompleted, userState);
        }
        
        private void OnsetPerspectivesInfoOperationCompleted(object arg) {
            if ((this.setPerspectivesInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setPerspectivesInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setPerspectivesInfo2(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] perspectiveInfo2[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setPerspectivesInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setPerspectivesInfo2Async(sessionId arg0, objectId[] arg1, perspectiveInfo2[] arg2, string[] arg3) {
            this.setPerspectivesInfo2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setPerspectivesInfo2Async(sessionId arg0, objectId[] arg1, perspectiveInfo2[] arg2, string[] arg3, object userState) {
            if ((this.setPerspectivesInfo2OperationCompleted == null)) {
                this.setPerspectivesInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetPerspectivesInfo2OperationCompleted);
            }
            this.InvokeAsync("setPerspectivesInfo2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setPerspectivesInfo2OperationCompleted, userState);
        }
        
        private void OnsetPerspectivesInfo2OperationCompleted(object arg) {
            if ((this.setPerspectivesInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setPerspectivesInfo2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setProVNCDefaultSettingInfo(sessionId arg0, proVNCDefaultSettingsInfo arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("setProVNCDefaultSettingInfo", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        public void setProVNCDefaultSettingInfoAsync(sessionId arg0, proVNCDefaultSettingsInfo arg1, string[] arg2) {
            this.setProVNCDefaultSettingInfoAsync(arg0, arg1, arg2, null);
        }
        
        public void setProVNCDefaultSettingInfoAsync(sessionId arg0, proVNCDefaultSettingsInfo arg1, string[] arg2, object userState) {
            if ((this.setProVNCDefaultSettingInfoOperationCompleted == null)) {
                this.setProVNCDefaultSettingInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetProVNCDefaultSettingInfoOperationCompleted);
            }
            this.InvokeAsync("setProVNCDefaultSettingInfo", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.setProVNCDefaultSettingInfoOperationCompleted, userState);
        }
        
        private void OnsetProVNCDefaultSettingInfoOperationCompleted(object arg) {
            if ((this.setProVNCDefaultSettingInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setProVNCDefaultSettingInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setRoleInfo(sessionId arg0, objectId arg1, roleInfo arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setRoleInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setRoleInfoAsync(sessionId arg0, objectId arg1, roleInfo arg2, string[] arg3) {
            this.setRoleInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setRoleInfoAsync(sessionId arg0, objectId arg1, roleInfo arg2, string[] arg3, object userState) {
            if ((this.setRoleInfoOperationCompleted == null)) {
                this.setRoleInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetRoleInfoOperationCompleted);
            }
            this.InvokeAsync("setRoleInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setRoleInfoOperationCompleted, userState);
        }
        
        private void OnsetRoleInfoOperationCompleted(object arg) {
            if ((this.setRoleInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setRoleInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setRolesInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] roleInfo[] arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setRolesInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setRolesInfoAsync(sessionId arg0, objectId[] arg1, roleInfo[] arg2, string[] arg3) {
            this.setRolesInfoAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setRolesInfoAsync(sessionId arg0, objectId[] arg1, roleInfo[] arg2, string[] arg3, object userState) {
            if ((this.setRolesInfoOperationCompleted == null)) {
                this.setRolesInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetRolesInfoOperationCompleted);
            }
            this.InvokeAsync("setRolesInfo", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setRolesInfoOperationCompleted, userState);
        }
        
        private void OnsetRolesInfoOperationCompleted(object arg) {
            if ((this.setRolesInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setRolesInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setScreenScrapeSourceDetail(sessionId arg0, objectId arg1, screenScrapeSourceDetail arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setScreenScrapeSourceDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setScreenScrapeSourceDetailAsync(sessionId arg0, objectId arg1, screenScrapeSourceDetail arg2, string[] arg3) {
            this.setScreenScrapeSourceDetailAsync(arg0, arg1, arg2, arg3, null);
        }
        
        public void setScreenScrapeSourceDetailAsync(sessionId arg0, objectId arg1, screenScrapeSourceDetail arg2, string[] arg3, object userState) {
            if ((this.setScreenScrapeSourceDetailOperationCompleted == null)) {
                this.setScreenScrapeSourceDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetScreenScrapeSourceDetailOperationCompleted);
            }
            this.InvokeAsync("setScreenScrapeSourceDetail", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setScreenScrapeSourceDetailOperationCompleted, userState);
        }
        
        private void OnsetScreenScrapeSourceDetailOperationCompleted(object arg) {
            if ((this.setScreenScrapeSourceDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setScreenScrapeSourceDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setScreenScrapeSourceDetail2(sessionId arg0, objectId arg1, screenScrapeSourceDetail2 arg2, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg3) {
            this.Invoke("setScreenScrapeSourceDetail2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }
        
        public void setScreenScrapeSourceDetail2Async(sessionId arg0, objectId arg1, screenScrapeSourceDetail2 arg2, string[] arg3) {
            this.setScreenScrapeSourceDetail2Async(arg0, arg1, arg2, arg3, null);
        }
        
        public void setScreenScrapeSourceDetail2Async(sessionId arg0, objectId arg1, screenScrapeSourceDetail2 arg2, string[] arg3, object userState) {
            if ((this.setScreenScrapeSourceDetail2OperationCompleted == null)) {
                this.setScreenScrapeSourceDetail2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetScreenScrapeSourceDetail2OperationCompleted);
            }
            this.InvokeAsync("setScreenScrapeSourceDetail2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.setScreenScrapeSourceDetail2OperationCompleted, userState);
        }
        
        private void OnsetScreenScrapeSourceDetail2OperationCompleted(object arg) {
            if ((this.setScreenScrapeSourceDetail2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setScreenScrapeSourceDetail2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}

#pragma warning restore 1591
