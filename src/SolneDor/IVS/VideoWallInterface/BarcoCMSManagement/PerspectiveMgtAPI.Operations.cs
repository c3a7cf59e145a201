namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {

    /// <summary>
    /// The members of the proxy that its other parts name and no part holds: the completion
    /// events of the operations from setPerspectiveWindowDetail to
    /// subscribeAllSquidModeConfigurations, the two completion callbacks the Async methods of
    /// copyGroup and getNGPsInfo hand to InvokeAsync, the check the constructor and Url make, and
    /// the synchronous operations BarcoInterface calls, written as the others are.
    /// </summary>
    public partial class PerspectiveMgtAPI {

        public event setPerspectiveWindowDetailCompletedEventHandler setPerspectiveWindowDetailCompleted;
        public event setPerspectiveWindowsDetailCompletedEventHandler setPerspectiveWindowsDetailCompleted;
        public event setPerspectivesInfoCompletedEventHandler setPerspectivesInfoCompleted;
        public event setPerspectivesInfo2CompletedEventHandler setPerspectivesInfo2Completed;
        public event setProVNCDefaultSettingInfoCompletedEventHandler setProVNCDefaultSettingInfoCompleted;
        public event setRoleInfoCompletedEventHandler setRoleInfoCompleted;
        public event setRolesInfoCompletedEventHandler setRolesInfoCompleted;
        public event setScreenScrapeSourceDetailCompletedEventHandler setScreenScrapeSourceDetailCompleted;
        public event setScreenScrapeSourceDetail2CompletedEventHandler setScreenScrapeSourceDetail2Completed;
        public event setScreenScrapeSourcesDetailCompletedEventHandler setScreenScrapeSourcesDetailCompleted;
        public event setScreenScrapeSourcesDetail2CompletedEventHandler setScreenScrapeSourcesDetail2Completed;
        public event setSidebarDefaultSettingInfoCompletedEventHandler setSidebarDefaultSettingInfoCompleted;
        public event setSnapshotInfoCompletedEventHandler setSnapshotInfoCompleted;
        public event setSnapshotsInfoCompletedEventHandler setSnapshotsInfoCompleted;
        public event setSourceInfoCompletedEventHandler setSourceInfoCompleted;
        public event setSourceInfo2CompletedEventHandler setSourceInfo2Completed;
        public event setSourceNameDecoratorDetailCompletedEventHandler setSourceNameDecoratorDetailCompleted;
        public event setSourceNameDecoratorsDetailCompletedEventHandler setSourceNameDecoratorsDetailCompleted;
        public event setSourceTemplateCompletedEventHandler setSourceTemplateCompleted;
        public event setSourcesInfoCompletedEventHandler setSourcesInfoCompleted;
        public event setSourcesInfo2CompletedEventHandler setSourcesInfo2Completed;
        public event setSquidModeConfigurationInfoCompletedEventHandler setSquidModeConfigurationInfoCompleted;
        public event setSquidModeConfigurationsInfoCompletedEventHandler setSquidModeConfigurationsInfoCompleted;
        public event setStaticTextDecoratorDetailCompletedEventHandler setStaticTextDecoratorDetailCompleted;
        public event setStaticTextDecoratorsDetailCompletedEventHandler setStaticTextDecoratorsDetailCompleted;
        public event setStatusBorderDecoratorDetailCompletedEventHandler setStatusBorderDecoratorDetailCompleted;
        public event setStatusBorderDecoratorsDetailCompletedEventHandler setStatusBorderDecoratorsDetailCompleted;
        public event setStatusImageDecoratorDetailCompletedEventHandler setStatusImageDecoratorDetailCompleted;
        public event setStatusImageDecoratorsDetailCompletedEventHandler setStatusImageDecoratorsDetailCompleted;
        public event setStatusLabelDecoratorDetailCompletedEventHandler setStatusLabelDecoratorDetailCompleted;
        public event setStatusLabelDecoratorsDetailCompletedEventHandler setStatusLabelDecoratorsDetailCompleted;
        public event setSystemPropertiesInfoCompletedEventHandler setSystemPropertiesInfoCompleted;
        public event setSystemPropertyInfoCompletedEventHandler setSystemPropertyInfoCompleted;
        public event setSystemVariableInfoCompletedEventHandler setSystemVariableInfoCompleted;
        public event setSystemVariableInfo2CompletedEventHandler setSystemVariableInfo2Completed;
        public event setSystemVariablesInfoCompletedEventHandler setSystemVariablesInfoCompleted;
        public event setTilerInfoCompletedEventHandler setTilerInfoCompleted;
        public event setTilerInfo2CompletedEventHandler setTilerInfo2Completed;
        public event setTilersInfoCompletedEventHandler setTilersInfoCompleted;
        public event setTilersInfo2CompletedEventHandler setTilersInfo2Completed;
        public event setUserInfoCompletedEventHandler setUserInfoCompleted;
        public event setUsersInfoCompletedEventHandler setUsersInfoCompleted;
        public event setVideoAndAudioDefaultSettingInfoCompletedEventHandler setVideoAndAudioDefaultSettingInfoCompleted;
        public event setVideoSourceDetailCompletedEventHandler setVideoSourceDetailCompleted;
        public event setVideoSourcesDetailCompletedEventHandler setVideoSourcesDetailCompleted;
        public event setWebSourceDetailCompletedEventHandler setWebSourceDetailCompleted;
        public event setWebSourcesDetailCompletedEventHandler setWebSourcesDetailCompleted;
        public event setWindowInfoCompletedEventHandler setWindowInfoCompleted;
        public event setWindowInfo2CompletedEventHandler setWindowInfo2Completed;
        public event setWindowsInfoCompletedEventHandler setWindowsInfoCompleted;
        public event setWindowsInfo2CompletedEventHandler setWindowsInfo2Completed;
        public event shareApplicationOnDisplayCompletedEventHandler shareApplicationOnDisplayCompleted;
        public event shareApplicationOnDisplay2CompletedEventHandler shareApplicationOnDisplay2Completed;
        public event shareApplicationWithDefaultGeometryCompletedEventHandler shareApplicationWithDefaultGeometryCompleted;
        public event sharePerspectiveOnDisplayCompletedEventHandler sharePerspectiveOnDisplayCompleted;
        public event sharePerspectiveOnDisplay2CompletedEventHandler sharePerspectiveOnDisplay2Completed;
        public event sharePerspectiveWithDefaultGeometryCompletedEventHandler sharePerspectiveWithDefaultGeometryCompleted;
        public event startPublishingEventCompletedEventHandler startPublishingEventCompleted;
        public event startRestoreCompletedEventHandler startRestoreCompleted;
        public event startSessionCompletedEventHandler startSessionCompleted;
        public event stopPublishingEventCompletedEventHandler stopPublishingEventCompleted;
        public event subscribeAllCompletedEventHandler subscribeAllCompleted;
        public event subscribeAllApplicationsCompletedEventHandler subscribeAllApplicationsCompleted;
        public event subscribeAllConfigurationsCompletedEventHandler subscribeAllConfigurationsCompleted;
        public event subscribeAllDecoratorsCompletedEventHandler subscribeAllDecoratorsCompleted;
        public event subscribeAllDisplaysCompletedEventHandler subscribeAllDisplaysCompleted;
        public event subscribeAllDispletsCompletedEventHandler subscribeAllDispletsCompleted;
        public event subscribeAllPerspectivesCompletedEventHandler subscribeAllPerspectivesCompleted;
        public event subscribeAllSnapshotsCompletedEventHandler subscribeAllSnapshotsCompleted;
        public event subscribeAllSourcesCompletedEventHandler subscribeAllSourcesCompleted;
        public event subscribeAllSquidModeConfigurationsCompletedEventHandler subscribeAllSquidModeConfigurationsCompleted;

        private void OncopyGroupOperationCompleted(object arg) {
            if ((this.copyGroupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.copyGroupCompleted(this, new copyGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private void OngetNGPsInfoOperationCompleted(object arg) {
            if ((this.getNGPsInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getNGPsInfoCompleted(this, new getNGPsInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// True for an address on this machine at a port of 1024 or above (a service run from
        /// the local file system); only such an address turns on default credentials.
        /// </summary>
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            return ((wsUri.Port >= 1024) && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public objectId copyReadOnlyPerspective(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("copyReadOnlyPerspective", new object[] {
                        arg0,
                        arg1});
            return ((objectId)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public objectId createBorderDecoratorTemplate(sessionId arg0, decoratorInfo arg1, borderDecoratorDetail arg2) {
            object[] results = this.Invoke("createBorderDecoratorTemplate", new object[] {
                        arg0,
                        arg1,
                        arg2});
            return ((objectId)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public objectId createStaticTextDecoratorTemplate(sessionId arg0, decoratorInfo arg1, labelDecoratorDetail arg2, staticTextDecoratorDetail arg3) {
            object[] results = this.Invoke("createStaticTextDecoratorTemplate", new object[] {
                        arg0,
                        arg1,
                        arg2,
                        arg3});
            return ((objectId)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public objectId createVideoSource(sessionId arg0, sourceInfo arg1, videoSourceDetail arg2) {
            object[] results = this.Invoke("createVideoSource", new object[] {
                        arg0,
                        arg1,
                        arg2});
            return ((objectId)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public objectId createWebSource(sessionId arg0, sourceInfo arg1, webSourceDetail arg2) {
            object[] results = this.Invoke("createWebSource", new object[] {
                        arg0,
                        arg1,
                        arg2});
            return ((objectId)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void endSession(sessionId arg0) {
            this.Invoke("endSession", new object[] {
                        arg0});
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public objectId findDecoratorTemplate(sessionId arg0, string arg1) {
            object[] results = this.Invoke("findDecoratorTemplate", new object[] {
                        arg0,
                        arg1});
            return ((objectId)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool forceRemovePerspective(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("forceRemovePerspective", new object[] {
                        arg0,
                        arg1});
            return ((bool)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public bool forceRemoveSource(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("forceRemoveSource", new object[] {
                        arg0,
                        arg1});
            return ((bool)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] getDisplayWindows(sessionId arg0, objectId arg1, bool arg2) {
            object[] results = this.Invoke("getDisplayWindows", new object[] {
                        arg0,
                        arg1,
                        arg2});
            return ((objectId[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public displayInfo[] getDisplaysInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("getDisplaysInfo", new object[] {
                        arg0,
                        arg1});
            return ((displayInfo[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public displetInfo getDispletInfo(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getDispletInfo", new object[] {
                        arg0,
                        arg1});
            return ((displetInfo)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] getDisplets(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getDisplets", new object[] {
                        arg0,
                        arg1});
            return ((objectId[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public displetInfo[] getDispletsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("getDispletsInfo", new object[] {
                        arg0,
                        arg1});
            return ((displetInfo[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public eventInfo[] getEvents(sessionId arg0) {
            object[] results = this.Invoke("getEvents", new object[] {
                        arg0});
            return ((eventInfo[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public perspectiveInfo getPerspectiveInfo(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getPerspectiveInfo", new object[] {
                        arg0,
                        arg1});
            return ((perspectiveInfo)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public perspectiveWindowDetail getPerspectiveWindowDetail(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getPerspectiveWindowDetail", new object[] {
                        arg0,
                        arg1});
            return ((perspectiveWindowDetail)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public perspectiveInfo[] getPerspectivesInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("getPerspectivesInfo", new object[] {
                        arg0,
                        arg1});
            return ((perspectiveInfo[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public screenScrapeSourceDetail getScreenScrapeSourceDetail(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getScreenScrapeSourceDetail", new object[] {
                        arg0,
                        arg1});
            return ((screenScrapeSourceDetail)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public sourceInfo getSourceInfo(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getSourceInfo", new object[] {
                        arg0,
                        arg1});
            return ((sourceInfo)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public sourceInfo[] getSourcesInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("getSourcesInfo", new object[] {
                        arg0,
                        arg1});
            return ((sourceInfo[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public staticTextDecoratorDetail getStaticTextDecoratorDetail(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getStaticTextDecoratorDetail", new object[] {
                        arg0,
                        arg1});
            return ((staticTextDecoratorDetail)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public versionInfo getVersion(sessionId arg0) {
            object[] results = this.Invoke("getVersion", new object[] {
                        arg0});
            return ((versionInfo)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public videoSourceDetail getVideoSourceDetail(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getVideoSourceDetail", new object[] {
                        arg0,
                        arg1});
            return ((videoSourceDetail)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public webSourceDetail getWebSourceDetail(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getWebSourceDetail", new object[] {
                        arg0,
                        arg1});
            return ((webSourceDetail)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("return")]
        public windowInfo getWindowInfo(sessionId arg0, objectId arg1) {
            object[] results = this.Invoke("getWindowInfo", new object[] {
                        arg0,
                        arg1});
            return ((windowInfo)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public windowInfo[] getWindowsInfo(sessionId arg0, [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] objectId[] arg1) {
            object[] results = this.Invoke("getWindowsInfo", new object[] {
                        arg0,
                        arg1});
            return ((windowInfo[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] listDecoratorTemplates(sessionId arg0) {
            object[] results = this.Invoke("listDecoratorTemplates", new object[] {
                        arg0});
            return ((objectId[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] listDisplays(sessionId arg0) {
            object[] results = this.Invoke("listDisplays", new object[] {
                        arg0});
            return ((objectId[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] listPerspectives(sessionId arg0) {
            object[] results = this.Invoke("listPerspectives", new object[] {
                        arg0});
            return ((objectId[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://openapi.cms.barco.com/", ResponseNamespace="http://openapi.cms.barco.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArray("return")]
        [return: System.Xml.Serialization.XmlArrayItem("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public objectId[] listSources(sessionId arg0) {
            object[] results = this.Invoke("listSources", new object[] {
                        arg0});
            return ((objectId[])(results[0]));
        }
    }
}
