#pragma warning disable 1591

namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Threading;
    using System.Web.Services;
    using System.ComponentModel;
    
    
    /// <remarks/>
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] listTilers(sessionId arg0) {
            object[] results = this.Invoke("listTilers", new object[] {
                        arg0});
            return ((objectId[])(results[0]));
        }

        /// <remarks/>
        public void listTilersAsync(sessionId arg0) {
            this.listTilersAsync(arg0, null);
        }

        /// <remarks/>
        public void listTilersAsync(sessionId arg0, object userState) {
            if ((this.listTilersOperationCompleted == null)) {
                this.listTilersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlistTilersOperationCompleted);
            }
            this.InvokeAsync("listTilers", new object[] {
                        arg0}, this.listTilersOperationCompleted, userState);
        }

        private void OnlistTilersOperationCompleted(object arg) {
            if ((this.listTilersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.listTilersCompleted(this, new listTilersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] listUsers(sessionId arg0) {
            object[] results = this.Invoke("listUsers", new object[] {
                        arg0});
            return ((objectId[])(results[0]));
        }

        /// <remarks/>
        public void listUsersAsync(sessionId arg0) {
            this.listUsersAsync(arg0, null);
        }

        /// <remarks/>
        public void listUsersAsync(sessionId arg0, object userState) {
            if ((this.listUsersOperationCompleted == null)) {
                this.listUsersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlistUsersOperationCompleted);
            }
            this.InvokeAsync("listUsers", new object[] {
                        arg0}, this.listUsersOperationCompleted, userState);
        }

        private void OnlistUsersOperationCompleted(object arg) {
            if ((this.listUsersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.listUsersCompleted(this, new listUsersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] listVideoTemplateURLs(sessionId arg0) {
            object[] results = this.Invoke("listVideoTemplateURLs", new object[] {
                        arg0});
            return ((string[])(results[0]));
        }

        /// <remarks/>
        public void listVideoTemplateURLsAsync(sessionId arg0) {
            this.listVideoTemplateURLsAsync(arg0, null);
        }

        /// <remarks/>
        public void listVideoTemplateURLsAsync(sessionId arg0, object userState) {
            if ((this.listVideoTemplateURLsOperationCompleted == null)) {
                this.listVideoTemplateURLsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlistVideoTemplateURLsOperationCompleted);
            }
            this.InvokeAsync("listVideoTemplateURLs", new object[] {
                        arg0}, this.listVideoTemplateURLsOperationCompleted, userState);
        }

        private void OnlistVideoTemplateURLsOperationCompleted(object arg) {
            if ((this.listVideoTemplateURLsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.listVideoTemplateURLsCompleted(this, new listVideoTemplateURLsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("return")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] listofAssociatedSnapshots(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("listofAssociatedSnapshots", new object[] {
                        arg0,
                        arg1});
            return ((objectId[])(results[0]));
        }

        /// <remarks/>
        public void listofAssociatedSnapshotsAsync(sessionId arg0, objectId arg1) {
            this.listofAssociatedSnapshotsAsync(arg0, arg1, null);
        }

        /// <remarks/>
        public void listofAssociatedSnapshotsAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.listofAssociatedSnapshotsOperationCompleted == null)) {
                this.listofAssociatedSnapshotsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlistofAssociatedSnapshotsOperationCompleted);
            }
            this.InvokeAsync("listofAssociatedSnapshots", new object[] {
                        arg0,
                        arg1}, this.listofAssociatedSnapshotsOperationCompleted, userState);
        }

        private void OnlistofAssociatedSnapshotsOperationCompleted(object arg) {
            if ((this.listofAssociatedSnapshotsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.listofAssociatedSnapshotsCompleted(this, new listofAssociatedSnapshotsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void loadDefaultSnapshot(sessionId arg0, objectId arg1) {
            this.Invoke("loadDefaultSnapshot", new object[] {
                        arg0,
                        arg1});
        }

        /// <remarks/>
        public void loadDefaultSnapshotAsync(sessionId arg0, objectId arg1) {
            this.loadDefaultSnapshotAsync(arg0, arg1, null);
        }

        /// <remarks/>
        public void loadDefaultSnapshotAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.loadDefaultSnapshotOperationCompleted == null)) {
                this.loadDefaultSnapshotOperationCompleted = new System.Threading.SendOrPostCallback(this.OnloadDefaultSnapshotOperationCompleted);
            }
            this.InvokeAsync("loadDefaultSnapshot", new object[] {
                        arg0,
                        arg1}, this.loadDefaultSnapshotOperationCompleted, userState);
        }

        private void OnloadDefaultSnapshotOperationCompleted(object arg) {
            if ((this.loadDefaultSnapshotCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.loadDefaultSnapshotCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void loadSnapshot(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("loadSnapshot", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }

        /// <remarks/>
        public void loadSnapshotAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.loadSnapshotAsync(arg0, arg1, arg2, null);
        }

        /// <remarks/>
        public void loadSnapshotAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.loadSnapshotOperationCompleted == null)) {
                this.loadSnapshotOperationCompleted = new System.Threading.SendOrPostCallback(this.OnloadSnapshotOperationCompleted);
            }
            this.InvokeAsync("loadSnapshot", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.loadSnapshotOperationCompleted, userState);
        }

        private void OnloadSnapshotOperationCompleted(object arg) {
            if ((this.loadSnapshotCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.loadSnapshotCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public objectId login(sessionId arg0, string arg1) {
            object[] results = this.Invoke("login", new object[] {
                        arg0,
                        arg1});
            return ((objectId)(results[0]));
        }

        /// <remarks/>
        public void loginAsync(sessionId arg0, string arg1) {
            this.loginAsync(arg0, arg1, null);
        }

        /// <remarks/>
        public void loginAsync(sessionId arg0, string arg1, object userState) {
            if ((this.loginOperationCompleted == null)) {
                this.loginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnloginOperationCompleted);
            }
            this.InvokeAsync("login", new object[] {
                        arg0,
                        arg1}, this.loginOperationCompleted, userState);
        }

        private void OnloginOperationCompleted(object arg) {
            if ((this.loginCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.loginCompleted(this, new loginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public objectId loginSystemUser(sessionId arg0, string arg1, string arg2) {
            object[] results = this.Invoke("loginSystemUser", new object[] {
                        arg0,
                        arg1,
                        arg2});
            return ((objectId)(results[0]));
        }

        /// <remarks/>
        public void loginSystemUserAsync(sessionId arg0, string arg1, string arg2) {
            this.loginSystemUserAsync(arg0, arg1, arg2, null);
        }

        /// <remarks/>
        public void loginSystemUserAsync(sessionId arg0, string arg1, string arg2, object userState) {
            if ((this.loginSystemUserOperationCompleted == null)) {
                this.loginSystemUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnloginSystemUserOperationCompleted);
            }
            this.InvokeAsync("loginSystemUser", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.loginSystemUserOperationCompleted, userState);
        }

        private void OnloginSystemUserOperationCompleted(object arg) {
            if ((this.loginSystemUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.loginSystemUserCompleted(this, new loginSystemUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void markRestoreFinished() {
            this.Invoke("markRestoreFinished", new object[0]);
        }

        /// <remarks/>
        public void markRestoreFinishedAsync() {
            this.markRestoreFinishedAsync(null);
        }

        /// <remarks/>
        public void markRestoreFinishedAsync(object userState) {
            if ((this.markRestoreFinishedOperationCompleted == null)) {
                this.markRestoreFinishedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnmarkRestoreFinishedOperationCompleted);
            }
            this.InvokeAsync("markRestoreFinished", new object[0], this.markRestoreFinishedOperationCompleted, userState);
        }

        private void OnmarkRestoreFinishedOperationCompleted(object arg) {
            if ((this.markRestoreFinishedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.markRestoreFinishedCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void openPerspectiveOnDisplay(sessionId arg0, objectId arg1, objectId arg2, int arg3, int arg4, int arg5, int arg6) {
            this.Invoke("openPerspectiveOnDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4,
                        arg5,
                        arg6});
        }

        /// <remarks/>
        public void openPerspectiveOnDisplayAsync(sessionId arg0, objectId arg1, objectId arg2, int arg3, int arg4, int arg5, int arg6) {
            this.openPerspectiveOnDisplayAsync(arg0, arg1, arg2, arg3, arg4, arg5, arg6, null);
        }

        /// <remarks/>
        public void openPerspectiveOnDisplayAsync(sessionId arg0, objectId arg1, objectId arg2, int arg3, int arg4, int arg5, int arg6, object userState) {
            if ((this.openPerspectiveOnDisplayOperationCompleted == null)) {
                this.openPerspectiveOnDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnopenPerspectiveOnDisplayOperationCompleted);
            }
            this.InvokeAsync("openPerspectiveOnDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4,
                        arg5,
                        arg6}, this.openPerspectiveOnDisplayOperationCompleted, userState);
        }

        private void OnopenPerspectiveOnDisplayOperationCompleted(object arg) {
            if ((this.openPerspectiveOnDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.openPerspectiveOnDisplayCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void openPerspectiveOnDisplay2(sessionId arg0, objectId arg1, objectId arg2, double arg3, double arg4, double arg5, double arg6) {
            this.Invoke("openPerspectiveOnDisplay2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4,
                        arg5,
                        arg6});
        }

        /// <remarks/>
        public void openPerspectiveOnDisplay2Async(sessionId arg0, objectId arg1, objectId arg2, double arg3, double arg4, double arg5, double arg6) {
            this.openPerspectiveOnDisplay2Async(arg0, arg1, arg2, arg3, arg4, arg5, arg6, null);
        }

        /// <remarks/>
        public void openPerspectiveOnDisplay2Async(sessionId arg0, objectId arg1, objectId arg2, double arg3, double arg4, double arg5, double arg6, object userState) {
            if ((this.openPerspectiveOnDisplay2OperationCompleted == null)) {
                this.openPerspectiveOnDisplay2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnopenPerspectiveOnDisplay2OperationCompleted);
            }
            this.InvokeAsync("openPerspectiveOnDisplay2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4,
                        arg5,
                        arg6}, this.openPerspectiveOnDisplay2OperationCompleted, userState);
        }

        private void OnopenPerspectiveOnDisplay2OperationCompleted(object arg) {
            if ((this.openPerspectiveOnDisplay2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.openPerspectiveOnDisplay2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void openPerspectiveWithDefaultGeometry(sessionId arg0, objectId arg1, objectId arg2) {
            this.Invoke("openPerspectiveWithDefaultGeometry", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }

        /// <remarks/>
        public void openPerspectiveWithDefaultGeometryAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.openPerspectiveWithDefaultGeometryAsync(arg0, arg1, arg2, null);
        }

        /// <remarks/>
        public void openPerspectiveWithDefaultGeometryAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.openPerspectiveWithDefaultGeometryOperationCompleted == null)) {
                this.openPerspectiveWithDefaultGeometryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnopenPerspectiveWithDefaultGeometryOperationCompleted);
            }
            this.InvokeAsync("openPerspectiveWithDefaultGeometry", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.openPerspectiveWithDefaultGeometryOperationCompleted, userState);
        }

        private void OnopenPerspectiveWithDefaultGeometryOperationCompleted(object arg) {
            if ((this.openPerspectiveWithDefaultGeometryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.openPerspectiveWithDefaultGeometryCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void partialImport([System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg0, string arg1, bool arg2) {
            this.Invoke("partialImport", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }

        /// <remarks/>
        public void partialImportAsync(string[] arg0, string arg1, bool arg2) {
            this.partialImportAsync(arg0, arg1, arg2, null);
        }

        /// <remarks/>
        public void partialImportAsync(string[] arg0, string arg1, bool arg2, object userState) {
            if ((this.partialImportOperationCompleted == null)) {
                this.partialImportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnpartialImportOperationCompleted);
            }
            this.InvokeAsync("partialImport", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.partialImportOperationCompleted, userState);
        }

        private void OnpartialImportOperationCompleted(object arg) {
            if ((this.partialImportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.partialImportCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void partialRestore(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2, bool arg3) {
            this.Invoke("partialRestore", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
        }

        /// <remarks/>
        public void partialRestoreAsync(sessionId arg0, objectId arg1, string[] arg2, bool arg3) {
            this.partialRestoreAsync(arg0, arg1, arg2, arg3, null);
        }

        /// <remarks/>
        public void partialRestoreAsync(sessionId arg0, objectId arg1, string[] arg2, bool arg3, object userState) {
            if ((this.partialRestoreOperationCompleted == null)) {
                this.partialRestoreOperationCompleted = new System.Threading.SendOrPostCallback(this.OnpartialRestoreOperationCompleted);
            }
            this.InvokeAsync("partialRestore", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3}, this.partialRestoreOperationCompleted, userState);
        }

        private void OnpartialRestoreOperationCompleted(object arg) {
            if ((this.partialRestoreCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.partialRestoreCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void releaseLicenses(sessionId arg0, string arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg2) {
            this.Invoke("releaseLicenses", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }

        /// <remarks/>
        public void releaseLicensesAsync(sessionId arg0, string arg1, string[] arg2) {
            this.releaseLicensesAsync(arg0, arg1, arg2, null);
        }

        /// <remarks/>
        public void releaseLicensesAsync(sessionId arg0, string arg1, string[] arg2, object userState) {
            if ((this.releaseLicensesOperationCompleted == null)) {
                this.releaseLicensesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnreleaseLicensesOperationCompleted);
            }
            this.InvokeAsync("releaseLicenses", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.releaseLicensesOperationCompleted, userState);
        }

        private void OnreleaseLicensesOperationCompleted(object arg) {
            if ((this.releaseLicensesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.releaseLicensesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void reloadLicense(sessionId arg0) {
            this.Invoke("reloadLicense", new object[] {
                        arg0});
        }

        /// <remarks/>
        public void reloadLicenseAsync(sessionId arg0) {
            this.reloadLicenseAsync(arg0, null);
        }

        /// <remarks/>
        public void reloadLicenseAsync(sessionId arg0, object userState) {
            if ((this.reloadLicenseOperationCompleted == null)) {
                this.reloadLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnreloadLicenseOperationCompleted);
            }
            this.InvokeAsync("reloadLicense", new object[] {
                        arg0}, this.reloadLicenseOperationCompleted, userState);
        }

        private void OnreloadLicenseOperationCompleted(object arg) {
            if ((this.reloadLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.reloadLicenseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool removeApplicationsFromDisplay(sessionId arg0, objectId arg1, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg2) {
            object[] results = this.Invoke("removeApplicationsFromDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2});
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public void removeApplicationsFromDisplayAsync(sessionId arg0, objectId arg1, objectId[] arg2) {
            this.removeApplicationsFromDisplayAsync(arg0, arg1, arg2, null);
        }

        /// <remarks/>
        public void removeApplicationsFromDisplayAsync(sessionId arg0, objectId arg1, objectId[] arg2, object userState) {
            if ((this.removeApplicationsFromDisplayOperationCompleted == null)) {
                this.removeApplicationsFromDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveApplicationsFromDisplayOperationCompleted);
            }
            this.InvokeAsync("removeApplicationsFromDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.removeApplicationsFromDisplayOperationCompleted, userState);
        }

        private void OnremoveApplicationsFromDisplayOperationCompleted(object arg) {
            if ((this.removeApplicationsFromDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeApplicationsFromDisplayCompleted(this, new removeApplicationsFromDisplayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void removeConfiguration(sessionId arg0, objectId arg1) {
            this.Invoke("removeConfiguration", new object[] {
                        arg0,
                        arg1});
        }

        /// <remarks/>
        public void removeConfigurationAsync(sessionId arg0, objectId arg1) {
            this.removeConfigurationAsync(arg0, arg1, null);
        }

        /// <remarks/>
        public void removeConfigurationAsync(sessionId arg0, objectId arg1, object userState) {
            if ((this.removeConfigurationOperationCompleted == null)) {
                this.removeConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveConfigurationOperationCompleted);
            }
            this.InvokeAsync("removeConfiguration", new object[] {
                        arg0,
                        arg1}, this.removeConfigurationOperationCompleted, userState);
        }

        private void OnremoveConfigurationOperationCompleted(object arg) {
            if ((this.removeConfigurationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool removeDecoratorTemplate(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("removeDecoratorTemplate", new object[] {
                        arg0,
                        arg1});
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public void removeDecoratorTemplateAsync(sessionId arg0, objectId arg1) {
            this.removeDecoratorTemplateAsync(arg0, arg1, null);
        }
    }
}

#pragma warning restore 1591
