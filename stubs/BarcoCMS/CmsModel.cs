// STAND-IN: the controller-A stand-in's state and operations (see CmsServer.cs for the wire
// format). Every object has an ID from one counter; its info members and its detail members
// (a source's URL or capture settings, a decorator's border, label and text settings, a
// perspective's size, a window's display and perspective) are kept as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace BarcoCMS
{
    /// <summary> One controller object. </summary>
    public class CmsObject
    {
        public int Id;
        /// <summary> display, window, perspective, displet, source, template or decorator. </summary>
        public string Kind;
        public Dictionary<string, string> Info = new Dictionary<string, string>();
        public Dictionary<string, string> Detail = new Dictionary<string, string>();
        /// <summary> A perspective's displets, a displet's decorators. </summary>
        public List<int> Children = new List<int>();

        public string this[string member]
        {
            get
            {
                string value;
                return Info.TryGetValue(member, out value) ? value : null;
            }
        }
    }

    public class CmsSession
    {
        public int Id;
        public HashSet<string> Subscribed = new HashSet<string>();
        public bool Publishing;
        public List<KeyValuePair<string, string[]>> Events = new List<KeyValuePair<string, string[]>>();
    }

    public class CmsModel
    {
        // The members of each record type in the order the client's types declare them; an
        // objectId member is marked with '@'.
        private static readonly Dictionary<string, string[]> Members = new Dictionary<string, string[]>
        {
            { "sourceInfo", new[] { "@sourceId", "name", "tags", "type", "timezone", "description", "online", "acknowledged", "width", "height" } },
            { "screenScrapeSourceDetail", new[] { "host", "password", "port", "targetType", "windowTitle", "desktopIdent", "updateInterval", "manualUpdateMode", "x", "y", "width", "height" } },
            { "urlDetail", new[] { "url" } },
            { "perspectiveInfo", new[] { "@perspectiveId", "name", "tags", "readOnly" } },
            { "displetInfo", new[] { "@displetId", "@sourceId", "name", "x", "y", "width", "height", "parentPerspectiveID" } },
            { "displayInfo", new[] { "@displayId", "name", "computerName", "tags", "acknowledged", "online", "displayWall", "moduleX", "moduleY", "xModuleResolution", "yModuleResolution", "width", "height" } },
            { "windowInfo", new[] { "@windowId", "type", "x", "y", "width", "height" } },
            { "decoratorInfo", new[] { "@decoratorId", "name", "tags", "type" } },
            { "borderDecoratorDetail", new[] { "blinking", "color", "blinkingColor", "blinkingPeriod", "separatorWidth", "width" } },
            { "labelDecoratorDetail", new[] { "textColor", "fontSize" } },
            { "staticTextDecoratorDetail", new[] { "text" } },
        };

        private readonly object _lock = new object();
        private int _nextId = 1;
        private readonly Dictionary<int, CmsObject> _objects = new Dictionary<int, CmsObject>();
        private readonly Dictionary<int, CmsSession> _sessions = new Dictionary<int, CmsSession>();

        public CmsModel()
        {
            CmsObject border = add("template", "decoratorId");
            border.Info["name"] = "Border";
            border.Info["type"] = "BorderDecorator";
            setAll(border.Detail, "blinking=false color=16777215 blinkingColor=0 blinkingPeriod=1 separatorWidth=0 width=2");
            CmsObject text = add("template", "decoratorId");
            text.Info["name"] = "Text";
            text.Info["type"] = "StaticTextDecorator";
            setAll(text.Detail, "textColor=16777215 fontSize=12 text=");
        }

        /// <summary> The objects of one kind, for tests and the console. </summary>
        public List<CmsObject> Objects(string kind)
        {
            lock (_lock)
                return _objects.Values.Where(o => o.Kind == kind).OrderBy(o => o.Id).ToList();
        }

        /// <summary> The number of getEvents calls so far. </summary>
        public int EventFetches;

        public CmsObject Find(int id)
        {
            lock (_lock)
            {
                CmsObject o;
                return _objects.TryGetValue(id, out o) ? o : null;
            }
        }

        public string List()
        {
            StringBuilder text = new StringBuilder();
            lock (_lock)
            {
                foreach (CmsObject o in _objects.Values.OrderBy(o => o.Id))
                {
                    text.AppendFormat("{0} {1}", o.Id, o.Kind);
                    foreach (KeyValuePair<string, string> m in o.Info.Concat(o.Detail))
                        text.AppendFormat(" {0}={1}", m.Key, m.Value);
                    if (o.Children.Count > 0)
                        text.Append(" [" + string.Join(",", o.Children) + "]");
                    text.AppendLine();
                }
            }
            return text.ToString().TrimEnd();
        }

        /// <summary> The wall operator puts another source on a displet. </summary>
        public void SetDispletSourceAtWall(int displet, int source)
        {
            lock (_lock)
            {
                get(displet, "displet").Info["sourceId"] = get(source, "source").Id.ToString();
                displetChanged(_objects[displet], "source");
            }
        }

        /// <summary> Runs one operation and returns its return element (null for void). </summary>
        public XElement Invoke(string op, XElement[] a)
        {
            lock (_lock)
            {
                if (op == "startSession")
                {
                    CmsSession started = new CmsSession { Id = _nextId++ };
                    _sessions.Add(started.Id, started);
                    return retId(started.Id);
                }
                CmsSession session;
                if (a.Length == 0 || !_sessions.TryGetValue(id(a[0]), out session))
                    throw new CmsFault("Invalid session");
                switch (op)
                {
                    case "endSession":
                        _sessions.Remove(session.Id);
                        return null;
                    case "getVersion":
                        return ret(new XElement("buildInfo", "stand-in 1.0"));
                    case "subscribeAllDisplets":
                    case "subscribeAllDisplays":
                        foreach (XElement name in a[1].Elements())
                            session.Subscribed.Add(name.Value);
                        return null;
                    case "startPublishingEvent":
                        session.Publishing = true;
                        return null;
                    case "getEvents":
                        EventFetches++;
                        XElement events = ret(session.Events.Select(e => new XElement("item", new XElement("eventName", e.Key),
                            e.Value.Select(v => new XElement("values", v)))));
                        session.Events.Clear();
                        return events;

                    case "listDisplays": return retIds(Objects("display"));
                    case "listPerspectives": return retIds(Objects("perspective"));
                    case "listSources": return retIds(Objects("source"));
                    case "listDecoratorTemplates": return retIds(Objects("template"));
                    case "getDisplaysInfo": return retInfos(a[1], "display", "displayInfo");
                    case "getPerspectivesInfo": return retInfos(a[1], "perspective", "perspectiveInfo");
                    case "getSourcesInfo": return retInfos(a[1], "source", "sourceInfo");
                    case "getDispletsInfo": return retInfos(a[1], "displet", "displetInfo");
                    case "getWindowsInfo": return retInfos(a[1], "window", "windowInfo");
                    case "getDecoratorsInfo": return retInfos(a[1], null, "decoratorInfo");
                    case "getDisplayInfo": return retInfo(get(id(a[1]), "display").Info, "displayInfo");
                    case "getPerspectiveInfo": return retInfo(get(id(a[1]), "perspective").Info, "perspectiveInfo");
                    case "getSourceInfo": return retInfo(get(id(a[1]), "source").Info, "sourceInfo");
                    case "getDispletInfo": return retInfo(get(id(a[1]), "displet").Info, "displetInfo");
                    case "getWindowInfo": return retInfo(get(id(a[1]), "window").Info, "windowInfo");
                    case "getDecoratorInfo": return retInfo(get(id(a[1]), null).Info, "decoratorInfo");
                    case "getVideoSourceDetail":
                    case "getWebSourceDetail": return retInfo(get(id(a[1]), "source").Detail, "urlDetail");
                    case "getScreenScrapeSourceDetail": return retInfo(get(id(a[1]), "source").Detail, "screenScrapeSourceDetail");
                    case "getBorderDecoratorDetail": return retInfo(get(id(a[1]), null).Detail, "borderDecoratorDetail");
                    case "getLabelDecoratorDetail": return retInfo(get(id(a[1]), null).Detail, "labelDecoratorDetail");
                    case "getStaticTextDecoratorDetail": return retInfo(get(id(a[1]), null).Detail, "staticTextDecoratorDetail");

                    case "setDisplayInfo": read(a[2], get(id(a[1]), "display").Info, "displayInfo", a[3]); return null;
                    case "setPerspectiveInfo": read(a[2], get(id(a[1]), "perspective").Info, "perspectiveInfo", a[3]); return null;
                    case "setSourceInfo": read(a[2], get(id(a[1]), "source").Info, "sourceInfo", a[3]); return null;
                    case "setVideoSourceDetail":
                    case "setWebSourceDetail": read(a[2], get(id(a[1]), "source").Detail, "urlDetail", a[3]); return null;
                    case "setScreenScrapeSourceDetail": read(a[2], get(id(a[1]), "source").Detail, "screenScrapeSourceDetail", a[3]); return null;
                    case "setDecoratorInfo": read(a[2], get(id(a[1]), null).Info, "decoratorInfo", a[3]); return null;
                    case "setBorderDecoratorDetail": read(a[2], get(id(a[1]), null).Detail, "borderDecoratorDetail", a[3]); return null;
                    case "setStaticTextDecoratorDetail": read(a[2], get(id(a[1]), null).Detail, "staticTextDecoratorDetail", a[3]); return null;
                    case "setDispletInfo":
                        setDisplet(get(id(a[1]), "displet"), a[2], a[3]);
                        return null;
                    case "setDispletsInfo":
                        XElement[] ids = a[1].Elements().ToArray(), infos = a[2].Elements().ToArray();
                        for (int i = 0; i < ids.Length && i < infos.Length; i++)
                            setDisplet(get(id(ids[i]), "displet"), infos[i], a[3]);
                        return null;

                    case "createDisplay":
                        CmsObject display = add("display", "displayId");
                        setAll(display.Info, "acknowledged=false online=true moduleX=1 moduleY=1 xModuleResolution=1920 yModuleResolution=1080 width=1920 height=1080");
                        display.Info["name"] = a[1].Value;
                        display.Info["computerName"] = a[2].Value;
                        display.Info["displayWall"] = a[3].Value;
                        return retId(display.Id);
                    case "removeDisplay":
                        foreach (CmsObject w in windows(id(a[1]), null))
                            _objects.Remove(w.Id);
                        _objects.Remove(get(id(a[1]), "display").Id);
                        return null;
                    case "createVideoSource": return retId(createSource(a, "VIDEO", "urlDetail"));
                    case "createWebSource": return retId(createSource(a, "WEB", "urlDetail"));
                    case "createScreenScrapeSource": return retId(createSource(a, null, "screenScrapeSourceDetail"));
                    case "forceRemoveSource":
                        return ret(_objects.Remove(get(id(a[1]), "source").Id));
                    case "createPerspective":
                        CmsObject perspective = add("perspective", "perspectiveId");
                        perspective.Info["name"] = a[1].Value;
                        perspective.Info["readOnly"] = "false";
                        perspective.Detail["width"] = a[2].Value;
                        perspective.Detail["height"] = a[3].Value;
                        return retId(perspective.Id);
                    case "copyReadOnlyPerspective":
                        return retId(copyPerspective(get(id(a[1]), "perspective")).Id);
                    case "forceRemovePerspective":
                        CmsObject removed = get(id(a[1]), "perspective");
                        foreach (CmsObject w in windows(null, removed.Id))
                            _objects.Remove(w.Id);
                        foreach (int displet in removed.Children)
                            removeDisplet(displet);
                        return ret(_objects.Remove(removed.Id));
                    case "getDisplets": return retIds(get(id(a[1]), "perspective").Children.Select(d => _objects[d]));
                    case "createDisplet":
                        CmsObject parent = get(id(a[1]), "perspective");
                        CmsObject created = add("displet", "displetId");
                        read(a[2], created.Info, "displetInfo", null);
                        created.Info["displetId"] = created.Id.ToString();
                        created.Info["parentPerspectiveID"] = parent.Id.ToString();
                        if (created["name"] == null)
                            created.Info["name"] = "Displet " + created.Id;
                        parent.Children.Add(created.Id);
                        return retId(created.Id);
                    case "removeDisplets":
                        CmsObject owner = get(id(a[1]), "perspective");
                        foreach (XElement d in a[2].Elements())
                        {
                            owner.Children.Remove(id(d));
                            removeDisplet(id(d));
                        }
                        return ret(true);

                    case "getDisplayWindows": return retIds(windows(get(id(a[1]), "display").Id, null));
                    case "getPerspectiveWindowDetail":
                        return ret(new XElement("displayPerspectiveId", new XElement("id", get(id(a[1]), "window").Detail["perspective"])));
                    case "sharePerspectiveOnDisplay":
                        CmsObject window = add("window", "windowId");
                        window.Info["type"] = "PerspectiveWindow";
                        window.Detail["display"] = get(id(a[1]), "display").Id.ToString();
                        window.Detail["perspective"] = get(id(a[2]), "perspective").Id.ToString();
                        window.Info["x"] = a[3].Value;
                        window.Info["y"] = a[4].Value;
                        window.Info["width"] = a[5].Value;
                        window.Info["height"] = a[6].Value;
                        queue("DisplayWindowShared", window.Id.ToString());
                        return null;
                    case "unsharePerspectiveFromDisplay":
                        List<CmsObject> shown = windows(id(a[1]), id(a[2]));
                        foreach (CmsObject w in shown)
                            _objects.Remove(w.Id);
                        return ret(shown.Count > 0);

                    case "findDecoratorTemplate":
                        CmsObject template = Objects("template").FirstOrDefault(t => t["name"] == a[1].Value);
                        if (template == null)
                            throw new CmsFault("Decorator template not found: " + a[1].Value);
                        return retId(template.Id);
                    case "createBorderDecoratorTemplate":
                        return retId(createTemplate("BorderDecorator", a[1], a[2], "borderDecoratorDetail", null, null));
                    case "createStaticTextDecoratorTemplate":
                        return retId(createTemplate("StaticTextDecorator", a[1], a[2], "labelDecoratorDetail", a[3], "staticTextDecoratorDetail"));
                    case "removeDecoratorTemplate":
                        return ret(_objects.Remove(get(id(a[1]), "template").Id));
                    case "applyDecoratorToDisplet":
                        CmsObject source = get(id(a[1]), "template");
                        CmsObject decorator = add("decorator", "decoratorId");
                        copyMembers(source, decorator);
                        get(id(a[2]), "displet").Children.Add(decorator.Id);
                        return retId(decorator.Id);
                    case "getDecorators": return retIds(get(id(a[1]), "displet").Children.Select(d => _objects[d]));
                    case "removeDecorators":
                        CmsObject decorated = get(id(a[1]), "displet");
                        foreach (XElement d in a[2].Elements())
                        {
                            decorated.Children.Remove(id(d));
                            _objects.Remove(id(d));
                        }
                        return ret(true);
                }
                throw new CmsFault("Operation not supported: " + op);
            }
        }

        private CmsObject add(string kind, string idMember)
        {
            CmsObject o = new CmsObject { Id = _nextId++, Kind = kind };
            o.Info[idMember] = o.Id.ToString();
            _objects.Add(o.Id, o);
            return o;
        }

        /// <summary> The object of that kind (a template or decorator for kind null). </summary>
        private CmsObject get(int id, string kind)
        {
            CmsObject o;
            if (!_objects.TryGetValue(id, out o) || (kind != null ? o.Kind != kind : o.Kind != "template" && o.Kind != "decorator"))
                throw new CmsFault("Object " + id + " not found");
            return o;
        }

        private static int id(XElement objectId)
        {
            return int.Parse(objectId.Elements().First(e => e.Name.LocalName == "id").Value, CultureInfo.InvariantCulture);
        }

        private static void setAll(Dictionary<string, string> members, string list)
        {
            foreach (string pair in list.Split(' '))
                members[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);
        }

        private static void copyMembers(CmsObject from, CmsObject to)
        {
            foreach (KeyValuePair<string, string> m in from.Info)
            {
                if (!m.Key.EndsWith("Id"))
                    to.Info[m.Key] = m.Value;
            }
            foreach (KeyValuePair<string, string> m in from.Detail)
                to.Detail[m.Key] = m.Value;
        }

        /// <summary>
        /// Takes the members of a record argument; with keys, only the members they name.
        /// </summary>
        private static void read(XElement record, Dictionary<string, string> members, string type, XElement keys)
        {
            HashSet<string> chosen = null;
            if (keys != null)
            {
                chosen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (XElement key in keys.Elements())
                {
                    string k = key.Value;
                    if (string.Equals(k, "dimension", StringComparison.OrdinalIgnoreCase))
                        chosen.UnionWith(new[] { "width", "height" });
                    else if (string.Equals(k, "scrapingArea", StringComparison.OrdinalIgnoreCase))
                        chosen.UnionWith(new[] { "x", "y", "width", "height" });
                    else if (string.Equals(k, "source", StringComparison.OrdinalIgnoreCase))
                        chosen.Add("sourceId");
                    else
                        chosen.Add(k);
                }
            }
            // The record's own ID (its first member, if an objectId) is never taken.
            string own = Members[type][0].StartsWith("@") ? Members[type][0].Substring(1) : null;
            foreach (XElement member in record.Elements())
            {
                string name = Members[type].Select(m => m.TrimStart('@')).FirstOrDefault(m => m == member.Name.LocalName);
                if (name == null || name == own || chosen != null && !chosen.Contains(name))
                    continue;
                members[name] = member.HasElements ? id(member).ToString() : member.Value;
            }
        }

        private int createSource(XElement[] a, string type, string detailType)
        {
            string name = a[1].Elements().Where(e => e.Name.LocalName == "name").Select(e => e.Value).FirstOrDefault();
            if (Objects("source").Any(s => s["name"] == name))
                throw new CmsFault("Source already exist: " + name);
            CmsObject source = add("source", "sourceId");
            read(a[1], source.Info, "sourceInfo", null);
            if (type != null)
                source.Info["type"] = type;
            read(a[2], source.Detail, detailType, null);
            return source.Id;
        }

        private int createTemplate(string type, XElement info, XElement detail, string detailType, XElement detail2, string detail2Type)
        {
            CmsObject template = add("template", "decoratorId");
            read(info, template.Info, "decoratorInfo", null);
            template.Info["type"] = type;
            read(detail, template.Detail, detailType, null);
            if (detail2 != null)
                read(detail2, template.Detail, detail2Type, null);
            return template.Id;
        }

        /// <summary>
        /// A copy to share: named "name#ID" (the client cuts the name at the last '#'), with the
        /// tags and with copies of the displets and their decorators.
        /// </summary>
        private CmsObject copyPerspective(CmsObject original)
        {
            CmsObject copy = add("perspective", "perspectiveId");
            copyMembers(original, copy);
            copy.Info["name"] = original["name"] + "#" + copy.Id;
            copy.Info["readOnly"] = "false";
            foreach (int displetId in original.Children)
            {
                CmsObject displet = add("displet", "displetId");
                copyMembers(_objects[displetId], displet);
                displet.Info["sourceId"] = _objects[displetId]["sourceId"];
                displet.Info["parentPerspectiveID"] = copy.Id.ToString();
                foreach (int decoratorId in _objects[displetId].Children)
                {
                    CmsObject decorator = add("decorator", "decoratorId");
                    copyMembers(_objects[decoratorId], decorator);
                    displet.Children.Add(decorator.Id);
                }
                copy.Children.Add(displet.Id);
            }
            return copy;
        }

        private void removeDisplet(int displet)
        {
            CmsObject o;
            if (_objects.TryGetValue(displet, out o))
            {
                foreach (int decorator in o.Children)
                    _objects.Remove(decorator);
                _objects.Remove(displet);
            }
        }

        private void setDisplet(CmsObject displet, XElement info, XElement keys)
        {
            read(info, displet.Info, "displetInfo", keys);
            displetChanged(displet, string.Join(",", keys.Elements().Select(k => k.Value)));
        }

        private void displetChanged(CmsObject displet, string keys)
        {
            foreach (CmsObject window in windows(null, int.Parse(displet["parentPerspectiveID"])))
                queue("DispletPropertyChanged", keys, window.Id.ToString());
        }

        /// <summary> The windows on a display and/or showing a perspective. </summary>
        private List<CmsObject> windows(int? display, int? perspective)
        {
            return _objects.Values.Where(o => o.Kind == "window"
                && (display == null || o.Detail["display"] == display.ToString())
                && (perspective == null || o.Detail["perspective"] == perspective.ToString())).OrderBy(o => o.Id).ToList();
        }

        private void queue(string name, params string[] values)
        {
            foreach (CmsSession session in _sessions.Values)
            {
                if (session.Publishing && session.Subscribed.Contains(name))
                    session.Events.Add(new KeyValuePair<string, string[]>(name, values));
            }
        }

        private static XElement ret(object content)
        {
            if (content is bool)
                content = (bool)content ? "true" : "false";
            return new XElement("return", content);
        }

        private static XElement retId(int id)
        {
            return ret(new XElement("id", id));
        }

        private static XElement retIds(IEnumerable<CmsObject> objects)
        {
            return ret(objects.Select(o => new XElement("item", new XElement("id", o.Id))));
        }

        private static IEnumerable<XElement> members(Dictionary<string, string> values, string type)
        {
            foreach (string member in Members[type])
            {
                string name = member.TrimStart('@'), value;
                if (values.TryGetValue(name, out value) && value != null)
                    yield return member[0] == '@' ? new XElement(name, new XElement("id", value)) : new XElement(name, value);
            }
        }

        private static XElement retInfo(Dictionary<string, string> values, string type)
        {
            return ret(members(values, type));
        }

        private XElement retInfos(XElement ids, string kind, string type)
        {
            return ret(ids.Elements().Select(i => new XElement("item", members(get(id(i), kind).Info, type))));
        }
    }
}
