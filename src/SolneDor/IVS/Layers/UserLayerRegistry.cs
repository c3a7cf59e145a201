/*
 * Maps entity types to the UserLayer classes that display them and creates a new layer instance
 * for an entity on request. The map is filled by reflection on first use: Init loads the assembly
 * holding UserLayer, falls back to a DLL under the application's bin folder, and registers the
 * layer types it finds there. Lookups for unregistered types return null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;


using System.IO;
using SolneDor.IVS;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Layers {
    public static class UserLayerRegistry {

        private static Dictionary<EntityType, Type> _typeDictionary = new Dictionary<EntityType, Type>();

        /// <summary>
        /// Set at the start of Init, so a failed load is not retried on later GetLayer calls.
        /// </summary>
        private static bool _initialized = false;

        private static Type getConfigLayerType(IEntity entity) {
            if (_typeDictionary.ContainsKey(entity.Type)) {
                return _typeDictionary[entity.Type];
            }
            return null;
        }

        public static UserLayer GetLayer(IEntity entity) {
            if (!_initialized) {
                Init();
            }
            UserLayer ul = null;
            Type t = getConfigLayerType(entity);
            if (t != null) {
                // Each call builds a fresh instance through the parameterless constructor; a type
                // without one logs an error and yields null.
                ConstructorInfo ci = t.GetConstructor(new Type[0]);
                if (ci != null) {
                    ul = (UserLayer)ci.Invoke(new Object[0]);
                } else {
                    Trace.TraceError("No default constructor for type " + t.Name);
                }
            }
            return ul;
        }

        public static void Init() {
            _initialized = true;
            Type type;
            Assembly asm;
            // The grid layers are built into the program's own assembly.
            var path = typeof(UserLayer).Assembly.Location;
            try {
                // LoadFrom reports failure by throwing, so the bin-folder fallback runs only after
                // an exception here.
                asm = Assembly.LoadFrom(path);
            }
            catch (Exception)
            {
                asm = null;
            }

            if (asm == null)
            {
               var devPath = Path.Combine(Utilities.ApplicationDirectoryName, "bin");
                try
                {
                    asm = Assembly.LoadFrom(Path.Combine(devPath, "SolneDor.IVS.GridLayer.dll"));
                }
                catch (Exception)
                {
                    asm = null;
                }
            }

            if (asm == null) {
                Trace.TraceError("Assembly SolneDor.IVS.GridLayer.dll not found");
                return;
            }

            type = asm.GetType("SolneDor.IVS.GridLayers.GridLayer");
            if (type != null) {
                // Dictionary.Add throws on an existing key, so Init must run at most once;
                // GetLayer calls it only while _initialized is false.
                _typeDictionary.Add(EntityType.GridLayer, type);
            } else {
                Trace.TraceError("Type SolneDor.IVS.GridLayers.GridLayer not found");
            }

            type = asm.GetType("SolneDor.IVS.GridLayers.GridLayer");
            if (type != null) {
                _typeDictionary.Add(EntityType.VideowallLayer, type);
            } else {
                Trace.TraceError("Type SolneDor.IVS.GridLayers.VideowallGridLayer not found");
            }

            type = asm.GetType("SolneDor.IVS.GridLayers.VideowallScreenLayoutLayer");
            if (type != null) {
                _typeDictionary.Add(EntityType.VideowallLayout, type);
            } else {
                Trace.TraceError("Type SolneDor.IVS.GridLayers.VideowallScreenLayoutLayer not found");
            }
        }
    }
}
