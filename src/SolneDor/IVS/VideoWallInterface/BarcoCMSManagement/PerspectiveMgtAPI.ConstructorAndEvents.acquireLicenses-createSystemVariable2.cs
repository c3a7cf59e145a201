/*
 * A SOAP client proxy built on SoapHttpClientProtocol. Its constructor reads the endpoint from
 * application settings and decides whether to send the process's default credentials. The hiding
 * Url and UseDefaultCredentials properties share the useDefaultCredentialsSetExplicitly flag. The
 * constructor clears that flag only when it switched default credentials on by itself, and the Url
 * setter uses it to undo that choice when the endpoint moves off the local file system. Any caller
 * assignment of UseDefaultCredentials sets the flag, so later URL changes leave credentials alone.
 * The rest declares completion events named after the service operations.
 */
namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.Runtime.CompilerServices;
    
    
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// The endpoint is assigned through this class's Url setter rather than base.Url, so the
        /// setter's local-to-remote check also runs once during construction.
        /// </summary>
        public PerspectiveMgtAPI() {
            // The endpoint comes from application settings, so it can change in configuration
            // without rebuilding.
            string urlSetting = SolneDor.IVS.VideoWallInterface.Properties.Settings.Default.SolneDor_IVS_BarcoInterface_BarcoCMSManagement_PerspectiveMgtAPI;
            this.Url = urlSetting;
            // For an endpoint on the local file system, default credentials are switched on
            // automatically. That assignment goes through the hiding setter, which marks the flag
            // as explicit, so the next line must follow it to record that the constructor made
            // this choice; swapping the two lines would leave the flag true and the Url setter
            // would never revoke these credentials.
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                // For any other endpoint the flag is true at once, which disables the Url setter's
                // revocation branch, since the Url setter never writes the flag.
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <summary>
        /// Declared with new, so it hides base.Url: code holding the object through a base-class
        /// reference calls the base property and skips the credential check below.
        /// </summary>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                // All three conditions must hold: the current endpoint is local, default
                // credentials were enabled by the constructor rather than by a caller, and the new
                // endpoint is not local. Example: built with a local URL, UseDefaultCredentials is
                // true and the flag false, so assigning a remote URL turns credentials off, while
                // assigning another local URL leaves them on. The check reads base.Url, so it must
                // run before the assignment below.
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    // Writes the base property directly so the flag stays false. Moving back to a
                    // local URL later does not turn credentials on again, because the current
                    // endpoint is then no longer local.
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        /// <summary>
        /// Also hides the base member; any assignment through this property, true or false, counts
        /// as the caller's own decision.
        /// </summary>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                // From here on the Url setter leaves credentials untouched, whatever endpoints are
                // assigned later.
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <summary>
        /// Each operation has its own event and delegate type, so a handler attached here receives
        /// only this operation's completions. As a field-like event it is null until a handler is
        /// added.
        /// </summary>
        public event acquireLicensesCompletedEventHandler acquireLicensesCompleted;
        
        public event addVideoTemplateURLCompletedEventHandler addVideoTemplateURLCompleted;
        
        public event additionalDispletsForTilerCompletedEventHandler additionalDispletsForTilerCompleted;
        
        public event additionalWindowsForTilerCompletedEventHandler additionalWindowsForTilerCompleted;
        
        public event applyDecoratorToDispletCompletedEventHandler applyDecoratorToDispletCompleted;
        
        public event applyRoleToRecourcesCompletedEventHandler applyRoleToRecourcesCompleted;
        
        public event applySourceTemplateCompletedEventHandler applySourceTemplateCompleted;
        
        public event backupCompletedEventHandler backupCompleted;
        
        public event backupToConfigCompletedEventHandler backupToConfigCompleted;
        
        public event bindCompletedEventHandler bindCompleted;
        
        public event bindAllSystemPropertiesCompletedEventHandler bindAllSystemPropertiesCompleted;
        
        public event bindAllSystemVariablesCompletedEventHandler bindAllSystemVariablesCompleted;
        
        public event bindSessionCompletedEventHandler bindSessionCompleted;
        
        public event bindSystemPropertyCompletedEventHandler bindSystemPropertyCompleted;
        
        public event bringDecoratorForwardCompletedEventHandler bringDecoratorForwardCompleted;
        
        public event bringDecoratorToFrontCompletedEventHandler bringDecoratorToFrontCompleted;
        
        public event bringDispletForwardCompletedEventHandler bringDispletForwardCompleted;
        
        public event bringDispletToFrontCompletedEventHandler bringDispletToFrontCompleted;
        
        public event bringWindowForwardCompletedEventHandler bringWindowForwardCompleted;
        
        public event bringWindowToFrontCompletedEventHandler bringWindowToFrontCompleted;
        
        public event changeUserPasswordCompletedEventHandler changeUserPasswordCompleted;
        
        public event cleanupConfigurationCompletedEventHandler cleanupConfigurationCompleted;

        public event configureSessionTimoutCompletedEventHandler configureSessionTimoutCompleted;
        
        public event copyDecoratorCompletedEventHandler copyDecoratorCompleted;
        
        public event copyDecoratorsCompletedEventHandler copyDecoratorsCompleted;
        
        public event copyDisplayCompletedEventHandler copyDisplayCompleted;
        
        public event copyDisplaysCompletedEventHandler copyDisplaysCompleted;
        
        public event copyGroupCompletedEventHandler copyGroupCompleted;
        
        public event copyGroupsCompletedEventHandler copyGroupsCompleted;
        
        public event copyPerspectiveCompletedEventHandler copyPerspectiveCompleted;
        
        public event copyPerspectivesCompletedEventHandler copyPerspectivesCompleted;
        
        public event copyReadOnlyPerspectiveCompletedEventHandler copyReadOnlyPerspectiveCompleted;
        
        public event copyRoleCompletedEventHandler copyRoleCompleted;
        
        public event copyRolesCompletedEventHandler copyRolesCompleted;
        
        public event copySourceCompletedEventHandler copySourceCompleted;
        
        public event copySourcesCompletedEventHandler copySourcesCompleted;
        
        public event copySystemVariableCompletedEventHandler copySystemVariableCompleted;
        
        public event copySystemVariablesCompletedEventHandler copySystemVariablesCompleted;
        
        public event copyTilerCompletedEventHandler copyTilerCompleted;
        
        public event copyTilersCompletedEventHandler copyTilersCompleted;
        
        public event copyUserCompletedEventHandler copyUserCompleted;
        
        public event createApplicationCompletedEventHandler createApplicationCompleted;
        
        public event createApplicationWindowCompletedEventHandler createApplicationWindowCompleted;
        
        /// <summary>
        /// A numbered variant is a separate event from createApplicationWindowCompleted, so
        /// handlers attached to one are not notified for the other.
        /// </summary>
        public event createApplicationWindow2CompletedEventHandler createApplicationWindow2Completed;
        
        public event createAudioDecoratorTemplateCompletedEventHandler createAudioDecoratorTemplateCompleted;
        
        public event createBorderDecoratorTemplateCompletedEventHandler createBorderDecoratorTemplateCompleted;
        
        public event createDateTimeDecoratorTemplateCompletedEventHandler createDateTimeDecoratorTemplateCompleted;
        
        public event createDisplayCompletedEventHandler createDisplayCompleted;
        
        public event createDisplay2CompletedEventHandler createDisplay2Completed;
        
        public event createDispletCompletedEventHandler createDispletCompleted;
        
        public event createDisplet2CompletedEventHandler createDisplet2Completed;
        
        public event createGroupCompletedEventHandler createGroupCompleted;
        
        public event createLogoDecoratorTemplateCompletedEventHandler createLogoDecoratorTemplateCompleted;
        
        public event createLogoDecoratorTemplate2CompletedEventHandler createLogoDecoratorTemplate2Completed;
        
        public event createMessageCompletedEventHandler createMessageCompleted;
        
        public event createPerspectiveCompletedEventHandler createPerspectiveCompleted;
        
        public event createPerspective2CompletedEventHandler createPerspective2Completed;
        
        public event createPerspectiveWindowCompletedEventHandler createPerspectiveWindowCompleted;
        
        public event createPerspectiveWindow2CompletedEventHandler createPerspectiveWindow2Completed;
        
        public event createRoleCompletedEventHandler createRoleCompleted;
        
        public event createScreenScrapeSourceCompletedEventHandler createScreenScrapeSourceCompleted;
        
        public event createScreenScrapeSource2CompletedEventHandler createScreenScrapeSource2Completed;
        
        public event createSourceNameDecoratorTemplateCompletedEventHandler createSourceNameDecoratorTemplateCompleted;
        
        public event createStaticTextDecoratorTemplateCompletedEventHandler createStaticTextDecoratorTemplateCompleted;
        
        public event createStatusBorderDecoratorTemplateCompletedEventHandler createStatusBorderDecoratorTemplateCompleted;
        
        public event createStatusImageDecoratorTemplateCompletedEventHandler createStatusImageDecoratorTemplateCompleted;
        
        public event createStatusImageDecoratorTemplate2CompletedEventHandler createStatusImageDecoratorTemplate2Completed;
        
        public event createStatusLabelDecoratorTemplateCompletedEventHandler createStatusLabelDecoratorTemplateCompleted;
        
        public event createSystemPropertyCompletedEventHandler createSystemPropertyCompleted;
        
        public event createSystemVariableCompletedEventHandler createSystemVariableCompleted;
        
        /// <summary>
        /// Like the other events, it is subscribed with += on this instance, and its delegate type
        /// fixes the arguments a handler receives.
        /// </summary>
        public event createSystemVariable2CompletedEventHandler createSystemVariable2Completed;
    }
}
