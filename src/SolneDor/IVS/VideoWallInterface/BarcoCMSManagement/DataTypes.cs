namespace SolneDor.IVS.VideoWallInterface.BarcoCMSManagement {
    using System.Xml.Schema;
    using System.Xml.Serialization;

    // The data types of the controller's interface, in its namespace with unqualified members as
    // the operations' parts are. The members are those BarcoInterface reads and writes; the
    // types that only the signatures of operations nobody calls name carry none.

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class objectId {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int id;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class sessionId {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int id;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class versionInfo {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string buildInfo;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class eventInfo {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string eventName;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string[] values;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class sourceInfo {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public objectId sourceId;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string name;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string tags;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string type;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string timezone;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string description;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool online;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool acknowledged;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int width;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int height;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class screenScrapeSourceDetail {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string host;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string password;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int port;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string targetType;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string windowTitle;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int desktopIdent;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int updateInterval;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool manualUpdateMode;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int x;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int y;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int width;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int height;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class videoSourceDetail {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string url;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class webSourceDetail {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string url;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class perspectiveInfo {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public objectId perspectiveId;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string name;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string tags;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool readOnly;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class displetInfo {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public objectId displetId;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public objectId sourceId;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string name;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int x;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int y;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int width;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int height;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int parentPerspectiveID;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class displayInfo {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public objectId displayId;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string name;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string computerName;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string tags;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool acknowledged;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool online;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool displayWall;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int moduleX;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int moduleY;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int xModuleResolution;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int yModuleResolution;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int width;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int height;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class windowInfo {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public objectId windowId;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string type;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int x;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int y;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int width;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int height;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class perspectiveWindowDetail {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public objectId displayPerspectiveId;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class decoratorInfo {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public objectId decoratorId;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string name;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string tags;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string type;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class borderDecoratorDetail {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool blinking;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int color;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int blinkingColor;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int blinkingPeriod;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int separatorWidth;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int width;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class labelDecoratorDetail {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int textColor;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int fontSize;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class staticTextDecoratorDetail {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string text;
    }

    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class applicationInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class applicationWindowDetail {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class audioDecoratorDetail {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class configurationInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class dateTimeDecoratorDetail {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class dimension2D {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class displayInfo2 {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class displetInfo2 {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class groupInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class imageDecoratorDetail {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class imageDecoratorDetail2 {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class imageInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class licenseInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class logoDecoratorDetail {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class messageInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class miscellaneousDefaultSettingsInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class ngpInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class objectSystemPropertiesInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class objectSystemVariablesInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class perspectiveInfo2 {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class point2D {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class proVNCDefaultSettingsInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class rectangularShape {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class roleInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class roleResourcesDetail {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class screenScrapeSourceDetail2 {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class sidebarDefaultSettingInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class snapshotInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class sourceInfo2 {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class sourceNameDecoratorDetail {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class squidModeConfigurationInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class statusBorderDecoratorDetail {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class statusImageDecoratorDetail {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class statusLabelDecoratorDetail {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class systemPropertyInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class systemVariableInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class tilerInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class tilerInfo2 {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class userInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class videoAndAudioDefaultSettingsInfo {
    }
    [XmlType(Namespace="http://openapi.cms.barco.com/")]
    public partial class windowInfo2 {
    }
}
