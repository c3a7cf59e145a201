/*
 * Declares 72 completion events for one part of a partial SOAP client proxy built on
 * SoapHttpClientProtocol. They cover the remote operations from removeWindowsFromDisplay through
 * setPerspectiveInfo2 in alphabetical order. The file holds no logic: each event only stores the
 * delegates its subscribers attach. Because C# lets only the declaring class raise an event, any
 * code that fires these lives in another part of the same partial class. Code outside the class
 * can only add or remove handlers.
 */
namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    
    
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// This is a field-like event, so its backing delegate is null until the first handler is
        /// added with +=, and it returns to null once every handler is removed with -=. Adding and
        /// removing update the delegate atomically, so subscribing from several threads does not
        /// lose handlers. A handler added after a raise does not see that raise.
        /// </summary>
        public event removeWindowsFromDisplayCompletedEventHandler removeWindowsFromDisplayCompleted;
        
        public event restoreCompletedEventHandler restoreCompleted;
        
        public event saveAsDecoratorTemplateCompletedEventHandler saveAsDecoratorTemplateCompleted;
        
        public event saveAsDispletTemplateCompletedEventHandler saveAsDispletTemplateCompleted;
        
        public event saveAsPerspectiveCompletedEventHandler saveAsPerspectiveCompleted;
        
        public event saveAsTilingInDisplayCompletedEventHandler saveAsTilingInDisplayCompleted;
        
        public event saveAsTilingInPerspectiveCompletedEventHandler saveAsTilingInPerspectiveCompleted;
        
        public event saveAsUserTilingForDisplayCompletedEventHandler saveAsUserTilingForDisplayCompleted;
        
        public event saveAsUserTilingForPerspectiveCompletedEventHandler saveAsUserTilingForPerspectiveCompleted;
        
        public event saveAsUserTilingInDisplayCompletedEventHandler saveAsUserTilingInDisplayCompleted;
        
        /// <summary>
        /// The numbered variant has its own event and its own delegate type, separate from
        /// saveAsUserTilingInDisplayCompleted. A handler on one of them is never invoked for the
        /// other's completion, so code that watches both operations must subscribe to each.
        /// </summary>
        public event saveAsUserTilingInDisplay2CompletedEventHandler saveAsUserTilingInDisplay2Completed;
        
        public event saveAsUserTilingInPerspectiveCompletedEventHandler saveAsUserTilingInPerspectiveCompleted;
        
        public event saveAsUserTilingInPerspective2CompletedEventHandler saveAsUserTilingInPerspective2Completed;
        
        public event saveSnapshotCompletedEventHandler saveSnapshotCompleted;
        
        /// <summary>
        /// The search operations from here through searchUsersCompleted each get a separate event.
        /// A handler that wants results from several searches needs one subscription per event,
        /// each typed to that event's delegate.
        /// </summary>
        public event searchConfigurationsCompletedEventHandler searchConfigurationsCompleted;
        
        public event searchDecoratorsCompletedEventHandler searchDecoratorsCompleted;
        
        public event searchDisplaysCompletedEventHandler searchDisplaysCompleted;
        
        public event searchGroupsCompletedEventHandler searchGroupsCompleted;
        
        public event searchNGPsCompletedEventHandler searchNGPsCompleted;
        
        public event searchPerspectivesCompletedEventHandler searchPerspectivesCompleted;
        
        public event searchRolesCompletedEventHandler searchRolesCompleted;
        
        public event searchSourcesCompletedEventHandler searchSourcesCompleted;
        
        public event searchSystemVariableByTypeCompletedEventHandler searchSystemVariableByTypeCompleted;
        
        public event searchSystemVariablesCompletedEventHandler searchSystemVariablesCompleted;
        
        public event searchTilersCompletedEventHandler searchTilersCompleted;
        
        public event searchUsersCompletedEventHandler searchUsersCompleted;
        
        /// <summary>
        /// The delegate keeps a reference to each subscriber's target object. As long as this proxy
        /// instance lives and the handler is not removed with -=, that subscriber stays reachable.
        /// </summary>
        public event selectSystemVariableInStaticTextDecoratorCompletedEventHandler selectSystemVariableInStaticTextDecoratorCompleted;
        
        public event sendDecoratorBackwardCompletedEventHandler sendDecoratorBackwardCompleted;
        
        public event sendDecoratorToBackCompletedEventHandler sendDecoratorToBackCompleted;
        
        public event sendDispletBackwardCompletedEventHandler sendDispletBackwardCompleted;
        
        public event sendDispletToBackCompletedEventHandler sendDispletToBackCompleted;
        
        public event sendWindowBackwardCompletedEventHandler sendWindowBackwardCompleted;
        
        public event sendWindowToBackCompletedEventHandler sendWindowToBackCompleted;
        
        /// <summary>
        /// Removing a handler with -= takes off only its last matching entry. If the same handler
        /// was added twice, one removal leaves one copy attached, and it still runs once per raise.
        /// </summary>
        public event setActiveRolesCompletedEventHandler setActiveRolesCompleted;
        
        public event setApplicationInfoCompletedEventHandler setApplicationInfoCompleted;
        
        public event setApplicationWindowDetailCompletedEventHandler setApplicationWindowDetailCompleted;
        
        public event setApplicationWindowsDetailCompletedEventHandler setApplicationWindowsDetailCompleted;
        
        public event setApplicationsInfoCompletedEventHandler setApplicationsInfoCompleted;
        
        public event setAudioDecoratorDetailCompletedEventHandler setAudioDecoratorDetailCompleted;
        
        public event setAudioDecoratorsDetailCompletedEventHandler setAudioDecoratorsDetailCompleted;
        
        public event setBorderDecoratorDetailCompletedEventHandler setBorderDecoratorDetailCompleted;
        
        public event setBorderDecoratorsDetailCompletedEventHandler setBorderDecoratorsDetailCompleted;
        
        public event setConfigurationInfoCompletedEventHandler setConfigurationInfoCompleted;
        
        public event setConfigurationsInfoCompletedEventHandler setConfigurationsInfoCompleted;
        
        public event setDateTimeDecoratorDetailCompletedEventHandler setDateTimeDecoratorDetailCompleted;
        
        public event setDateTimeDecoratorsDetailCompletedEventHandler setDateTimeDecoratorsDetailCompleted;
        
        public event setDecoratorInfoCompletedEventHandler setDecoratorInfoCompleted;
        
        public event setDecoratorsInfoCompletedEventHandler setDecoratorsInfoCompleted;
        
        public event setDisplayInfoCompletedEventHandler setDisplayInfoCompleted;
        
        /// <summary>
        /// The singular and plural forms, such as setDisplayInfo and setDisplaysInfo, are separate
        /// events, and so are their numbered forms. All four display-info events here need their
        /// own subscriptions.
        /// </summary>
        public event setDisplayInfo2CompletedEventHandler setDisplayInfo2Completed;
        
        public event setDisplaysInfoCompletedEventHandler setDisplaysInfoCompleted;
        
        public event setDisplaysInfo2CompletedEventHandler setDisplaysInfo2Completed;
        
        public event setDispletInfoCompletedEventHandler setDispletInfoCompleted;
        
        public event setDispletInfo2CompletedEventHandler setDispletInfo2Completed;
        
        public event setDispletsInfoCompletedEventHandler setDispletsInfoCompleted;
        
        public event setDispletsInfo2CompletedEventHandler setDispletsInfo2Completed;
        
        public event setGroupInfoCompletedEventHandler setGroupInfoCompleted;
        
        public event setGroupsInfoCompletedEventHandler setGroupsInfoCompleted;
        
        public event setImageDecoratorDetailCompletedEventHandler setImageDecoratorDetailCompleted;
        
        /// <summary>
        /// The image decorator detail events come in four separate forms: singular or plural, each
        /// with and without the numbered suffix. Subscribing to one of them does not cover the
        /// others.
        /// </summary>
        public event setImageDecoratorDetail2CompletedEventHandler setImageDecoratorDetail2Completed;
        
        public event setImageDecoratorsDetailCompletedEventHandler setImageDecoratorsDetailCompleted;
        
        public event setImageDecoratorsDetail2CompletedEventHandler setImageDecoratorsDetail2Completed;
        
        public event setImageInfoCompletedEventHandler setImageInfoCompleted;
        
        public event setImagesInfoCompletedEventHandler setImagesInfoCompleted;
        
        public event setLabelDecoratorDetailCompletedEventHandler setLabelDecoratorDetailCompleted;
        
        public event setLabelDecoratorsDetailCompletedEventHandler setLabelDecoratorsDetailCompleted;
        
        public event setLicenseInfoCompletedEventHandler setLicenseInfoCompleted;
        
        public event setLogoDecoratorDetailCompletedEventHandler setLogoDecoratorDetailCompleted;
        
        public event setLogoDecoratorsDetailCompletedEventHandler setLogoDecoratorsDetailCompleted;
        
        public event setMiscellaneousDefaultSettingsInfoCompletedEventHandler setMiscellaneousDefaultSettingsInfoCompleted;
        
        public event setPerspectiveInfoCompletedEventHandler setPerspectiveInfoCompleted;
        
        /// <summary>
        /// This is the last event in this part of the class. When more than one handler is
        /// attached, a raise runs them in the order they were added. If one handler throws, the
        /// handlers after it do not run unless the raising code catches the exception.
        /// </summary>
        public event setPerspectiveInfo2CompletedEventHandler setPerspectiveInfo2Completed;
    }
}
