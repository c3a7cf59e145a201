/*
 * Maps entities to configuration-layer classes found by scanning assemblies on disk, and creates
 * layer instances on demand. Init searches the application directory and its "bin" subdirectory
 * for candidate assemblies, loads them, and fills two shared static dictionaries from static
 * methods on each ConfigLayer subclass: one keyed by entity ID and one by entity type.
 * getConfigLayerType reads those dictionaries, preferring an ID match and otherwise walking up the
 * entity's supertype chain; ExistsLayer and GetLayer both rely on it. Init must run before any
 * lookup, because until then both dictionaries are empty and every lookup yields null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.IVS.CoreServiceProxies;
using System.Diagnostics;
using log4net;

namespace SolneDor.IVS.Layers
{
    /// <summary>
    /// Registry for registered Configuration Layers
    /// </summary>
    public static class ConfigLayerRegistry
    {
        /// <summary>
        /// Name of this class for debugging
        /// </summary>
        private const string _class = "ConfigLayerRegistry";

        /// <summary>
        /// Gets the Log Object for debugging
        /// </summary>
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Filled by Init from each layer's GetEntityIDsToConfigure; an ID entry takes priority
        /// over any type entry for the same entity.
        /// </summary>
        private static Dictionary<EntityID, Type> _idDictionary = new Dictionary<EntityID, Type>();

        /// <summary>
        /// Filled by Init from GetEntityTypesToConfigure; it is looked up for an entity's own type
        /// and then for each of its supertypes in turn.
        /// </summary>
        private static Dictionary<EntityType, Type> _typeDictionary = new Dictionary<EntityType, Type>();

        /// <summary>
        /// Determines the ConfigLayerType for Entity. Respects Types and IDs and SuperTypes
        /// </summary>
        /// <param name="entity"> the entity</param>
        /// <returns>the found Type or null</returns>
        private static Type getConfigLayerType(IEntity entity)
        {
            Type type = null;

            // Configuration directories and backups never get a layer, even if some layer
            // registered their type.
            if (entity.Type == EntityType.ConfigDir || entity.Type == EntityType.Backup)
            {
                return null;
            }

            // The cast below is only done for IDs that are members of EntityID, so any other
            // numeric ID skips the ID table and goes straight to the type search.
            if (Enum.IsDefined(typeof(EntityID), entity.ID))
            {
                EntityID convertedEntityID = (EntityID)(entity.ID);

                //First, try the ID List
                if (_idDictionary.ContainsKey(convertedEntityID))
                {
                    type = _idDictionary[convertedEntityID];
                    Trace.TraceInformation("Found in idDictionary: " + type.Name);
                }
            }

            // The proxy is obtained for the entity's own installation, and this happens even when
            // the ID lookup has already found a type.
            IEntityMgrProxy entMgr = CoreServiceHelper.GetIEntityMgrProxy(entity.InstallationID);

            EntityType? lookupType = entity.Type;
            // Walks up the hierarchy until a registered type is found or GetSuperType returns
            // null. Example: an entity whose own type is unregistered, but whose supertype has a
            // layer, gets that supertype's layer; if no ancestor is registered, the result is
            // null.
            while (type == null && lookupType != null)
            {
                if (_typeDictionary.ContainsKey((EntityType)lookupType))
                {
                    type = _typeDictionary[(EntityType)lookupType];
                    Trace.TraceInformation("Found in typeDictionary: " + type.Name);
                }
                else
                {
                    lookupType = entMgr.GetSuperType(lookupType);
                }
            }

            return type;
        }

        /// <summary>
        /// checks, if a Layer for the passed Entity exists
        /// </summary>
        /// <param name="entity">the Entity, that 
        /// should be configured</param>
        /// <returns>true, if a configuration layer
        /// for the Entity exists, false otherwise</returns>
        public static Boolean ExistsLayer(IEntity entity)
        {
            return (getConfigLayerType(entity) != null);
        }
        /// <summary>
        /// Gets the Configuration Layer for the passed Entity
        /// </summary>
        /// <param name="entity">the Entity, that is to configure</param>
        /// <returns>a Configuration layer</returns>
        public static ConfigLayer GetLayer(IEntity entity)
        {
            ConfigLayer ret = null;

            // An unlicensed entity always receives a NotLicensedLayer, whether or not a real layer
            // is registered for it.
            if (CoreServiceHelper.IsLicensed(entity))
            {
                Type type = getConfigLayerType(entity);

                if (type != null)
                {
                    // Only a public parameterless constructor is found here; a layer class that
                    // has only constructors with parameters yields null and a trace error, not an
                    // exception.
                    ConstructorInfo constructr = type.GetConstructor(new Type[] { });
                    if (constructr != null)
                    {
                        ret = (ConfigLayer)constructr.Invoke(new object[] { });
                    }
                    else
                    {
                        Trace.TraceError("No default constructor for type " + type.Name);
                    }
                }
            }
            else
                return new NotLicensedLayer();

            // This is null when the entity is licensed but no layer type is registered or the type
            // has no usable constructor, so callers must handle null.
            return ret;
        }

        /// <summary>
        /// Initializes the configuration Registry
        /// </summary>
        public static void Init()
        {
            Stopwatch sw = new Stopwatch();

            // Two search patterns are used: plugin assemblies matched by name, and the file that
            // holds ConfigLayer itself.
            IList<string> patterns = new List<string>
            {
                "SolneDor*config*.dll",
                // The grid layers are built into the program's own assembly.
                Path.GetFileName(typeof(ConfigLayer).Assembly.Location)
            };

            // Clearing first means a second call to Init rebuilds the registry from scratch
            // instead of adding to the existing entries.
            _idDictionary.Clear();
            _typeDictionary.Clear();

            sw.Start();
            //gather candidate assemblies
            List<FileInfo> fi = new List<FileInfo>();
            List<FileInfo> fi_filt = new List<FileInfo>();

            foreach (string pattern in patterns)
            {
                // fi holds the matches for the current pattern only, so the warning below is
                // reported per pattern; all matches are collected in fi_filt.
                fi.Clear();
                fi.AddRange(Utilities.ApplicationDirectory.GetFiles(pattern));

                DirectoryInfo binDir = new DirectoryInfo(Path.Combine(Utilities.ApplicationDirectoryName, "bin"));

                if (binDir.Exists)
                {
                    fi.AddRange(binDir.GetFiles(pattern));
                }

                if (fi.Count == 0)
                {
                    Trace.TraceWarning("No file found for pattern " + pattern);
                }

                fi_filt.AddRange(fi);
            }

            // Only files whose names start with "solnedor" (any case) and whose extension ends in
            // "dll" are kept.
            fi_filt.RemoveAll(finfo => !(finfo.Name.StartsWith("solnedor", StringComparison.OrdinalIgnoreCase) && finfo.Extension.EndsWith("dll", StringComparison.OrdinalIgnoreCase)));

            // This timing covers file discovery only; the stopwatch is reset and restarted below
            // to time assembly loading.
            sw.Stop();

            Trace.TraceInformation("Having " + fi_filt.Count + " assemblies");
            Trace.TraceInformation("Duration for building file list: " + sw.ElapsedMilliseconds + " ms");

            sw.Reset();

            sw.Start();

            foreach (FileInfo f in fi_filt)
            {
                Trace.TraceInformation("Try to load " + f.FullName);
                Assembly asm = null;

                try
                {
                    // A file that fails to load is logged and skipped, and the remaining files are
                    // still processed.
                    asm = Assembly.LoadFrom(f.FullName);
                }
                catch (Exception e)
                {
                    _log.Error("[LayerRegistry] Assembly.LoadFrom " + f.FullName, e);
                    Trace.TraceWarning("Exception " + e.Message + Environment.NewLine + e.Source + Environment.NewLine + e.StackTrace);
                    continue;
                }

                // skip old assembly
                Version asmVersion = asm.GetName().Version;
                // Assemblies below version 5.3 are ignored. Example: 5.2 and 4.9 are skipped,
                // while 5.3 and 6.0 are scanned.
                if (asmVersion.Major < 5 || asmVersion.Major == 5 && asmVersion.Minor < 3)
                {
                    Trace.TraceInformation("[LayerRegistry] Skipping old assembly " + asm.FullName);
                    continue;
                }

                if (asm != null)
                {
                    try
                    {
                        foreach (Type type in asm.GetTypes())
                        {
                            if (type.IsSubclassOf(typeof(ConfigLayer)))
                            {
                                MethodInfo method = null;
                                object result = null;

                                // The method is invoked with a null target and no arguments, so
                                // the registration methods are expected to be public, static and
                                // parameterless. Any exception from the lookup or the call ends
                                // the scan of this assembly at the catch below.
                                method = type.GetMethod("GetEntityIDsToConfigure");
                                if (method != null)
                                {
                                    result = method.Invoke(null, new object[] { });
                                    if (result != null)
                                    {
                                        // Any result that implements IList<EntityID>, such as an
                                        // array, is accepted; any other result type is only
                                        // logged.
                                        if (result is IList<EntityID>)
                                        {
                                            foreach (var item in (IList<EntityID>)result)
                                            {
                                                // Dictionary.Add throws when a key is already
                                                // present, for example when two layers claim the
                                                // same ID. The catch below then logs it, and the
                                                // remaining types in this assembly are not
                                                // registered, while entries added earlier stay.
                                                _idDictionary.Add(item, type);
                                            }
                                        }
                                        else
                                        {
                                            _log.Error("[LayerRegistry] Bad result of GetEntityIDsToConfigure: " + result);
                                            Trace.TraceError("Bad result of GetEntityIDsToConfigure: " + result);
                                        }
                                    }
                                }

                                method = type.GetMethod("GetEntityTypesToConfigure");
                                if (method != null)
                                {
                                    result = method.Invoke(null, new object[] { });

                                    if (result != null)
                                    {
                                        if (result is IList<EntityType>)
                                        {
                                            foreach (var item in (IList<EntityType>)result)
                                            {
                                                // The same duplicate-key rule as for IDs applies to
                                                // entity types.
                                                _typeDictionary.Add(item, type);
                                            }
                                        }
                                        else
                                        {
                                            Trace.TraceError("Bad result of GetEntityTypesToConfigure: " + result);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (System.Reflection.ReflectionTypeLoadException rtle)
                    {
                        // GetTypes throws this when some types in the assembly cannot be loaded.
                        // The whole assembly is then skipped, and each loader exception is logged
                        // separately.
                        _log.Warn("[LayerRegistry] ReflectionTypeLoadException loading " + asm.FullName + ": " + rtle.Message);
                        foreach (Exception exc in rtle.LoaderExceptions)
                        {
                            _log.Warn("[LayerRegistry] ReflectionTypeLoadException.LoaderException", exc);
                        }
                    }
                    catch (Exception e)
                    {
                        _log.Warn("[LayerRegistry] Exception Loading " + asm.FullName, e);
                    }
                }
            }
            sw.Stop();

            // These counts are entries, one per registered ID or type, not the number of distinct
            // layer classes.
            Trace.TraceInformation("[LayerRegistry] Having " + _idDictionary.Count + " types in idDictionary");
            Trace.TraceInformation("[LayerRegistry] Having " + _typeDictionary.Count + " types in typeDictionary");
            Trace.TraceInformation("[LayerRegistry] Duration for building type list: " + sw.ElapsedMilliseconds + " ms");
            _log.Info("[LayerRegistry] Having " + _idDictionary.Count + " types in idDictionary");
            _log.Info("[LayerRegistry] Having " + _typeDictionary.Count + " types in typeDictionary");
            _log.Info("[LayerRegistry] Duration for building type list: " + sw.ElapsedMilliseconds + " ms");
        }
    }
}
