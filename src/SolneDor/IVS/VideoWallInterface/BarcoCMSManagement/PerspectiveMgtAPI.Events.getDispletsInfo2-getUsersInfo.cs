namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public event getDispletsInfo2CompletedEventHandler getDispletsInfo2Completed;
        
        /// <remarks/>
        public event getEventsCompletedEventHandler getEventsCompleted;
        
        /// <remarks/>
        public event getGeneratedPerspectiveNameCompletedEventHandler getGeneratedPerspectiveNameCompleted;
        
        /// <remarks/>
        public event getGroupInfoCompletedEventHandler getGroupInfoCompleted;
        
        /// <remarks/>
        public event getGroupsInfoCompletedEventHandler getGroupsInfoCompleted;
        
        /// <remarks/>
        public event getImageDecoratorDetailCompletedEventHandler getImageDecoratorDetailCompleted;
        
        /// <remarks/>
        public event getImageDecoratorDetail2CompletedEventHandler getImageDecoratorDetail2Completed;
        
        /// <remarks/>
        public event getImageDecoratorsDetailCompletedEventHandler getImageDecoratorsDetailCompleted;
        
        /// <remarks/>
        public event getImageDecoratorsDetail2CompletedEventHandler getImageDecoratorsDetail2Completed;
        
        /// <remarks/>
        public event getImageInfoCompletedEventHandler getImageInfoCompleted;
        
        /// <remarks/>
        public event getImagesInfoCompletedEventHandler getImagesInfoCompleted;
        
        /// <remarks/>
        public event getLabelDecoratorDetailCompletedEventHandler getLabelDecoratorDetailCompleted;
        
        /// <remarks/>
        public event getLabelDecoratorsDetailCompletedEventHandler getLabelDecoratorsDetailCompleted;
        
        /// <remarks/>
        public event getLicenseInfoCompletedEventHandler getLicenseInfoCompleted;
        
        /// <remarks/>
        public event getLoggedInUserCompletedEventHandler getLoggedInUserCompleted;
        
        /// <remarks/>
        public event getLogoDecoratorDetailCompletedEventHandler getLogoDecoratorDetailCompleted;
        
        /// <remarks/>
        public event getLogoDecoratorsDetailCompletedEventHandler getLogoDecoratorsDetailCompleted;
        
        /// <remarks/>
        public event getMessageInfoCompletedEventHandler getMessageInfoCompleted;
        
        /// <remarks/>
        public event getMessagesInfoCompletedEventHandler getMessagesInfoCompleted;
        
        /// <remarks/>
        public event getMiscellaneousDefaultSettingsInfoCompletedEventHandler getMiscellaneousDefaultSettingsInfoCompleted;
        
        /// <remarks/>
        public event getNGPInfoCompletedEventHandler getNGPInfoCompleted;
        
        /// <remarks/>
        public event getNGPsInfoCompletedEventHandler getNGPsInfoCompleted;
        
        /// <remarks/>
        public event getPerspectiveInfoCompletedEventHandler getPerspectiveInfoCompleted;
        
        /// <remarks/>
        public event getPerspectiveInfo2CompletedEventHandler getPerspectiveInfo2Completed;
        
        /// <remarks/>
        public event getPerspectiveWindowDetailCompletedEventHandler getPerspectiveWindowDetailCompleted;
        
        /// <remarks/>
        public event getPerspectiveWindowsDetailCompletedEventHandler getPerspectiveWindowsDetailCompleted;

        /// <remarks/>
        public event getPerspectivesDispletsCompletedEventHandler getPerspectivesDispletsCompleted;

        /// <remarks/>
        public event getPerspectivesInfoCompletedEventHandler getPerspectivesInfoCompleted;
        
        /// <remarks/>
        public event getPerspectivesInfo2CompletedEventHandler getPerspectivesInfo2Completed;
        
        /// <remarks/>
        public event getProVNCDefaultSettingInfoCompletedEventHandler getProVNCDefaultSettingInfoCompleted;
        
        /// <remarks/>
        public event getRoleInfoCompletedEventHandler getRoleInfoCompleted;
        
        /// <remarks/>
        public event getRolesInfoCompletedEventHandler getRolesInfoCompleted;
        
        /// <remarks/>
        public event getScreenScrapeSourceDetailCompletedEventHandler getScreenScrapeSourceDetailCompleted;
        
        /// <remarks/>
        public event getScreenScrapeSourceDetail2CompletedEventHandler getScreenScrapeSourceDetail2Completed;
        
        /// <remarks/>
        public event getScreenScrapeSourcesDetailCompletedEventHandler getScreenScrapeSourcesDetailCompleted;
        
        /// <remarks/>
        public event getScreenScrapeSourcesDetail2CompletedEventHandler getScreenScrapeSourcesDetail2Completed;
        
        /// <remarks/>
        public event getSharedApplicationsCompletedEventHandler getSharedApplicationsCompleted;
        
        /// <remarks/>
        public event getSharedPerspectivesCompletedEventHandler getSharedPerspectivesCompleted;
        
        /// <remarks/>
        public event getSidebarDefaultSettingInfoCompletedEventHandler getSidebarDefaultSettingInfoCompleted;
        
        /// <remarks/>
        public event getSnapshotInfoCompletedEventHandler getSnapshotInfoCompleted;
        
        /// <remarks/>
        public event getSnapshotsCompletedEventHandler getSnapshotsCompleted;
        
        /// <remarks/>
        public event getSnapshotsInfoCompletedEventHandler getSnapshotsInfoCompleted;
        
        /// <remarks/>
        public event getSourceInfoCompletedEventHandler getSourceInfoCompleted;
        
        /// <remarks/>
        public event getSourceInfo2CompletedEventHandler getSourceInfo2Completed;
        
        /// <remarks/>
        public event getSourceNameDecoratorDetailCompletedEventHandler getSourceNameDecoratorDetailCompleted;
        
        /// <remarks/>
        public event getSourceNameDecoratorsDetailCompletedEventHandler getSourceNameDecoratorsDetailCompleted;
        
        /// <remarks/>
        public event getSourcesInfoCompletedEventHandler getSourcesInfoCompleted;
        
        /// <remarks/>
        public event getSourcesInfo2CompletedEventHandler getSourcesInfo2Completed;
        
        /// <remarks/>
        public event getSquidModeConfigurationInfoCompletedEventHandler getSquidModeConfigurationInfoCompleted;
        
        /// <remarks/>
        public event getSquidModeConfigurationsInfoCompletedEventHandler getSquidModeConfigurationsInfoCompleted;
        
        /// <remarks/>
        public event getStaticTextDecoratorDetailCompletedEventHandler getStaticTextDecoratorDetailCompleted;
        
        /// <remarks/>
        public event getStaticTextDecoratorsDetailCompletedEventHandler getStaticTextDecoratorsDetailCompleted;
        
        /// <remarks/>
        public event getStatusBorderDecoratorDetailCompletedEventHandler getStatusBorderDecoratorDetailCompleted;
        
        /// <remarks/>
        public event getStatusBorderDecoratorsDetailCompletedEventHandler getStatusBorderDecoratorsDetailCompleted;
        
        /// <remarks/>
        public event getStatusImageDecoratorDetailCompletedEventHandler getStatusImageDecoratorDetailCompleted;
        
        /// <remarks/>
        public event getStatusImageDecoratorsDetailCompletedEventHandler getStatusImageDecoratorsDetailCompleted;
        
        /// <remarks/>
        public event getStatusLabelDecoratorDetailCompletedEventHandler getStatusLabelDecoratorDetailCompleted;
        
        /// <remarks/>
        public event getStatusLabelDecoratorsDetailCompletedEventHandler getStatusLabelDecoratorsDetailCompleted;
        
        /// <remarks/>
        public event getSystemPropertiesInfoCompletedEventHandler getSystemPropertiesInfoCompleted;
        
        /// <remarks/>
        public event getSystemPropertyInfoCompletedEventHandler getSystemPropertyInfoCompleted;
        
        /// <remarks/>
        public event getSystemVariableInfoCompletedEventHandler getSystemVariableInfoCompleted;
        
        /// <remarks/>
        public event getSystemVariableInfo2CompletedEventHandler getSystemVariableInfo2Completed;
        
        /// <remarks/>
        public event getSystemVariablesInfoCompletedEventHandler getSystemVariablesInfoCompleted;
        
        /// <remarks/>
        public event getSystemVariablesInfo2CompletedEventHandler getSystemVariablesInfo2Completed;
        
        /// <remarks/>
        public event getTilerInfoCompletedEventHandler getTilerInfoCompleted;
        
        /// <remarks/>
        public event getTilerInfo2CompletedEventHandler getTilerInfo2Completed;
        
        /// <remarks/>
        public event getTilersInfoCompletedEventHandler getTilersInfoCompleted;
        
        /// <remarks/>
        public event getTilersInfo2CompletedEventHandler getTilersInfo2Completed;
        
        /// <remarks/>
        public event getUsedNoOfLicensesCompletedEventHandler getUsedNoOfLicensesCompleted;
        
        /// <remarks/>
        public event getUserInfoCompletedEventHandler getUserInfoCompleted;
        
        /// <remarks/>
        public event getUsersInfoCompletedEventHandler getUsersInfoCompleted;
    }
}
