using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

// Make internals visible to the tests
#if DEBUG
    [assembly: InternalsVisibleTo("SolneDor.IVS.CyreRix.MotionDetectionMaskTest")]
#endif
[assembly: AssemblyCompany("SolneDor AG")]
[assembly: AssemblyCopyright("Copyright (c) SolneDor. All rights reserved.")]
[assembly: SatelliteContractVersion("5.4.8")]
[assembly: AssemblyProduct("SolneDor.IVS")]
[assembly: AssemblyDescription("IVS CyreRixs subsystem")]
[assembly: NeutralResourcesLanguageAttribute("en")]
[assembly: GuidAttribute("00000000-0000-0000-0000-000000000000")]
