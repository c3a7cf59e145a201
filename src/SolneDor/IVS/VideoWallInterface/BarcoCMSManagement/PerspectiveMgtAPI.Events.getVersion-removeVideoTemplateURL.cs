namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
  using System.Web.Services;
  using System.Diagnostics;
  using System.Xml.Serialization;
  using System.ComponentModel;
  using System.Web.Services.Protocols;
  /// <remarks/>
  public partial class PerspectiveMgtAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
    /// <remarks/>
    public event getVersionCompletedEventHandler getVersionCompleted;

    /// <remarks/>
    public event getVersionInfoCompletedEventHandler getVersionInfoCompleted;

    /// <remarks/>
    public event getVideoAndAudioDefaultSettingInfoCompletedEventHandler getVideoAndAudioDefaultSettingInfoCompleted;

    /// <remarks/>
    public event getVideoSourceDetailCompletedEventHandler getVideoSourceDetailCompleted;

    /// <remarks/>
    public event getVideoSourcesDetailCompletedEventHandler getVideoSourcesDetailCompleted;

    /// <remarks/>
    public event getWebSourceDetailCompletedEventHandler getWebSourceDetailCompleted;

    /// <remarks/>
    public event getWebSourcesDetailCompletedEventHandler getWebSourcesDetailCompleted;

    /// <remarks/>
    public event getWindowInfoCompletedEventHandler getWindowInfoCompleted;

    /// <remarks/>
    public event getWindowInfo2CompletedEventHandler getWindowInfo2Completed;

    /// <remarks/>
    public event getWindowsInfoCompletedEventHandler getWindowsInfoCompleted;

    /// <remarks/>
    public event getWindowsInfo2CompletedEventHandler getWindowsInfo2Completed;

    /// <remarks/>
    public event identifyNGPsCompletedEventHandler identifyNGPsCompleted;

    /// <remarks/>
    public event importFileCompletedEventHandler importFileCompleted;

    /// <remarks/>
    public event isRestoreFinishedCompletedEventHandler isRestoreFinishedCompleted;

    /// <remarks/>
    public event isSystemPropertyBindedCompletedEventHandler isSystemPropertyBindedCompleted;

    /// <remarks/>
    public event isSystemVariableBindedCompletedEventHandler isSystemVariableBindedCompleted;

    /// <remarks/>
    public event isValidControlPanelPasswordCompletedEventHandler isValidControlPanelPasswordCompleted;

    /// <remarks/>
    public event listAllNGPsCompletedEventHandler listAllNGPsCompleted;

    /// <remarks/>
    public event listConfigurationsCompletedEventHandler listConfigurationsCompleted;

    /// <remarks/>
    public event listDecoratorTemplatesCompletedEventHandler listDecoratorTemplatesCompleted;

    /// <remarks/>
    public event listDisplaysCompletedEventHandler listDisplaysCompleted;

    /// <remarks/>
    public event listDisplaysByUserNameCompletedEventHandler listDisplaysByUserNameCompleted;

    /// <remarks/>
    public event listGroupsCompletedEventHandler listGroupsCompleted;

    /// <remarks/>
    public event listMessagesCompletedEventHandler listMessagesCompleted;

    /// <remarks/>
    public event listOfAssociatedDisplaysWithSquidModeConfigsCompletedEventHandler listOfAssociatedDisplaysWithSquidModeConfigsCompleted;

    /// <remarks/>
    public event listOfAssociatedDisplaysWithTilerCompletedEventHandler listOfAssociatedDisplaysWithTilerCompleted;

    /// <remarks/>
    public event listOfAssociatedPerspectivesCompletedEventHandler listOfAssociatedPerspectivesCompleted;

    /// <remarks/>
    public event listOfAssociatedPerspectivesWithTilerCompletedEventHandler listOfAssociatedPerspectivesWithTilerCompleted;

    /// <remarks/>
    public event listOfAssociatedSnapshotsWithTilerCompletedEventHandler listOfAssociatedSnapshotsWithTilerCompleted;

    /// <remarks/>
    public event listOfAssociatedVideoSourcesCompletedEventHandler listOfAssociatedVideoSourcesCompleted;

    /// <remarks/>
    public event listOfSquidModeConfigsCompletedEventHandler listOfSquidModeConfigsCompleted;

    /// <remarks/>
    public event listPerspectivesCompletedEventHandler listPerspectivesCompleted;

    /// <remarks/>
    public event listRolesCompletedEventHandler listRolesCompleted;

    /// <remarks/>
    public event listSessionsByUserNameCompletedEventHandler listSessionsByUserNameCompleted;

    /// <remarks/>
    public event listSourcesCompletedEventHandler listSourcesCompleted;

    /// <remarks/>
    public event listSystemPropertiesCompletedEventHandler listSystemPropertiesCompleted;

    /// <remarks/>
    public event listSystemVariablesCompletedEventHandler listSystemVariablesCompleted;

    /// <remarks/>
    public event listTilersCompletedEventHandler listTilersCompleted;

    /// <remarks/>
    public event listUsersCompletedEventHandler listUsersCompleted;

    /// <remarks/>
    public event listVideoTemplateURLsCompletedEventHandler listVideoTemplateURLsCompleted;

    /// <remarks/>
    public event listofAssociatedSnapshotsCompletedEventHandler listofAssociatedSnapshotsCompleted;

    /// <remarks/>
    public event loadDefaultSnapshotCompletedEventHandler loadDefaultSnapshotCompleted;

    /// <remarks/>
    public event loadSnapshotCompletedEventHandler loadSnapshotCompleted;

    /// <remarks/>
    public event loginCompletedEventHandler loginCompleted;

    /// <remarks/>
    public event loginSystemUserCompletedEventHandler loginSystemUserCompleted;

    /// <remarks/>
    public event markRestoreFinishedCompletedEventHandler markRestoreFinishedCompleted;

    /// <remarks/>
    public event openPerspectiveOnDisplayCompletedEventHandler openPerspectiveOnDisplayCompleted;

    /// <remarks/>
    public event openPerspectiveOnDisplay2CompletedEventHandler openPerspectiveOnDisplay2Completed;

    /// <remarks/>
    public event openPerspectiveWithDefaultGeometryCompletedEventHandler openPerspectiveWithDefaultGeometryCompleted;

    /// <remarks/>
    public event partialImportCompletedEventHandler partialImportCompleted;

    /// <remarks/>
    public event partialRestoreCompletedEventHandler partialRestoreCompleted;

    /// <remarks/>
    public event releaseLicensesCompletedEventHandler releaseLicensesCompleted;

    /// <remarks/>
    public event reloadLicenseCompletedEventHandler reloadLicenseCompleted;

    /// <remarks/>
    public event removeApplicationsFromDisplayCompletedEventHandler removeApplicationsFromDisplayCompleted;

    /// <remarks/>
    public event removeConfigurationCompletedEventHandler removeConfigurationCompleted;

    /// <remarks/>
    public event removeDecoratorTemplateCompletedEventHandler removeDecoratorTemplateCompleted;

    /// <remarks/>
    public event removeDecoratorsCompletedEventHandler removeDecoratorsCompleted;

    /// <remarks/>
    public event removeDisplayCompletedEventHandler removeDisplayCompleted;

    /// <remarks/>
    public event removeDisplayByNameCompletedEventHandler removeDisplayByNameCompleted;

    /// <remarks/>
    public event removeDispletsCompletedEventHandler removeDispletsCompleted;

    /// <remarks/>
    public event removeGroupCompletedEventHandler removeGroupCompleted;

    /// <remarks/>
    public event removeMessageCompletedEventHandler removeMessageCompleted;

    /// <remarks/>
    public event removePerspectiveCompletedEventHandler removePerspectiveCompleted;

    /// <remarks/>
    public event removePerspectiveByNameCompletedEventHandler removePerspectiveByNameCompleted;

    /// <remarks/>
    public event removeRoleCompletedEventHandler removeRoleCompleted;

    /// <remarks/>
    public event removeSnapshotCompletedEventHandler removeSnapshotCompleted;

    /// <remarks/>
    public event removeSourceCompletedEventHandler removeSourceCompleted;

    /// <remarks/>
    public event removeSourcesCompletedEventHandler removeSourcesCompleted;

    /// <remarks/>
    public event removeSystemPropertyCompletedEventHandler removeSystemPropertyCompleted;

    /// <remarks/>
    public event removeSystemVariableCompletedEventHandler removeSystemVariableCompleted;

    /// <remarks/>
    public event removeTilerCompletedEventHandler removeTilerCompleted;

    /// <remarks/>
    public event removeUserCompletedEventHandler removeUserCompleted;

    /// <remarks/>
    public event removeVideoTemplateURLCompletedEventHandler removeVideoTemplateURLCompleted;
  }
}
