using System.Diagnostics;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.ComponentModel;
using System.Web.Services;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;

namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement
{
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    
    
    /// <remarks/>
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
		public void shareApplicationWithDefaultGeometry(sessionId arg0, objectId arg1, objectId arg2) {
            object[] results = this.Invoke("shareApplicationWithDefaultGeometry", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void shareApplicationWithDefaultGeometryAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.shareApplicationWithDefaultGeometryAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void shareApplicationWithDefaultGeometryAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.shareApplicationWithDefaultGeometryOperationCompleted == null)) {
                this.shareApplicationWithDefaultGeometryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnshareApplicationWithDefaultGeometryOperationCompleted);
            }
            this.InvokeAsync("shareApplicationWithDefaultGeometry", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.shareApplicationWithDefaultGeometryOperationCompleted, userState);
        }
        
        private void OnshareApplicationWithDefaultGeometryOperationCompleted(object arg) {
            if ((this.shareApplicationWithDefaultGeometryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.shareApplicationWithDefaultGeometryCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void sharePerspectiveOnDisplay(sessionId arg0, objectId arg1, objectId arg2, int arg3, int arg4, int arg5, int arg6) {
            object[] results = this.Invoke("sharePerspectiveOnDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4,
                        arg5,
                        arg6});
        }
        
        /// <remarks/>
        public void sharePerspectiveOnDisplayAsync(sessionId arg0, objectId arg1, objectId arg2, int arg3, int arg4, int arg5, int arg6) {
            this.sharePerspectiveOnDisplayAsync(arg0, arg1, arg2, arg3, arg4, arg5, arg6, null);
        }
        
        /// <remarks/>
        public void sharePerspectiveOnDisplayAsync(sessionId arg0, objectId arg1, objectId arg2, int arg3, int arg4, int arg5, int arg6, object userState) {
            if ((this.sharePerspectiveOnDisplayOperationCompleted == null)) {
                this.sharePerspectiveOnDisplayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsharePerspectiveOnDisplayOperationCompleted);
            }
            this.InvokeAsync("sharePerspectiveOnDisplay", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4,
                        arg5,
                        arg6}, this.sharePerspectiveOnDisplayOperationCompleted, userState);
        }
        
        private void OnsharePerspectiveOnDisplayOperationCompleted(object arg) {
            if ((this.sharePerspectiveOnDisplayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sharePerspectiveOnDisplayCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void sharePerspectiveOnDisplay2(sessionId arg0, objectId arg1, objectId arg2, double arg3, double arg4, double arg5, double arg6) {
            object[] results = this.Invoke("sharePerspectiveOnDisplay2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4,
                        arg5,
                        arg6});
        }
        
        /// <remarks/>
        public void sharePerspectiveOnDisplay2Async(sessionId arg0, objectId arg1, objectId arg2, double arg3, double arg4, double arg5, double arg6) {
            this.sharePerspectiveOnDisplay2Async(arg0, arg1, arg2, arg3, arg4, arg5, arg6, null);
        }
        
        /// <remarks/>
        public void sharePerspectiveOnDisplay2Async(sessionId arg0, objectId arg1, objectId arg2, double arg3, double arg4, double arg5, double arg6, object userState) {
            if ((this.sharePerspectiveOnDisplay2OperationCompleted == null)) {
                this.sharePerspectiveOnDisplay2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsharePerspectiveOnDisplay2OperationCompleted);
            }
            this.InvokeAsync("sharePerspectiveOnDisplay2", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3,
                        arg4,
                        arg5,
                        arg6}, this.sharePerspectiveOnDisplay2OperationCompleted, userState);
        }
        
        private void OnsharePerspectiveOnDisplay2OperationCompleted(object arg) {
            if ((this.sharePerspectiveOnDisplay2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sharePerspectiveOnDisplay2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void sharePerspectiveWithDefaultGeometry(sessionId arg0, objectId arg1, objectId arg2) {
            object[] results = this.Invoke("sharePerspectiveWithDefaultGeometry", new object[] {
                        arg0,
                        arg1,
                        arg2});
        }
        
        /// <remarks/>
        public void sharePerspectiveWithDefaultGeometryAsync(sessionId arg0, objectId arg1, objectId arg2) {
            this.sharePerspectiveWithDefaultGeometryAsync(arg0, arg1, arg2, null);
        }
        
        /// <remarks/>
        public void sharePerspectiveWithDefaultGeometryAsync(sessionId arg0, objectId arg1, objectId arg2, object userState) {
            if ((this.sharePerspectiveWithDefaultGeometryOperationCompleted == null)) {
                this.sharePerspectiveWithDefaultGeometryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsharePerspectiveWithDefaultGeometryOperationCompleted);
            }
            this.InvokeAsync("sharePerspectiveWithDefaultGeometry", new object[] {
                        arg0,
                        arg1,
                        arg2}, this.sharePerspectiveWithDefaultGeometryOperationCompleted, userState);
        }
        
        private void OnsharePerspectiveWithDefaultGeometryOperationCompleted(object arg) {
            if ((this.sharePerspectiveWithDefaultGeometryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sharePerspectiveWithDefaultGeometryCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void startPublishingEvent(sessionId arg0) {
            object[] results = this.Invoke("startPublishingEvent", new object[] {
                        arg0});
        }
        
        /// <remarks/>
        public void startPublishingEventAsync(sessionId arg0) {
            this.startPublishingEventAsync(arg0, null);
        }
        
        /// <remarks/>
        public void startPublishingEventAsync(sessionId arg0, object userState) {
            if ((this.startPublishingEventOperationCompleted == null)) {
                this.startPublishingEventOperationCompleted = new System.Threading.SendOrPostCallback(this.OnstartPublishingEventOperationCompleted);
            }
            this.InvokeAsync("startPublishingEvent", new object[] {
                        arg0}, this.startPublishingEventOperationCompleted, userState);
        }
        
        private void OnstartPublishingEventOperationCompleted(object arg) {
            if ((this.startPublishingEventCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.startPublishingEventCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void startRestore() {
            object[] results = this.Invoke("startRestore", new object[0]);
        }
        
        /// <remarks/>
        public void startRestoreAsync() {
            this.startRestoreAsync(null);
        }
        
        /// <remarks/>
        public void startRestoreAsync(object userState) {
            if ((this.startRestoreOperationCompleted == null)) {
                this.startRestoreOperationCompleted = new System.Threading.SendOrPostCallback(this.OnstartRestoreOperationCompleted);
            }
            this.InvokeAsync("startRestore", new object[0], this.startRestoreOperationCompleted, userState);
        }
        
        private void OnstartRestoreOperationCompleted(object arg) {
            if ((this.startRestoreCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.startRestoreCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public sessionId startSession(string arg0, string arg1) {
            object[] results = this.Invoke("startSession", new object[] {
                        arg0,
                        arg1});
            return ((sessionId)(results[0]));
        }
        
        /// <remarks/>
        public void startSessionAsync(string arg0, string arg1) {
            this.startSessionAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void startSessionAsync(string arg0, string arg1, object userState) {
            if ((this.startSessionOperationCompleted == null)) {
                this.startSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnstartSessionOperationCompleted);
            }
            this.InvokeAsync("startSession", new object[] {
                        arg0,
                        arg1}, this.startSessionOperationCompleted, userState);
        }
        
        private void OnstartSessionOperationCompleted(object arg) {
            if ((this.startSessionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.startSessionCompleted(this, new startSessionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void stopPublishingEvent(sessionId arg0) {
            object[] results = this.Invoke("stopPublishingEvent", new object[] {
                        arg0});
        }
        
        /// <remarks/>
        public void stopPublishingEventAsync(sessionId arg0) {
            this.stopPublishingEventAsync(arg0, null);
        }
        
        /// <remarks/>
        public void stopPublishingEventAsync(sessionId arg0, object userState) {
            if ((this.stopPublishingEventOperationCompleted == null)) {
                this.stopPublishingEventOperationCompleted = new System.Threading.SendOrPostCallback(this.OnstopPublishingEventOperationCompleted);
            }
            this.InvokeAsync("stopPublishingEvent", new object[] {
                        arg0}, this.stopPublishingEventOperationCompleted, userState);
        }
        
        private void OnstopPublishingEventOperationCompleted(object arg) {
            if ((this.stopPublishingEventCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.stopPublishingEventCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAll(sessionId arg0) {
            object[] results = this.Invoke("subscribeAll", new object[] {
                        arg0});
        }
        
        /// <remarks/>
        public void subscribeAllAsync(sessionId arg0) {
            this.subscribeAllAsync(arg0, null);
        }
        
        /// <remarks/>
        public void subscribeAllAsync(sessionId arg0, object userState) {
            if ((this.subscribeAllOperationCompleted == null)) {
                this.subscribeAllOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllOperationCompleted);
            }
            this.InvokeAsync("subscribeAll", new object[] {
                        arg0}, this.subscribeAllOperationCompleted, userState);
        }
        
        private void OnsubscribeAllOperationCompleted(object arg) {
            if ((this.subscribeAllCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeAllCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAllApplications(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            object[] results = this.Invoke("subscribeAllApplications", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void subscribeAllApplicationsAsync(sessionId arg0, string[] arg1) {
            this.subscribeAllApplicationsAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void subscribeAllApplicationsAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.subscribeAllApplicationsOperationCompleted == null)) {
                this.subscribeAllApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllApplicationsOperationCompleted);
            }
            this.InvokeAsync("subscribeAllApplications", new object[] {
                        arg0,
                        arg1}, this.subscribeAllApplicationsOperationCompleted, userState);
        }
        
        private void OnsubscribeAllApplicationsOperationCompleted(object arg) {
            if ((this.subscribeAllApplicationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeAllApplicationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAllConfigurations(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            object[] results = this.Invoke("subscribeAllConfigurations", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void subscribeAllConfigurationsAsync(sessionId arg0, string[] arg1) {
            this.subscribeAllConfigurationsAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void subscribeAllConfigurationsAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.subscribeAllConfigurationsOperationCompleted == null)) {
                this.subscribeAllConfigurationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllConfigurationsOperationCompleted);
            }
            this.InvokeAsync("subscribeAllConfigurations", new object[] {
                        arg0,
                        arg1}, this.subscribeAllConfigurationsOperationCompleted, userState);
        }
        
        private void OnsubscribeAllConfigurationsOperationCompleted(object arg) {
            if ((this.subscribeAllConfigurationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeAllConfigurationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAllDecorators(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            object[] results = this.Invoke("subscribeAllDecorators", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void subscribeAllDecoratorsAsync(sessionId arg0, string[] arg1) {
            this.subscribeAllDecoratorsAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void subscribeAllDecoratorsAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.subscribeAllDecoratorsOperationCompleted == null)) {
                this.subscribeAllDecoratorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllDecoratorsOperationCompleted);
            }
            this.InvokeAsync("subscribeAllDecorators", new object[] {
                        arg0,
                        arg1}, this.subscribeAllDecoratorsOperationCompleted, userState);
        }
        
        private void OnsubscribeAllDecoratorsOperationCompleted(object arg) {
            if ((this.subscribeAllDecoratorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeAllDecoratorsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAllDisplays(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            object[] results = this.Invoke("subscribeAllDisplays", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void subscribeAllDisplaysAsync(sessionId arg0, string[] arg1) {
            this.subscribeAllDisplaysAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void subscribeAllDisplaysAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.subscribeAllDisplaysOperationCompleted == null)) {
                this.subscribeAllDisplaysOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllDisplaysOperationCompleted);
            }
            this.InvokeAsync("subscribeAllDisplays", new object[] {
                        arg0,
                        arg1}, this.subscribeAllDisplaysOperationCompleted, userState);
        }
        
        private void OnsubscribeAllDisplaysOperationCompleted(object arg) {
            if ((this.subscribeAllDisplaysCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeAllDisplaysCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAllDisplets(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            object[] results = this.Invoke("subscribeAllDisplets", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void subscribeAllDispletsAsync(sessionId arg0, string[] arg1) {
            this.subscribeAllDispletsAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void subscribeAllDispletsAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.subscribeAllDispletsOperationCompleted == null)) {
                this.subscribeAllDispletsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllDispletsOperationCompleted);
            }
            this.InvokeAsync("subscribeAllDisplets", new object[] {
                        arg0,
                        arg1}, this.subscribeAllDispletsOperationCompleted, userState);
        }
        
        private void OnsubscribeAllDispletsOperationCompleted(object arg) {
            if ((this.subscribeAllDispletsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeAllDispletsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAllPerspectives(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            object[] results = this.Invoke("subscribeAllPerspectives", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void subscribeAllPerspectivesAsync(sessionId arg0, string[] arg1) {
            this.subscribeAllPerspectivesAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void subscribeAllPerspectivesAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.subscribeAllPerspectivesOperationCompleted == null)) {
                this.subscribeAllPerspectivesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllPerspectivesOperationCompleted);
            }
            this.InvokeAsync("subscribeAllPerspectives", new object[] {
                        arg0,
                        arg1}, this.subscribeAllPerspectivesOperationCompleted, userState);
        }
        
        private void OnsubscribeAllPerspectivesOperationCompleted(object arg) {
            if ((this.subscribeAllPerspectivesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeAllPerspectivesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAllSnapshots(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            object[] results = this.Invoke("subscribeAllSnapshots", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void subscribeAllSnapshotsAsync(sessionId arg0, string[] arg1) {
            this.subscribeAllSnapshotsAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void subscribeAllSnapshotsAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.subscribeAllSnapshotsOperationCompleted == null)) {
                this.subscribeAllSnapshotsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllSnapshotsOperationCompleted);
            }
            this.InvokeAsync("subscribeAllSnapshots", new object[] {
                        arg0,
                        arg1}, this.subscribeAllSnapshotsOperationCompleted, userState);
        }
        
        private void OnsubscribeAllSnapshotsOperationCompleted(object arg) {
            if ((this.subscribeAllSnapshotsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeAllSnapshotsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAllSources(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            object[] results = this.Invoke("subscribeAllSources", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void subscribeAllSourcesAsync(sessionId arg0, string[] arg1) {
            this.subscribeAllSourcesAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void subscribeAllSourcesAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.subscribeAllSourcesOperationCompleted == null)) {
                this.subscribeAllSourcesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllSourcesOperationCompleted);
            }
            this.InvokeAsync("subscribeAllSources", new object[] {
                        arg0,
                        arg1}, this.subscribeAllSourcesOperationCompleted, userState);
        }
        
        private void OnsubscribeAllSourcesOperationCompleted(object arg) {
            if ((this.subscribeAllSourcesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeAllSourcesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAllSquidModeConfigurations(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            object[] results = this.Invoke("subscribeAllSquidModeConfigurations", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void subscribeAllSquidModeConfigurationsAsync(sessionId arg0, string[] arg1) {
            this.subscribeAllSquidModeConfigurationsAsync(arg0, arg1, null);
        }
        
        /// <remarks/>
        public void subscribeAllSquidModeConfigurationsAsync(sessionId arg0, string[] arg1, object userState) {
            if ((this.subscribeAllSquidModeConfigurationsOperationCompleted == null)) {
                this.subscribeAllSquidModeConfigurationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubscribeAllSquidModeConfigurationsOperationCompleted);
            }
            this.InvokeAsync("subscribeAllSquidModeConfigurations", new object[] {
                        arg0,
                        arg1}, this.subscribeAllSquidModeConfigurationsOperationCompleted, userState);
        }
        
        private void OnsubscribeAllSquidModeConfigurationsOperationCompleted(object arg) {
            if ((this.subscribeAllSquidModeConfigurationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.subscribeAllSquidModeConfigurationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void subscribeAllSystemProperties(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] arg1) {
            object[] results = this.Invoke("subscribeAllSystemProperties", new object[] {
                        arg0,
                        arg1});
        }
        
        /// <remarks/>
        public void subscribeAllSystemPropertiesAsync(sessionId arg0, string[] arg1) {
            this.subscribeAllSystemPropertiesAsync(arg0, arg1, null);
        }
    }
}
