/*
 * Declares the completion events of a SOAP client proxy built on SoapHttpClientProtocol, one event
 * per remote subscribe, unbind, unshare or unsubscribe operation. Each is a field-like C# event:
 * its handler list lives in a hidden delegate field that stays null until a handler is attached.
 * Callers attach handlers with += and detach them with -=, but only code inside PerspectiveMgtAPI
 * can raise them. Each event has its own delegate type, so the handler signature is set per
 * operation.
 */
namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Events are listed in ordinal order of their names, so uppercase sorts before lowercase.
        /// For example, ConfigurationPool comes before Configurations because P sorts ahead of s.
        /// Keeping a new event at its sorted position keeps the list searchable.
        /// </summary>
        public event subscribeAllSystemPropertiesCompletedEventHandler subscribeAllSystemPropertiesCompleted;

        /// <summary>
        /// Adding and removing handlers goes through the accessors C# supplies for field-like
        /// events, which update the delegate field atomically. Handlers attached from several
        /// threads at once are therefore not lost.
        /// </summary>
        public event subscribeAllSystemVariablesCompletedEventHandler subscribeAllSystemVariablesCompleted;

        public event subscribeAllTilersCompletedEventHandler subscribeAllTilersCompleted;

        /// <summary>
        /// The All events and the per-kind events are separate. A handler attached to
        /// subscribeAllWindowsCompleted is never called when subscribeWindowCompleted or
        /// subscribeWindowsCompleted is raised.
        /// </summary>
        public event subscribeAllWindowsCompletedEventHandler subscribeAllWindowsCompleted;

        public event subscribeApplicationCompletedEventHandler subscribeApplicationCompleted;

        public event subscribeApplicationsCompletedEventHandler subscribeApplicationsCompleted;

        public event subscribeConfigurationCompletedEventHandler subscribeConfigurationCompleted;

        /// <summary>
        /// Singular, plural and Pool names such as Configuration, ConfigurationPool and
        /// Configurations are three unrelated events, each with its own delegate list. A caller who
        /// needs all three must attach to each one.
        /// </summary>
        public event subscribeConfigurationPoolCompletedEventHandler subscribeConfigurationPoolCompleted;

        public event subscribeConfigurationsCompletedEventHandler subscribeConfigurationsCompleted;

        public event subscribeDecoratorCompletedEventHandler subscribeDecoratorCompleted;

        public event subscribeDecoratorTemplatePoolCompletedEventHandler subscribeDecoratorTemplatePoolCompleted;

        public event subscribeDecoratorsCompletedEventHandler subscribeDecoratorsCompleted;

        public event subscribeDisplayCompletedEventHandler subscribeDisplayCompleted;

        public event subscribeDisplayPoolCompletedEventHandler subscribeDisplayPoolCompleted;

        public event subscribeDisplaysCompletedEventHandler subscribeDisplaysCompleted;

        /// <summary>
        /// When several handlers are attached, raising the event runs them in the order they were
        /// added. An exception thrown by one handler stops the handlers after it.
        /// </summary>
        public event subscribeDispletCompletedEventHandler subscribeDispletCompleted;

        public event subscribeDispletsCompletedEventHandler subscribeDispletsCompleted;

        public event subscribeMessagePoolCompletedEventHandler subscribeMessagePoolCompleted;

        /// <summary>
        /// The four DefaultSetting events, MiscellaneousDefaultSetting, ProVNCDefaultSetting,
        /// SidebarDefaultSetting and VideoAudioDefaultSetting, each have a single form with no
        /// plural or Pool counterpart.
        /// </summary>
        public event subscribeMiscellaneousDefaultSettingCompletedEventHandler subscribeMiscellaneousDefaultSettingCompleted;

        public event subscribePerspectiveCompletedEventHandler subscribePerspectiveCompleted;

        public event subscribePerspectivePoolCompletedEventHandler subscribePerspectivePoolCompleted;

        public event subscribePerspectivesCompletedEventHandler subscribePerspectivesCompleted;

        public event subscribeProVNCDefaultSettingCompletedEventHandler subscribeProVNCDefaultSettingCompleted;

        public event subscribeSidebarDefaultSettingCompletedEventHandler subscribeSidebarDefaultSettingCompleted;

        public event subscribeSourceCompletedEventHandler subscribeSourceCompleted;

        public event subscribeSourcePoolCompletedEventHandler subscribeSourcePoolCompleted;

        public event subscribeSourcesCompletedEventHandler subscribeSourcesCompleted;

        public event subscribeSquidModeConfigurationCompletedEventHandler subscribeSquidModeConfigurationCompleted;

        public event subscribeSquidModeConfigurationsCompletedEventHandler subscribeSquidModeConfigurationsCompleted;

        /// <summary>
        /// subscribeSystemCompleted is separate from the SystemProperty and SystemVariable events
        /// that follow it. Attaching to it does not cover those.
        /// </summary>
        public event subscribeSystemCompletedEventHandler subscribeSystemCompleted;

        public event subscribeSystemPropertyCompletedEventHandler subscribeSystemPropertyCompleted;

        public event subscribeSystemPropertyPoolCompletedEventHandler subscribeSystemPropertyPoolCompleted;

        public event subscribeSystemVariableCompletedEventHandler subscribeSystemVariableCompleted;

        public event subscribeSystemVariablePoolCompletedEventHandler subscribeSystemVariablePoolCompleted;

        public event subscribeSystemVariablesCompletedEventHandler subscribeSystemVariablesCompleted;

        /// <summary>
        /// Adding the same handler twice makes it run twice per raise and takes two removals to
        /// clear. Removing a handler that was never added leaves the list unchanged.
        /// </summary>
        public event subscribeTilerCompletedEventHandler subscribeTilerCompleted;

        public event subscribeTilerPoolCompletedEventHandler subscribeTilerPoolCompleted;

        public event subscribeTilersCompletedEventHandler subscribeTilersCompleted;

        public event subscribeVideoAudioDefaultSettingCompletedEventHandler subscribeVideoAudioDefaultSettingCompleted;

        public event subscribeWindowCompletedEventHandler subscribeWindowCompleted;

        public event subscribeWindowsCompletedEventHandler subscribeWindowsCompleted;

        /// <summary>
        /// The unbind group has four events: unbind, unbindAllSystemProperties,
        /// unbindAllSystemVariables and unbindSystemProperty. unbindCompleted is its own event and
        /// does not fire with the other three.
        /// </summary>
        public event unbindCompletedEventHandler unbindCompleted;

        public event unbindAllSystemPropertiesCompletedEventHandler unbindAllSystemPropertiesCompleted;

        public event unbindAllSystemVariablesCompletedEventHandler unbindAllSystemVariablesCompleted;

        public event unbindSystemPropertyCompletedEventHandler unbindSystemPropertyCompleted;

        /// <summary>
        /// The unshare events come in All and single forms for applications and perspectives, four
        /// events in total, each with its own handler list.
        /// </summary>
        public event unshareAllApplicationsFromDisplayCompletedEventHandler unshareAllApplicationsFromDisplayCompleted;

        public event unshareAllPerspectivesFromDisplayCompletedEventHandler unshareAllPerspectivesFromDisplayCompleted;

        public event unshareApplicationFromDisplayCompletedEventHandler unshareApplicationFromDisplayCompleted;

        public event unsharePerspectiveFromDisplayCompletedEventHandler unsharePerspectiveFromDisplayCompleted;

        /// <summary>
        /// unsubscribeAllCompleted is distinct from every unsubscribeAll&lt;Kind&gt;Completed event
        /// below it, so a handler on it is not called when one of those per-kind events is raised.
        /// </summary>
        public event unsubscribeAllCompletedEventHandler unsubscribeAllCompleted;

        public event unsubscribeAllApplicationsCompletedEventHandler unsubscribeAllApplicationsCompleted;

        public event unsubscribeAllConfigurationsCompletedEventHandler unsubscribeAllConfigurationsCompleted;

        public event unsubscribeAllDecoratorsCompletedEventHandler unsubscribeAllDecoratorsCompleted;

        public event unsubscribeAllDisplaysCompletedEventHandler unsubscribeAllDisplaysCompleted;

        public event unsubscribeAllDispletsCompletedEventHandler unsubscribeAllDispletsCompleted;

        public event unsubscribeAllPerspectivesCompletedEventHandler unsubscribeAllPerspectivesCompleted;

        public event unsubscribeAllSnapshotsCompletedEventHandler unsubscribeAllSnapshotsCompleted;

        public event unsubscribeAllSourcesCompletedEventHandler unsubscribeAllSourcesCompleted;

        public event unsubscribeAllSquidModeConfigurationsCompletedEventHandler unsubscribeAllSquidModeConfigurationsCompleted;

        public event unsubscribeAllSystemPropertiesCompletedEventHandler unsubscribeAllSystemPropertiesCompleted;

        public event unsubscribeAllSystemVariablesCompletedEventHandler unsubscribeAllSystemVariablesCompleted;

        public event unsubscribeAllTilersCompletedEventHandler unsubscribeAllTilersCompleted;

        public event unsubscribeAllWindowsCompletedEventHandler unsubscribeAllWindowsCompleted;

        /// <summary>
        /// As with the subscribe events, the singular, plural and Pool unsubscribe events are
        /// separate, so each needs its own handler.
        /// </summary>
        public event unsubscribeApplicationCompletedEventHandler unsubscribeApplicationCompleted;

        public event unsubscribeApplicationsCompletedEventHandler unsubscribeApplicationsCompleted;

        public event unsubscribeConfigurationCompletedEventHandler unsubscribeConfigurationCompleted;

        public event unsubscribeConfigurationPoolCompletedEventHandler unsubscribeConfigurationPoolCompleted;

        public event unsubscribeConfigurationsCompletedEventHandler unsubscribeConfigurationsCompleted;

        public event unsubscribeDecoratorCompletedEventHandler unsubscribeDecoratorCompleted;

        public event unsubscribeDecoratorTemplatePoolCompletedEventHandler unsubscribeDecoratorTemplatePoolCompleted;

        /// <summary>
        /// A handler object stays reachable from this proxy for as long as it is attached.
        /// Detaching with -= lets the proxy drop that reference.
        /// </summary>
        public event unsubscribeDecoratorsCompletedEventHandler unsubscribeDecoratorsCompleted;
    }
}
