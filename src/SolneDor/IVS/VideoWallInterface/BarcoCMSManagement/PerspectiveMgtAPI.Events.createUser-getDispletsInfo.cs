/*
 * Declares public events on the partial PerspectiveMgtAPI class, which derives from
 * SoapHttpClientProtocol and so acts as a SOAP-over-HTTP client. There is one event per delegate
 * type, ordered by name from createUserCompleted to getDispletsInfoCompleted. Each is a field-like
 * event: code outside the class can only attach or detach handlers, and only code inside
 * PerspectiveMgtAPI, in any of its partial declarations, can raise it. No event shares state with
 * another, since each keeps its own handler list. Any other partial declaration of this class must
 * name the same base class or none.
 */
namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Until a first handler is attached, this event's delegate is null, as with every event
        /// here. Code inside the class that raises it must check for null first, or the call throws
        /// NullReferenceException.
        /// </summary>
        public event createUserCompletedEventHandler createUserCompleted;

        public event createVideoSourceCompletedEventHandler createVideoSourceCompleted;

        /// <summary>
        /// This is a separate member with its own delegate type, not an overload of
        /// createVideoSourceCompleted. A handler attached to one is never called for the other. The
        /// same split holds for the createWebSource2, fetchTiling2, getDisplayInfo2,
        /// getDisplaysInfo2 and getDispletInfo2 events.
        /// </summary>
        public event createVideoSource2CompletedEventHandler createVideoSource2Completed;

        public event createWebSourceCompletedEventHandler createWebSourceCompleted;

        public event createWebSource2CompletedEventHandler createWebSource2Completed;

        public event endSessionCompletedEventHandler endSessionCompleted;

        public event fetchTilingCompletedEventHandler fetchTilingCompleted;

        public event fetchTiling2CompletedEventHandler fetchTiling2Completed;

        /// <summary>
        /// findBindingsCompleted and findSystemPropertyBindingsCompleted are distinct events
        /// despite the shared word in their names. Each delivers only to its own subscribers.
        /// </summary>
        public event findBindingsCompletedEventHandler findBindingsCompleted;
        
        public event findConfigurationCompletedEventHandler findConfigurationCompleted;

        public event findDecoratorTemplateCompletedEventHandler findDecoratorTemplateCompleted;
        
        public event findDisplayCompletedEventHandler findDisplayCompleted;
        
        public event findDisplayByComputerNameCompletedEventHandler findDisplayByComputerNameCompleted;
        
        public event findGroupCompletedEventHandler findGroupCompleted;
        
        public event findNGPCompletedEventHandler findNGPCompleted;
        
        public event findPerspectiveCompletedEventHandler findPerspectiveCompleted;
        
        public event findRoleCompletedEventHandler findRoleCompleted;
        
        public event findSourceCompletedEventHandler findSourceCompleted;
        
        public event findSystemPropertyCompletedEventHandler findSystemPropertyCompleted;
        
        public event findSystemPropertyBindingsCompletedEventHandler findSystemPropertyBindingsCompleted;
        
        public event findSystemPropertyByNameCompletedEventHandler findSystemPropertyByNameCompleted;
        
        public event findSystemVariableCompletedEventHandler findSystemVariableCompleted;
        
        public event findSystemVariableByPropertyNameCompletedEventHandler findSystemVariableByPropertyNameCompleted;
        
        public event findTilerCompletedEventHandler findTilerCompleted;
        
        public event findUserCompletedEventHandler findUserCompleted;
        
        /// <summary>
        /// Every forceRemove event comes in a singular and a plural form, for example Application
        /// and Applications. These are independent events, so code that must react to both has to
        /// subscribe to each one.
        /// </summary>
        public event forceRemoveApplicationCompletedEventHandler forceRemoveApplicationCompleted;
        
        public event forceRemoveApplicationsCompletedEventHandler forceRemoveApplicationsCompleted;
        
        public event forceRemoveGroupCompletedEventHandler forceRemoveGroupCompleted;
        
        public event forceRemoveGroupsCompletedEventHandler forceRemoveGroupsCompleted;
        
        public event forceRemovePerspectiveCompletedEventHandler forceRemovePerspectiveCompleted;
        
        public event forceRemovePerspectivesCompletedEventHandler forceRemovePerspectivesCompleted;
        
        public event forceRemoveRoleCompletedEventHandler forceRemoveRoleCompleted;
        
        public event forceRemoveRolesCompletedEventHandler forceRemoveRolesCompleted;
        
        public event forceRemoveSourceCompletedEventHandler forceRemoveSourceCompleted;
        
        public event forceRemoveSourcesCompletedEventHandler forceRemoveSourcesCompleted;
        
        public event forceRemoveSystemVariableCompletedEventHandler forceRemoveSystemVariableCompleted;
        
        public event forceRemoveSystemVariablesCompletedEventHandler forceRemoveSystemVariablesCompleted;
        
        public event forceRemoveTilerCompletedEventHandler forceRemoveTilerCompleted;
        
        public event forceRemoveTilersCompletedEventHandler forceRemoveTilersCompleted;
        
        public event forceRemoveUserCompletedEventHandler forceRemoveUserCompleted;
        
        public event forceRemoveUsersCompletedEventHandler forceRemoveUsersCompleted;
        
        /// <summary>
        /// Attaching the same handler twice makes it run twice each time the event is raised.
        /// Detaching removes one occurrence, and detaching a handler that was never attached does
        /// nothing.
        /// </summary>
        public event getActiveRolesCompletedEventHandler getActiveRolesCompleted;
        
        public event getAllDisplaysApplicationCompletedEventHandler getAllDisplaysApplicationCompleted;
        
        public event getAllDisplaysPerspectivesCompletedEventHandler getAllDisplaysPerspectivesCompleted;
        
        public event getApplicationInfoCompletedEventHandler getApplicationInfoCompleted;
        
        public event getApplicationWindowDetailCompletedEventHandler getApplicationWindowDetailCompleted;
        
        public event getApplicationWindowsDetailCompletedEventHandler getApplicationWindowsDetailCompleted;
        
        /// <summary>
        /// getApplicationsCompleted and getApplicationsInfoCompleted are two events with different
        /// delegate types. Their handlers are not interchangeable unless the delegate signatures
        /// match.
        /// </summary>
        public event getApplicationsCompletedEventHandler getApplicationsCompleted;
        
        public event getApplicationsInfoCompletedEventHandler getApplicationsInfoCompleted;
        
        public event getAudioDecoratorDetailCompletedEventHandler getAudioDecoratorDetailCompleted;
        
        public event getAudioDecoratorsDetailCompletedEventHandler getAudioDecoratorsDetailCompleted;
        
        public event getBorderDecoratorDetailCompletedEventHandler getBorderDecoratorDetailCompleted;
        
        public event getBorderDecoratorsDetailCompletedEventHandler getBorderDecoratorsDetailCompleted;
        
        public event getConfigurationInfoCompletedEventHandler getConfigurationInfoCompleted;
        
        public event getConfigurationsInfoCompletedEventHandler getConfigurationsInfoCompleted;
        
        public event getDateTimeDecoratorDetailCompletedEventHandler getDateTimeDecoratorDetailCompleted;
        
        public event getDateTimeDecoratorsDetailCompletedEventHandler getDateTimeDecoratorsDetailCompleted;
        
        public event getDecoratorInfoCompletedEventHandler getDecoratorInfoCompleted;
        
        public event getDecoratorsCompletedEventHandler getDecoratorsCompleted;
        
        public event getDecoratorsInfoCompletedEventHandler getDecoratorsInfoCompleted;
        
        /// <summary>
        /// When an event with several handlers is raised, the handlers run one after another in the
        /// order they were attached. If one throws, the handlers after it do not run for that
        /// raise.
        /// </summary>
        public event getDisplayInfoCompletedEventHandler getDisplayInfoCompleted;
        
        public event getDisplayInfo2CompletedEventHandler getDisplayInfo2Completed;
        
        public event getDisplayWindowsCompletedEventHandler getDisplayWindowsCompleted;
        
        public event getDisplaysInfoCompletedEventHandler getDisplaysInfoCompleted;
        
        public event getDisplaysInfo2CompletedEventHandler getDisplaysInfo2Completed;
        
        /// <summary>
        /// A handler can be attached to this event or any other in the class at any time. It
        /// receives only raises that happen after it was attached.
        /// </summary>
        public event getDisplaysSnapshotsCompletedEventHandler getDisplaysSnapshotsCompleted;
        
        public event getDisplaysUserNameCompletedEventHandler getDisplaysUserNameCompleted;
        
        public event getDisplaysWindowsCompletedEventHandler getDisplaysWindowsCompleted;
        
        public event getDispletInfoCompletedEventHandler getDispletInfoCompleted;
        
        public event getDispletInfo2CompletedEventHandler getDispletInfo2Completed;

        public event getDispletsCompletedEventHandler getDispletsCompleted;
        
        public event getDispletsDecoratorsCompletedEventHandler getDispletsDecoratorsCompleted;
        
        /// <summary>
        /// getDispletsInfoCompleted is the last event in the sequence. It is separate from
        /// getDispletInfoCompleted and getDispletInfo2Completed, and each of the three keeps its
        /// own handler list.
        /// </summary>
        public event getDispletsInfoCompletedEventHandler getDispletsInfoCompleted;
    }
}
