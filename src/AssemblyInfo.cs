using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("SolneDor.IVS")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("SolneDor AG")]
[assembly: AssemblyProduct("SolneDor SDK")]
[assembly: AssemblyCopyright("Copyright ©  2011")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

[assembly: AssemblyVersion("5.4.8.0")]
