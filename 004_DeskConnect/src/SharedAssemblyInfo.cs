using System;
using System.Reflection;

//
// This file is used by all DeskConnect apps
//

//
// General Information
//

[assembly: AssemblyProduct("DeskConnect")]
[assembly: AssemblyCopyright("Copyright ©  2016")]

//
// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//      

[assembly: AssemblyFileVersion("2.8.5")]
[assembly: AssemblyInformationalVersion("2.8.5")]
[assembly: AssemblyVersion("2.8.5.0")]
